/*
 * Plays the level from standard input. Each valid line sets the held keys through Engine.Hold and
 * runs Engine.Step that many frames, then prints a status line. The status covers the player,
 * hearts, camera, tutorial text, live enemies and the win marker, each found by name.
 * Application.quitting ends both the frame loop and the input loop.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the level on the engine stand-in: each input line holds a frame count and the keys held
/// for those frames (left, right, jump, attack, escape); a status line follows each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        bool quit = false;
        // The flag is checked between frames, so Escape stops stepping partway through a line.
        Application.quitting += () => quit = true;
        Engine.builder = Level.Build;
        Engine.Load("Level1");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var keys = words.Skip(1).ToArray();
            // Rejects empty lines, a count that is not a whole number or is below 1, and any
            // unknown word; "10 right jump" gives 10 frames holding right and jump.
            if (words.Length == 0 || !int.TryParse(words[0], out int frames) || frames < 1 || keys.Except(new[] { "left", "right", "jump", "attack", "escape" }).Any())
            {
                Console.WriteLine("Skipped: " + line + " (expected a frame count and keys: left, right, jump, attack, escape)");
                continue;
            }
            // Horizontal is right minus left, so "5 left right" gives 0. Key words become the
            // button names Jump, Fire2 and Escape.
            Engine.Hold((keys.Contains("right") ? 1 : 0) - (keys.Contains("left") ? 1 : 0),
                keys.Select(k => k == "jump" ? "Jump" : k == "attack" ? "Fire2" : k == "escape" ? "Escape" : "").ToArray());
            for (int i = 0; i < frames && !quit; i++)
            {
                Engine.Step();
            }
            Console.WriteLine(Status());
        }
        // Running out of input also quits, so quitting handlers run once either way.
        if (!quit)
        {
            Application.Quit();
        }
        Console.WriteLine("Quit");
    }

    private static string Status()
    {
        var player = GameObject.Find("Player").GetComponent<Player>();
        // Each heart reports its sprite name: empty, half or full.
        var hearts = Enumerable.Range(0, 3).Select(i => GameObject.Find("Heart_" + i).GetComponent<Image>().sprite.name);
        var enemies = UnityEngine.Object.FindObjectsOfType<Enemy>().Select(e => e.name + " " + e.health + " at " + Position(e.transform));
        return SceneManager.GetActiveScene().name + ": player " + Position(player.transform) + (player.facingRight ? " facing right" : " facing left")
            + (player.isGrounded ? ", grounded" : ", airborne") + ", health " + player.health + ", hearts " + string.Join(" ", hearts)
            + (player.isAttacking ? ", attacking" : "") + "; camera " + Position(GameObject.Find("Main Camera").transform)
            + "; tutorial " + (GameObject.Find("Tutorial Text").transform.localScale.x > 0 ? "shown" : "hidden")
            + "; " + string.Join(", ", enemies) + (GameObject.Find("Win") ? "; Win shows" : "");
    }

    /// <summary>
    /// Invariant culture keeps a dot as the decimal mark whatever the machine's locale, e.g.
    /// "(1.50, 0.50)".
    /// </summary>
    private static string Position(Transform t) => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", t.position.x, t.position.y);
}
