/*
 * Turns a collision with this hitbox into game effects: objects tagged "Enemy" take one hit
 * through their Enemy component, and objects tagged "Loot" are collected.
 */
using UnityEngine;

public class AttackHitBox : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject collidedObject = collision.gameObject;

        if(collidedObject.tag == "Enemy")
        {
            Enemy enemy = collidedObject.GetComponent<Enemy>();
            if (enemy == null)
            {
                // If the enemy-tagged object has no Enemy component, a default one is attached
                // first so that HitEnemy can still be called on it.
                enemy = collidedObject.gameObject.AddComponent<Enemy>();
            }
            enemy.HitEnemy();
        }

        if (collidedObject.tag == "Loot")
        {
            // Loot.LootItem ignores repeat calls, so a pickup that also touches the player's body
            // heals only once.
            collidedObject.GetComponent<Loot>().LootItem();
        }
    }
}
