/*
 * Creates one level's game objects in code and wires their settings together. The player gets a
 * child attack box and feet point, the camera follows the player, and three UI hearts share one
 * sprite array. Enemies get shared explosion and loot templates, and triggers, a platform and a
 * portal complete the level. Box places each object and gives it a box collider when a width is
 * given, and Foe adds the shared enemy parts on top of Box. Ground and Platform sit on
 * groundLayer, and the player's and snake's ground masks come from that same number, so the layer
 * and the masks must change together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of Level1 and Level2 in code, as a scene would hold them.
/// </summary>
public static class Level
{
    /// <summary>
    /// Layer index for walkable boxes, which becomes the mask 1 &lt;&lt; 6 = 64 that the player and
    /// the snake test for ground.
    /// </summary>
    public const int groundLayer = 6;

    public static void Build(string scene)
    {
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        // Centre x 18 and width 44 give a strip from x -4 to 40, and centre y -0.5 with height 1
        // puts its top at y 0.
        Box("Ground", 18, -0.5f, 44, 1).layer = groundLayer;
        // Spans x -10 to -4 and y -4.5 to -3.5, just left of where Ground begins, so a fall off
        // Ground's left end comes down onto it.
        Box("Pit", -7, -4, 6, 1).tag = "DeathZone";

        // A 1 by 1 box centred at y 0.5 has its bottom at y 0, resting on Ground's top.
        var playerObject = Box("Player", 0, 0.5f, 1, 1);
        playerObject.layer = 8;
        playerObject.AddComponent<Rigidbody2D>();
        playerObject.AddComponent<SpriteRenderer>();
        playerObject.AddComponent<Animator>();
        // As a child placed 0.8 to the front at local x, the hit box moves with the player; it
        // starts inactive.
        var hitBox = Box("Attack Hit Box", 0.8f, 0, 0.6f, 0.8f, playerObject.transform);
        hitBox.AddComponent<AttackHitBox>();
        hitBox.SetActive(false);
        var player = playerObject.AddComponent<Player>();
        player.facingRight = true;
        player.moveSpeed = 5;
        player.jumpForce = 15;
        player.jumpTime = 0.3f;
        // Width 0 leaves Feet without a collider, so it is only a point at the player's bottom
        // edge, tested with a radius of 0.1.
        player.feetPos = Box("Feet", 0, -0.5f, 0, 0, playerObject.transform).transform;
        player.checkRadius = 0.1f;
        player.whatIsGround = 1 << groundLayer;
        player.recoveryTime = 1;
        player.attackHitBox = hitBox;
        player.attackTimerReset = 0.3f;
        manager.player = player;

        // Zero size gives the camera no collider, so it never touches anything.
        var camera = Box("Main Camera", 0, 0, 0, 0).AddComponent<CameraController>();
        camera.lookAt = playerObject.transform;
        camera.boundX = 2;
        camera.boundY = 1;
        camera.panSpeed = 0.1f;

        // Index order matters: 0 is empty, 1 half, 2 full, and each heart starts on sprite 2 with
        // the whole array. Program and the tests find the hearts by the names Heart_0 to Heart_2.
        var sprites = new[] { new Sprite { name = "empty" }, new Sprite { name = "half" }, new Sprite { name = "full" } };
        for (int i = 0; i < 3; i++)
        {
            var heart = new GameObject("Heart_" + i);
            heart.AddComponent<Image>().sprite = sprites[2];
            heart.AddComponent<Heart>().spriteArray = sprites;
        }

        Box("Tutorial Trigger", 3, 1, 2, 2).GetComponent<BoxCollider2D>().isTrigger = true;
        // A scale of 0 hides the text; Program reports it as shown only when localScale.x is above
        // 0.
        Box("Tutorial Text", 3, 3, 0, 0).transform.localScale = new Vector3(0, 0, 0);

        // Loot and Explosion stay inactive, out of play, and serve as templates that each enemy
        // holds as explosionGO and lootList.
        var loot = Box("Loot", 0, 0, 0.4f, 0.4f);
        loot.tag = "Loot";
        loot.AddComponent<Rigidbody2D>();
        loot.AddComponent<Loot>();
        loot.SetActive(false);
        var explosion = Box("Explosion", 0, 0, 0, 0);
        explosion.AddComponent<Animator>();
        explosion.AddComponent<Explosion>();
        explosion.SetActive(false);

        var bat = Foe<Bat>("Bat", 9, 0.6f, explosion, loot);
        // Gravity scale 0 keeps the bat from falling, so it can hover.
        bat.GetComponent<Rigidbody2D>().gravityScale = 0;
        bat.moveSpeed = 1;

        // Spans x 12 to 16 with its top at y 2.0. The snake's 0.8 box centred at y 2.4 has its
        // bottom at 2.0, on the platform.
        Box("Platform", 14, 1.75f, 4, 0.5f).layer = groundLayer;
        var snake = Foe<Snake>("Snake", 14, 2.4f, explosion, loot);
        snake.moveSpeed = 1;
        // Local offset (0.5, -0.45) puts this point just past the snake's front edge (half width
        // 0.4) and just below its bottom (-0.4).
        snake.walkDetect = Box("Walk Detect", 0.5f, -0.45f, 0, 0, snake.transform).transform;
        snake.checkRadius = 0.1f;
        snake.whatIsGround = 1 << groundLayer;

        // Covers x 19.5 to 20.5 and y -1 to 5, across the path between the first enemies and the
        // wraith.
        var trigger = Box("Camera Trigger", 20, 2, 1, 6);
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        var cameraTrigger = trigger.AddComponent<CameraTrigger>();
        cameraTrigger.destinationX = 27;
        cameraTrigger.destinationY = 2;

        // The wraith sits at the origin of Wraith Mover, so its world position is the mover's (28,
        // 0.5). Passing null for loot leaves it an empty loot list.
        var wraith = Foe<Wraith>("Wraith", 0, 0, explosion, null, Box("Wraith Mover", 28, 0.5f, 0, 0).transform);
        wraith.GetComponent<Rigidbody2D>().gravityScale = 0;
        wraith.moveSpeed = 0.02f;
        // Win starts inactive; Program reports "Win shows" only once it can be found active.
        wraith.win = Box("Win", 27, 3, 0, 0);
        wraith.win.SetActive(false);

        // Spans x 35.5 to 36.5, near Ground's right end at 40.
        Box("Portal", 36, 1, 1, 2).AddComponent<Portal>().destination = "Level2";
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent when one is
    /// given. Only width is checked, so a width of 0 gives a bare point or container.
    /// </summary>
    private static GameObject Box(string name, float x, float y, float width, float height, Transform parent = null)
    {
        var box = new GameObject(name);
        box.transform.parent = parent;
        box.transform.localPosition = new Vector3(x, y, 0);
        if (width > 0)
        {
            box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        }
        return box;
    }

    /// <summary>
    /// Every enemy is a 0.8 square tagged Enemy with health 1 and recovery 0.5, which callers then
    /// adjust. A null or inactive-destroyed loot falls to the bool conversion and gives an empty
    /// list rather than null.
    /// </summary>
    private static T Foe<T>(string name, float x, float y, GameObject explosion, GameObject loot, Transform parent = null) where T : Enemy, new()
    {
        var foe = Box(name, x, y, 0.8f, 0.8f, parent);
        foe.tag = "Enemy";
        foe.AddComponent<Rigidbody2D>();
        foe.AddComponent<SpriteRenderer>();
        foe.AddComponent<Animator>();
        var enemy = foe.AddComponent<T>();
        enemy.health = 1;
        enemy.recoveryTime = 0.5f;
        enemy.explosionGO = explosion;
        enemy.lootList = loot ? new List<GameObject> { loot } : new List<GameObject>();
        return enemy;
    }
}
