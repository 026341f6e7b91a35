/*
 * Makes a pickup that pops upward when it spawns and, when collected, restores one player health,
 * capped at maxHealth, and then removes itself.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{
    public Rigidbody2D rb;
    private bool isLooted;
    private void Awake()
    {
        // The force is applied in Awake, so the drop jumps up and to the right as soon as it is
        // instantiated.
        LootMovement();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void LootMovement()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(new Vector2(25, 100));
    }

    public void LootItem()
    {
        // Both the player and the attack hitbox can call this. The flag stops a second heal before
        // the deferred Destroy takes effect.
        if (isLooted)
        {
            return;
        }
        isLooted = true;

        Player player;
        player = GameObject.Find("Player").GetComponent<Player>();

        if(player.health < player.maxHealth)
        {
            player.health = player.health + 1;
            player.RedrawHearts();
        }
        
        
        Destroy(gameObject);
    }
}
