/*
 * Base enemy: it keeps health, a hit cooldown and a facing flag. HitEnemy takes one health per hit
 * outside the cooldown, and at zero KillEnemy drops one random loot item, spawns an optional
 * explosion, runs the overridable DeathEffect hook and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public bool facingRight;
    public float moveSpeed;
    public List<GameObject> lootList;

    public int health;
    private SpriteRenderer sr;

    public GameObject explosionGO;

    public float recoveryTime;

    /// <summary>
    /// This is the invulnerability window in seconds. HitEnemy sets it to recoveryTime, and
    /// FixedUpdate counts it down.
    /// </summary>
    public float damageTimer;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    private void FixedUpdate()
    {
        if (damageTimer > 0f)
        {
            damageTimer -= Time.deltaTime;
        }
    }

    public void FlipCharacter()
    {
        facingRight = !facingRight;
        transform.Rotate(0f, 180f, 0f);
    }

    /// <summary>
    /// For example, with health 3 and recoveryTime 0.5, the enemy dies on the third hit landed at
    /// least 0.5 s after the one before; hits in between are ignored.
    /// </summary>
    public void HitEnemy()
    {
        // Hits while damageTimer is above zero are ignored; FixedUpdate counts it down.
        if (damageTimer <= 0f)
        {
            damageTimer = recoveryTime;
            health = health - 1;
            if (health <= 0)
            {
                KillEnemy();
            }
        }


    }

    public void KillEnemy()
    {
        //Loot Chance
        DropLoot();

        //Explosion 
        GameObject boom;
        if (explosionGO != null)
        {
            boom = Instantiate(explosionGO);
            boom.transform.position = transform.position;
        }

        // Subclasses override this to add their own death behaviour. It runs before the object is
        // destroyed.
        DeathEffect();

        Destroy(gameObject);
    }
    public virtual void DeathEffect()
    {

    }
    public void DropLoot()
    {
        if (lootList.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so each list entry is equally
            // likely. An empty list drops nothing.
            int lootNumber = Random.Range(0, lootList.Count);
            GameObject loot;
            loot = Instantiate(lootList[lootNumber]);
            loot.transform.position = transform.position;
        }
    }
}
