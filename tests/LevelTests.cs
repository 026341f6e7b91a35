/*
 * Builds Level1 on the Engine host and drives it frame by frame with held keys. The tests check
 * walking, jumping, attacks, damage and hearts, death and reload, loot, the portal, tutorial text,
 * enemy movement, the camera, saving and quitting. Every frame is 0.02 s, so 50 steps are one
 * second, and walking at moveSpeed 5 covers 0.1 per step. All state lives in static engine fields,
 * so the assembly attribute turns off parallel runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    /// <summary>
    /// Reset clears objects, contacts, time, input, saved preferences and event handlers so no test
    /// sees another's state. Load runs Awake, and Start waits for the first Step.
    /// </summary>
    private static Player Play(string scene = "Level1")
    {
        Engine.Reset();
        Engine.builder = Level.Build;
        Engine.Load(scene);
        return Find<Player>("Player");
    }

    /// <summary>
    /// Find only sees active objects, so an inactive or destroyed name makes GetComponent fail on
    /// null.
    /// </summary>
    private static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    private static void Put(Component c, float x, float y) => c.transform.position = new Vector3(x, y, 0);

    private static string Heart(int i) => Find<Image>("Heart_" + i).sprite.name;

    [Fact]
    public void WalkingTurnsThePlayerToFaceTheWay()
    {
        var player = Play();
        // 20 steps at up to 0.1 per step move at most 2 units left, hence the range -2 to -1.5.
        Engine.Hold(-1);
        Engine.Step(20);
        Assert.InRange(player.transform.position.x, -2f, -1.5f);
        Assert.False(player.facingRight);
        // Facing also moves the child hit box to the side the player faces.
        Assert.True(player.attackHitBox.transform.position.x < player.transform.position.x);

        Engine.Hold(1);
        // 40 steps right cover about 4 units, from near -2 back to between 1.5 and 2.
        Engine.Step(40);
        Assert.InRange(player.transform.position.x, 1.5f, 2f);
        Assert.True(player.facingRight);
        Assert.True(player.attackHitBox.transform.position.x > player.transform.position.x);
    }

    /// <summary>
    /// Holds Jump for the first heldFrames of 120 steps (2.4 s, long enough to land) and returns
    /// the highest y reached.
    /// </summary>
    private static float Apex(Player player, int heldFrames)
    {
        float apex = 0;
        for (int i = 0; i < 120; i++)
        {
            Engine.Hold(0, i < heldFrames ? new[] { "Jump" } : new string[0]);
            Engine.Step();
            apex = System.Math.Max(apex, player.transform.position.y);
        }
        return apex;
    }

    [Fact]
    public void JumpRisesWhileHeldUpToJumpTimeAndAgainOnlyAfterRelease()
    {
        var player = Play();
        float tap = Apex(player, 4);
        // jumpTime 0.3 s is 15 steps, so 40 held steps rise clearly higher than 4, while 120 add
        // less than 0.01 over 40.
        float held = Apex(player, 40);
        Assert.True(held > tap + 0.5f);
        Assert.True(Apex(player, 120) - held < 0.01f);
        Assert.True(player.isGrounded);

        // After settling, the player rests at y 0.5. One step with Jump released comes before the
        // next jump, which must then rise above 1.
        Engine.Step(60);
        Assert.Equal(0.5f, player.transform.position.y, 2);
        Engine.Hold(0);
        Engine.Step();
        Assert.True(Apex(player, 10) > 1);
    }

    [Fact]
    public void AttackShowsTheHitBoxForItsTimeAndHitsTheEnemyItTouches()
    {
        var player = Play();
        var bat = Find<Bat>("Bat");
        // At x 8 the player's box runs 7.5 to 8.5 and misses the bat's 8.6 to 9.4. The hit box at
        // 8.8 covers 8.5 to 9.1 and reaches the bat, so health stays 3.
        Put(player, 8, 0.5f);
        Engine.Hold(0, "Fire2");
        Engine.Step(2);
        Assert.True(player.attackHitBox.activeInHierarchy);
        Engine.Step();
        Assert.False(bat);
        // The hit box is still active after 14 steps and gone after 20, around attackTimerReset
        // 0.3 s (15 steps).
        Engine.Step(11);
        Assert.True(player.attackHitBox.activeInHierarchy);
        Engine.Step(6);
        Assert.False(player.attackHitBox.activeInHierarchy);
        Assert.Equal(3, player.health);
    }

    [Fact]
    public void TouchingAnEnemyCostsOneHealthOncePerRecovery()
    {
        var player = Play();
        // At x 8.2 the box spans 7.7 to 8.7 and overlaps the bat's 8.6 edge, so one step costs one
        // health and pushes the player left.
        Put(player, 8.2f, 0.5f);
        Engine.Step();
        Assert.Equal(2, player.health);
        // Health 2 of 3 shows as two full hearts and an empty third.
        Assert.Equal(new[] { "full", "full", "empty" }, new[] { Heart(0), Heart(1), Heart(2) });
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.True(player.isRecoiling);

        // Stepping away and back within recoveryTime 1 s starts a new contact but costs nothing.
        Put(player, 5, 0.5f);
        Engine.Step();
        Put(player, 8.2f, 0.5f);
        Engine.Step();
        Assert.Equal(2, player.health);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DeathReloadsTheSceneAfterOneSecond(bool inPit)
    {
        var player = Play();
        if (inPit)
        {
            Put(player, -7, -3);
        }
        else
        {
            player.health = 0;
        }
        // After 45 steps (0.9 s) the old player is still there and stopped. By 55 steps (1.1 s) it
        // is destroyed and a fresh player stands at x 0.
        Engine.Step(45);
        Assert.True(player);
        Assert.Equal(0, player.GetComponent<Rigidbody2D>().velocity.x);
        Engine.Step(10);
        Assert.False(player);
        Assert.Equal(0, Find<Player>("Player").transform.position.x);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LootHealsBelowMaximumAndIsAlwaysTaken()
    {
        var player = Play();
        var prefab = Find<Bat>("Bat").lootList[0];
        // One step first so every Start has run before health is changed.
        Engine.Step();
        player.health = 2;
        player.RedrawHearts();
        // From health 2 loot heals to 3, and at full health a second loot is still removed and
        // health stays 3.
        foreach (int health in new[] { 3, 3 })
        {
            var loot = Object.Instantiate(prefab);
            Put(loot.transform, 0, 0.5f);
            Engine.Step();
            Assert.False(loot);
            Assert.Equal(health, player.health);
            Assert.Equal("full", Heart(2));
        }
    }

    [Fact]
    public void PortalHoldsThePlayerThenLoadsItsDestination()
    {
        var player = Play();
        // The box 34.5 to 35.5 meets the portal's left edge at 35.5. Holding right must not move
        // the player, and the scene changes between 0.9 s and 1.1 s.
        Put(player, 35, 0.5f);
        Engine.Hold(1);
        Engine.Step(45);
        Assert.Equal(35, player.transform.position.x);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Engine.Step(10);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialTextShowsInsideItsTriggerOnly()
    {
        Play();
        var text = GameObject.Find("Tutorial Text").transform;
        // Tutorial Trigger spans x 2 to 4, so after 20 steps (x about 2) the player is inside, and
        // after 60 (about 6) it is past.
        Engine.Hold(1);
        Engine.Step(20);
        Assert.Equal(1, text.localScale.x);
        Engine.Step(40);
        Assert.Equal(0, text.localScale.x);
    }

    [Fact]
    public void KilledEnemyExplodesAndDropsOneItem()
    {
        Play();
        var bat = Find<Bat>("Bat");
        // With health 2 the first hit leaves 1. 26 steps (0.52 s) outlast recoveryTime 0.5, so the
        // second hit kills.
        bat.health = 2;
        bat.HitEnemy();
        Engine.Step(26);
        Assert.True(bat);
        bat.HitEnemy();
        Engine.Step();
        Assert.False(bat);
        // The explosion clone appears where the bat was, at x 9, and exactly one loot drops.
        Assert.Equal(9, GameObject.Find("Explosion(Clone)").transform.position.x);
        Assert.Single(Object.FindObjectsOfType<Loot>());
    }

    [Fact]
    public void BatHoversAndFliesInAFourSecondCycle()
    {
        Play();
        var bat = Find<Rigidbody2D>("Bat");
        // Samples at 0.5, 1.5, 2.5, 3.5 and 4.5 s read the horizontal speeds 0, 1, 0, -1, 0.
        foreach (float speed in new[] { 0f, 1, 0, -1, 0 })
        {
            Engine.Step(25);
            Assert.Equal(speed, bat.velocity.x);
            Engine.Step(25);
        }
    }

    [Fact]
    public void SnakeTurnsBackAtThePlatformEdges()
    {
        Play();
        var snake = Find<Snake>("Snake");
        // 300 steps are 6 s. The platform spans 12 to 16, so the snake's centre should turn within
        // about 0.7 of each edge and keep y 2.4.
        float min = 14, max = 14;
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            min = System.Math.Min(min, snake.transform.position.x);
            max = System.Math.Max(max, snake.transform.position.x);
        }
        Assert.InRange(max, 15.3f, 16);
        Assert.InRange(min, 12, 12.7f);
        Assert.Equal(2.4f, snake.transform.position.y, 2);
    }

    [Fact]
    public void WraithChasesWithinThreeUnitsAndShowsWinOnItsSecondHit()
    {
        var player = Play();
        var wraith = Find<Wraith>("Wraith");
        var mover = wraith.transform.parent;
        // The wraith sits at x 28 with the player. At 24.9 the gap is 3.1 and it does not chase;
        // at 25.1 it is 2.9, and 10 steps at 0.02 move the mover to 27.8.
        Put(player, 24.9f, 0.5f);
        Engine.Step(10);
        Assert.Equal(28, mover.position.x);
        Put(player, 25.1f, 0.5f);
        Engine.Step(10);
        Assert.Equal(27.8f, mover.position.x, 3);

        // Two hits in one frame leave health 1, as the second falls within recovery. After 26
        // steps a third hit kills, Win becomes active, and no loot drops since the wraith was
        // built with none.
        wraith.HitEnemy();
        wraith.HitEnemy();
        Assert.Equal(1, wraith.health);
        Engine.Step(26);
        wraith.HitEnemy();
        Engine.Step();
        Assert.False(wraith);
        Assert.True(GameObject.Find("Win"));
        Assert.Empty(Object.FindObjectsOfType<Loot>());
    }

    [Fact]
    public void CameraFollowsOutsideItsDeadZoneAndNeverBelowZero()
    {
        var player = Play();
        var camera = GameObject.Find("Main Camera").transform;
        Engine.Hold(1);
        // boundX 2 lets the player walk about 2 units before the camera moves. After 50 steps the
        // camera trails exactly 2 behind.
        Engine.Step(20);
        Assert.Equal(0, camera.position.x);
        Engine.Step(30);
        Assert.Equal(player.transform.position.x - 2, camera.position.x, 3);

        // Even with the player dropped to y -3 the camera's y stays clamped at 0.
        Put(player, camera.position.x, -3);
        Engine.Step();
        Assert.Equal(0, camera.position.y);
    }

    [Fact]
    public void CameraTriggerPansByPanSpeedAndStaysUntilUnfrozen()
    {
        var player = Play();
        var camera = GameObject.Find("Main Camera").GetComponent<CameraController>();
        // The box 18.9 to 19.9 overlaps the trigger at 19.5, and the camera then moves 0.1 per
        // step in x and y toward (27, 2).
        Put(player, 19.4f, 0.5f);
        Engine.Step();
        Assert.Equal(0.1f, camera.transform.position.x, 3);
        Assert.Equal(0.1f, camera.transform.position.y, 3);
        Engine.Step(300);
        Assert.InRange(camera.transform.position.x, 26.75f, 27.25f);
        Assert.InRange(camera.transform.position.y, 1.75f, 2.25f);

        // The camera stays at the destination after the player leaves. Once unfrozen it follows
        // again, ending 2 right of the player at 5, so x is 7.
        Put(player, 5, 0.5f);
        Engine.Step();
        Assert.InRange(camera.transform.position.x, 26.75f, 27.25f);
        camera.UnfreezeCamera();
        Engine.Step();
        Assert.Equal(7, camera.transform.position.x, 3);

        // A direct pan to (-3, 1) at 0.1 per step needs about 100 steps from 7, so 150 suffice.
        camera.PanCamera(-3, 1);
        Engine.Step(150);
        Assert.InRange(camera.transform.position.x, -3.25f, -2.75f);
    }

    [Fact]
    public void GameManagerStaysOneAndLoadsTheSavedState()
    {
        Engine.Reset();
        // Saved before loading, so the manager reads it on its first start; the second field shows
        // up as pesos 5.
        PlayerPrefs.SetString("SaveState", "0|5|7|0");
        Engine.builder = Level.Build;
        Engine.Load("Level1");
        var manager = GameManager.instance;
        Assert.Equal(5, manager.pesos);

        manager.pesos = 11;
        manager.experience = 13;
        manager.SaveState();
        manager.pesos = 0;
        manager.experience = 0;
        // LoadScene only marks the scene; Step loads it at the end of the frame. The manager
        // survives the load as the only one and gets back the values SaveState stored.
        SceneManager.LoadScene("Level2");
        Engine.Step();
        Assert.Same(manager, GameManager.instance);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Equal(11, manager.pesos);
        Assert.Equal(13, manager.experience);
    }

    [Fact]
    public void NothingSavedLeavesPesosAndExperienceAlone()
    {
        // Without a saved state, reloading must not reset pesos or experience.
        Play();
        GameManager.instance.pesos = 4;
        GameManager.instance.experience = 6;
        SceneManager.LoadScene("Level1");
        Engine.Step();
        Assert.Equal(4, GameManager.instance.pesos);
        Assert.Equal(6, GameManager.instance.experience);
    }

    [Fact]
    public void EscapeQuitsOnce()
    {
        Play();
        int quits = 0;
        Application.quitting += () => quits++;
        // Escape stays held for 3 steps, but GetKeyDown is true only on the first, so quitting
        // runs once.
        Engine.Hold(0, "Escape");
        Engine.Step(3);
        Assert.Equal(1, quits);
    }
}
