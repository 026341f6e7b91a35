/*
 * Drives a bat enemy on a four-second cycle. The cycle comes from a running timer: the bat pauses,
 * flies right, pauses, then flies left. Each flight turns the sprite through the inherited
 * FlipCharacter and sets the "Moving" animator flag.
 */
using UnityEngine;

public class Bat : Enemy
{
    private float batTimer;

    private Rigidbody2D rb;
    private Animator animator;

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
        batTimer += Time.deltaTime;
       
        // The whole seconds of the timer, modulo 4, choose the phase. For example, 5.3 s gives 5 %
        // 4 = 1, so the bat flies right, and 7.9 s gives 3, so it flies left.
        if ((int)batTimer % 4 == 1)
        {
            rb.velocity = new Vector2(1 * moveSpeed, 0);
            animator.SetBool("Moving", true);
            if (facingRight == false)
            {
                FlipCharacter();
            }
        }
        else if ((int)batTimer % 4 == 3)
        {
            rb.velocity = new Vector2(-1 * moveSpeed, 0);
            animator.SetBool("Moving", true);
            if (facingRight == true)
            {
                FlipCharacter();
            }
        }
        else
        {
            // Phases 0 and 2 stop the bat fully, including vertical velocity, so it hangs in
            // place.
            rb.velocity = new Vector2(0, 0);
            animator.SetBool("Moving", false);
        }

            
    }
}
