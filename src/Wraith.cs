/*
 * Drives a wraith enemy that bobs in place and drifts toward the player. Update moves the wraith
 * within its parent in a ping-pong bob. FixedUpdate moves the parent horizontally once the player
 * is within 3 units, blinks the sprite during the hit cooldown and tints it red after any damage.
 * Its death effect activates the win object.
 */
using UnityEngine;

public class Wraith : Enemy
{
    private Rigidbody2D rb;
    private bool isMoving;
    public bool movingLeft;
    private bool canMove = true;
    private GameObject player;
    private SpriteRenderer sr;
    /// <summary>
    /// Awake copies this into health, so the wraith always starts with 2 health, whatever value the
    /// inspector sets.
    /// </summary>
    private int maxHealth = 2;
    public GameObject win;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.Find("Player");
        health = maxHealth;
        sr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // This sets the local offset from the parent: x sweeps 0–1 and y sweeps 0–0.25. Movement
        // is applied to the parent, so the bob and the drift do not overwrite each other.
        transform.localPosition = new Vector2(Mathf.PingPong(Time.time, 1), Mathf.PingPong(Time.time, 0.25f));
        

        
    }

    private void FixedUpdate()
    {
        //Damage Timer
        if (damageTimer > 0)
        {
            // This FixedUpdate hides the base Enemy's, so it counts the timer down itself.
            damageTimer -= Time.deltaTime;

        }
        // This uses the same 0.2 s blink as the player. A timer of 0.7 gives 3, which is odd, so
        // the sprite is half transparent.
        if ((int)(damageTimer * 5f) % 2 == 1)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, .5f);
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }



        //Movement
        if (Vector2.Distance(transform.parent.position, player.transform.position) < 3f)
        {
            // Nothing here sets isMoving back to false, so once the player comes within 3 units
            // the wraith keeps drifting. Its direction updates only while the player is within
            // range.
            isMoving = true;

            if(transform.parent.transform.position.x > player.transform.position.x)
            {
                movingLeft = true;
            }
            else
            {
                movingLeft = false;
            }
        }

        if (isMoving)
        {
            if (movingLeft)
            {
                // The step is moveSpeed per physics step, not scaled by time.
                transform.parent.transform.position = new Vector2(transform.parent.transform.position.x - moveSpeed, transform.parent.transform.position.y);
            }
            else
            {
                transform.parent.transform.position = new Vector2(transform.parent.transform.position.x + moveSpeed, transform.parent.transform.position.y);
            }
            
        }

        if (health < maxHealth)
        {
            // Multiplying by (1,0,0,1) zeroes green and blue. The blink has just reset the colour
            // on this step, so a damaged wraith shows a steady red tint while keeping the blink
            // alpha.
            sr.color = sr.color * new Color(1,0,0,1);
            
        }

    }

    /// <summary>
    /// KillEnemy calls this before destroying the wraith, so defeating it activates the win object.
    /// </summary>
    public override void DeathEffect()
    {
        win.SetActive(true);
    }
}
