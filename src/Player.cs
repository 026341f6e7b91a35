/*
 * Controls the player. Update reads input and sets facing. FixedUpdate applies movement, a
 * variable-height jump, knockback and the attack hitbox. Collisions handle death zones, enemy
 * damage, loot and portals. Damage starts a timed invulnerability window, with a blinking sprite
 * and a switch to layer 7, and sets off a knockback that suspends horizontal control. Death
 * freezes the player and reloads the current scene after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{

    //Components
    private Rigidbody2D rb;
    private SpriteRenderer sprite;

    //Movement
    public bool facingRight;
    private float moveDirection;
    public float moveSpeed;
    public float jumpForce;
    private Animator animator;
    public bool isGrounded;
    public Transform feetPos;
    public float checkRadius;
    public LayerMask whatIsGround;
    private bool isJumping;
    /// <summary>
    /// This is set on takeoff, and while it stays set, holding Jump keeps adding force until
    /// jumpTimeCounter runs out.
    /// </summary>
    private bool isAirborn;
    private float jumpTimeCounter;
    public float jumpTime;

    //Combat
    public float recoveryTime;
    /// <summary>
    /// This is the remaining invulnerability in seconds. Enemy collisions only hurt while it is at
    /// or below zero.
    /// </summary>
    private float damageTimer;
    public bool isRecoiling;
    /// <summary>
    /// Knockback lasts until this has dropped below 0.4 while grounded, which is about 0.1 s on the
    /// ground after a hit.
    /// </summary>
    public float combatRecoilTimer;
    public bool jumpAvailable = true;

    //Health
    public int maxHealth = 3;
    public int health;
    private bool isAlive = true;

    //Attack
    public bool attackAvailable = true;
    public bool isAttacking;
    public GameObject attackHitBox;
    /// <summary>
    /// This counts down while attacking. It is reset to attackTimerReset only when Fire2 is
    /// released.
    /// </summary>
    private float attackTimer;
    public float attackTimerReset;

    //Tutorial
    public GameObject tutorialTrigger;
    private void Awake()
    {
        // Physics queries that start inside a collider do not report that collider, so the feet
        // OverlapCircle is not satisfied by the player's own colliders.
        Physics2D.queriesStartInColliders = false;
        rb = GetComponent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();


        // Health starts full on each Awake, which includes every scene reload after death.
        health = maxHealth;
        attackTimer = attackTimerReset;

        tutorialTrigger = GameObject.Find("Tutorial Trigger");
    }

    private void Update()
    {
        if (isAlive)
        {
            Facing();
            ProcessInputs();
        }
        
    }
    private void FixedUpdate()
    {
        if (isAlive)
        {
           Movement();
           Combat(); 
        }
        
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject collidedObject = collision.gameObject;
        // otherCollider is the collider on this player's side of the contact. Requiring it to be
        // named "Player" means contacts with other colliders on this object cause no damage or
        // pickup.
        Collider2D collider = collision.otherCollider;


        //Kill Player
        if(collidedObject.tag == "DeathZone")
        {
            KillPlayer();
        }

        //Take Damage by collision
        if((collidedObject.tag == "Enemy") && damageTimer <= 0 && collider.name == "Player")
        {
            TakeCombatDamage();
        }

        //Redraw Hearts on Loot Hit
        if(collidedObject.tag == "Loot" && collider.name == "Player")
        {
            Loot loot = collidedObject.GetComponent<Loot>();
            loot.LootItem();
        }

        //Portal Movement
        if(collidedObject.name == "Portal")
        {
            // The body is frozen so the player stays at the portal during the one-second wait
            // before the destination scene loads.
            rb.constraints = RigidbodyConstraints2D.FreezeAll;

            //The portal's destination sets the scene to load
            string destination = collidedObject.GetComponent<Portal>().destination;
            StartCoroutine(LoadScene(destination));
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Tutorial Trigger")
        {
            Debug.Log("Entered Trigger");
            // The tutorial text is shown by scaling it to (1,1,0) and hidden in OnTriggerExit2D by
            // scaling it to zero.
            GameObject.Find("Tutorial Text").transform.localScale = new Vector3(1, 1, 0);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Tutorial Trigger")
        {
            Debug.Log("Left Trigger");
            GameObject.Find("Tutorial Text").transform.localScale = new Vector3(0, 0, 0);
        }
    }
    public void Combat()
    {
        //recovery timer
        if (damageTimer > 0)
        {
            damageTimer -= Time.deltaTime;

            // The sprite switches between half and full opacity every 0.2 s. For example, a timer
            // of 0.7 gives 3, which is odd, so the sprite is half transparent, and 0.5 gives 2, so
            // it is opaque.
            if ((int)(damageTimer * 5f) % 2 == 1)
            {
                sprite.color = new Color(1f, 1f, 1f, .5f);
            }
            else
            {
                sprite.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            sprite.color = new Color(1f, 1f, 1f, 1f);
            // When the window ends, the object goes back to layer 8 from the hurt layer 7 set in
            // TakeCombatDamage.
            gameObject.layer = 8;
        }

        //Attacking
        if (health <= 0)
        {
            // This runs only while alive, and KillPlayer clears isAlive, so death is triggered
            // once.
            KillPlayer();
        }

        if (isAttacking)
        {
            animator.speed = 1;
            animator.SetBool("isWalking", false);
            animator.SetBool("isJumping", false);
            animator.SetBool("isAttacking", true);
            attackHitBox.SetActive(true);
        }

        // Releasing Fire2 makes attacking available again and clears the attack animation flag.
        // The hitbox stays active until attackTimer runs out.
        if (attackAvailable == true)
        {
            animator.SetBool("isAttacking", false);
        }

        if (isAttacking)
        {
            if (attackTimer < 0f)
            {
                isAttacking = false;
                animator.SetBool("isAttacking", isAttacking);
            }
            else
            {
                attackTimer -= Time.deltaTime;
            }
        }
        else
        {
            // The hitbox is turned off on the first FixedUpdate after isAttacking is cleared, not
            // on the same call.
            attackHitBox.SetActive(false);
        }
    }

    public void ProcessInputs()
    {
        moveDirection = Input.GetAxis("Horizontal");

        //jump
        if (!isAttacking)
        {
            if (Input.GetButtonUp("Jump"))
            {
                // While an attack is under way, releasing Jump does not re-enable jumping.
                jumpAvailable = true;
            }
        }
        // This holds the live button state, so jump height follows how long Jump is held.
        isJumping = Input.GetButton("Jump");

        //attack
        if (attackAvailable == true)
        {
            if (Input.GetButton("Fire2"))
            {
                // An attack starts on the first frame Fire2 is held. It blocks both jumping and
                // further attacks until the button is released.
                attackAvailable = false;
                jumpAvailable = false;
                isAttacking = true;                  
            }
        }
        if(Input.GetButtonUp("Fire2"))
        {
            attackAvailable = true;
            jumpAvailable = true;
            attackTimer = attackTimerReset;
        }
    }

    /// <summary>
    /// Heart objects are found by name, from Heart_0 to Heart_{maxHealth-1}. Heart i-1 is filled
    /// when health is at least i. For example, maxHealth 3 and health 1 fill Heart_0 and empty
    /// Heart_1 and Heart_2.
    /// </summary>
    public void RedrawHearts()
    {
        //Set hearts state
        for (int i = maxHealth; i > 0; i--)
        {
            GameObject heart;
            heart = GameObject.Find("Heart_" + (i - 1).ToString());

            if (health < i)
            {
                heart.GetComponent<Heart>().EmptyHeart();
            }
            else
            {
                heart.GetComponent<Heart>().FillHeart();
            }

        }
    }
    public void TakeCombatDamage()
    {
        //lose health and redraw
        health = health - 1; 
        // Health can go to zero or below here. Combat calls KillPlayer on the next physics step.
        RedrawHearts(); 
        //damage timer
        damageTimer = recoveryTime;
        //layer 7 = hurt
        gameObject.layer = 7;
        //push back after hit
        isRecoiling = true;
        // Clearing isGrounded only lasts until Movement re-checks the ground on the next physics
        // step.
        isGrounded = false;
        // The knockback always pushes away from the direction the player faces, up and back.
        if (facingRight == true)
        {
            rb.velocity = new Vector2(-1f, 3f);
        }
        else
        {
            rb.velocity = new Vector2(1f, 3f);
        }
        combatRecoilTimer = 0.5f;
        

    }
    //Movements
    private void Facing()
    {
        if(moveDirection > 0 && !facingRight)
        {
            FlipCharacter();           
        }
        else if(moveDirection < 0 && facingRight)
        {
            FlipCharacter();            
        }
    }

    /// <summary>
    /// The flag always toggles, but the sprite only rotates while alive, so a dead player keeps its
    /// last orientation.
    /// </summary>
    private void FlipCharacter()
    {
        facingRight = !facingRight;
        if (isAlive)
        {
            transform.Rotate(0f, 180f, 0f);
        }
    }

    private void Movement()
    { 
        // Ground contact is an overlap circle of checkRadius at feetPos against whatIsGround,
        // recomputed every physics step.
        isGrounded = Physics2D.OverlapCircle(feetPos.position, checkRadius, whatIsGround);
        
        if (isGrounded == true)
        {
            //jump
            animator.SetBool("isJumping", false);

            //combat recoil
            if (combatRecoilTimer > 0)
            {
                combatRecoilTimer -= Time.deltaTime;
            }
            else
            {
                combatRecoilTimer = 0;
            }

            // The recoil timer only runs down while grounded, so knockback lasts the whole time
            // the player is in the air after a hit.
            if (combatRecoilTimer < 0.4)
            {
                isRecoiling = false;
            }
        }
     
        //horizontal movement
        if (isRecoiling == false)
        {
            // Vertical velocity is kept, so horizontal input never cancels a jump or a fall.
            rb.velocity = new Vector2(moveDirection * moveSpeed, rb.velocity.y);
            if(moveDirection == 0)
            {
                animator.SetBool("isWalking", false);
            }
            else
            {
                if (!isJumping)
                {
                    animator.SetBool("isWalking", true);
                }
                
                // The walk animation plays at the analogue stick strength, for example at half
                // speed when the axis is 0.5.
                animator.speed = Mathf.Abs(moveDirection);
            }
        }
               

        //JumpPhysics
        if(jumpAvailable && isJumping && isGrounded)
        {
            // On the takeoff step the jump-height block below also runs, so that step gets the
            // jump force twice.
            isAirborn = true;
            jumpTimeCounter = jumpTime;
            rb.AddForce(Vector2.up * jumpForce);

            animator.SetBool("isWalking", false);
            animator.SetBool("isJumping", true);
            animator.speed = 1;
        }

        //jump height
        if(jumpAvailable && isJumping && isAirborn)
        {
            if(jumpTimeCounter > 0)
            {
                rb.AddForce(Vector2.up * jumpForce);
                jumpTimeCounter -= Time.deltaTime;
            }
            else
            {     
                // When the boost time is used up, jumping is locked until Jump or Fire2 is
                // released.
                isAirborn = false;
                jumpAvailable = false;
                jumpTimeCounter = 0;
            }
        }
    }

    //Kill Player and respawn
    public void KillPlayer()
    {
        isAlive = false;
        rb.velocity = new Vector2(0, 0);

        animator.speed = 1;
        animator.SetBool("isDead", true);
        animator.SetBool("isWalking", false);
        animator.SetBool("isJumping", false);
        animator.SetBool("isAttacking", false);


        string currentLevel = SceneManager.GetActiveScene().name;
        Debug.Log("Loading: " + currentLevel);
        // The current scene is reloaded after a one-second delay, which leaves time for the death
        // animation.
        StartCoroutine(LoadScene(currentLevel));
    }
    IEnumerator LoadScene(string sceneName)
    {
        // WaitForSeconds uses scaled time, so the delay stretches if Time.timeScale is lowered.
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(sceneName);
    }
}
