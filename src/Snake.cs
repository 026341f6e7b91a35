/*
 * Patrols a snake enemy back and forth along a ledge. Each frame it probes for ground at
 * walkDetect. While there is ground it walks in the direction opposite to its facingRight flag,
 * and when the ground ends it stops and turns around.
 */
using UnityEngine;

public class Snake : Enemy
{
    public float snakeTimer;
    private float snakeIsWaiting;

    private Rigidbody2D rb;
    private Animator animator;

    public bool canWalk;
    public Transform walkDetect;
    public float checkRadius;
    public LayerMask whatIsGround;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // This is re-checked every frame, so a probe that still finds no ground after a turn makes
        // the snake turn again on the next frame.
        canWalk = Physics2D.OverlapCircle(walkDetect.position, checkRadius, whatIsGround);

        // facingRight true moves the snake toward negative x. Vertical velocity is kept so gravity
        // still applies.
        if (canWalk && facingRight == true)
        {
            rb.velocity = new Vector2(-1 * moveSpeed, rb.velocity.y);
            animator.SetBool("Moving", true);
        }
        else if(canWalk && facingRight == false)
        {
            rb.velocity = new Vector2(moveSpeed, rb.velocity.y);
            animator.SetBool("Moving", true);
        }
        //stop at edge
        else
        {
            animator.SetBool("Moving", false);
            // FlipCharacter rotates the object by 180° about y and toggles facingRight, which
            // reverses the walking direction on the next frame.
            FlipCharacter();
        }
        
    }
}
