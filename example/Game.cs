/*
 * Runs the scene from typed commands. The constructor clears any scene left from before, builds
 * and activates a new one and runs a second of frames. Command then turns one line into a wait, a
 * click, a touch drag or a mouse drag. Pointer commands map the target's world position, and that
 * position plus (dx, dy), to screen points through the main camera, and Pointer feeds them to
 * Input frame by frame. After each accepted command Print reports the live scene: active screens,
 * texts, sprites, rating panels, block positions, unlocked level buttons and music.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: loads the scene, drives frames and turns typed commands into taps and
/// drags, then prints what is on screen.
/// </summary>
public class Game
{
    /// <summary>
    /// Frames spent moving between press and release, so a gesture takes at most DragFrames + 2
    /// frames: one press, ten moves and one release.
    /// </summary>
    const int DragFrames = 10;

    /// <summary>Drops any scene loaded before, loads a fresh one and lets a second pass.</summary>
    public Game()
    {
        Engine.Unload();
        Scene.Build().SetActive(true);
        Pass(1);
        Print();
    }

    public void Command(string line)
    {
        Console.WriteLine("> " + line);
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float dx = 0, dy = 0, seconds = 0;
        // True only for exactly four words whose last two parse as invariant-culture numbers, so
        // "drag A 0 4.1" gives dx 0 and dy 4.1. A click leaves dx = dy = 0, so its from and to are
        // the same point.
        bool moves = words.Length == 4 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
            && float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out dy);
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Pass(seconds);
        }
        else if (!(words.Length == 2 && words[0] == "click" || moves && (words[0] == "drag" || words[0] == "mouse")))
        {
            Console.WriteLine("unknown command; try: click NAME, drag NAME DX DY, mouse NAME DX DY, wait SECONDS");
            return;
        }
        else if (target == null)
        {
            Console.WriteLine("nothing named " + words[1] + " is shown");
            return;
        }
        else
        {
            // The offset is added in world units before projection, so "drag A 0 4.1" moves the
            // pointer up by one board cell as Scene builds it.
            Vector3 from = Camera.main.WorldToScreenPoint(target.transform.position);
            Vector3 to = Camera.main.WorldToScreenPoint(target.transform.position + new Vector3(dx, dy, 0));
            Pointer(words[0], from, to);
            // A second of frames lets whatever the input started run on before the report.
            Pass(1);
        }
        Print();
    }

    /// <summary>A press at from, moved to over a few frames and lifted there: a touch for drag, else the mouse.</summary>
    static void Pointer(string kind, Vector3 from, Vector3 to)
    {
        // For drag, i = 0 is Began at from, i = 1..10 are Moved towards to, and i = 11 is Ended at
        // to. For mouse, the button is held for i = 0..10 and released at i = 11. For click, it is
        // down only at i = 0, up at i = 1, and then the loop breaks.
        for (int i = 0; i <= DragFrames + 1; i++)
        {
            // The fraction i / DragFrames is clamped to 1, so i = 5 sits halfway and both i = 10
            // and i = 11 sit at to.
            Vector3 at = from + (to - from) * (Math.Min(i, DragFrames) / (float)DragFrames);
            bool down = i <= DragFrames && (kind != "click" || i == 0);
            if (kind == "drag")
            {
                Input.SetTouch(i == 0 ? TouchPhase.Began : down ? TouchPhase.Moved : TouchPhase.Ended, at);
            }
            else
            {
                Input.SetMouse(at, down);
            }
            Engine.Frame();
            if (kind == "click" && !down)
            {
                break;
            }
        }
        // Every gesture, mouse ones included, ends by setting the touch with a null phase at to.
        Input.SetTouch(null, to);
    }

    static void Pass(float seconds)
    {
        // Time advances in Time.deltaTime steps, so a wait of 0 or less runs no frame.
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            Engine.Frame();
        }
    }

    static void Print()
    {
        GameManager game = GameManager.instance;
        GameObject[] screens = { game.startScreenRef, game.selectLevelScreenRef, game.instructionAnimScreen, game.gamePlayScreen, game.levelCompleteScreen, game.RateStart, game.RateLevel };
        // Uses activeInHierarchy, so a panel inside a hidden page, such as RateLevel inside
        // LevelComplete, is not listed.
        Console.WriteLine("screens: " + Names(screens.Where(s => s.activeInHierarchy).Select(s => s.name)));
        Console.WriteLine("texts: " + Names(UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>().Select(t => t.text)));
        // Each sprite prints as name=collection/sprite, with the collection part left out when the
        // sprite has none.
        Console.WriteLine("sprites: " + Names(UnityEngine.Object.FindObjectsOfType<tk2dSprite>().Select(s => s.name + "=" + (s.Collection ? s.Collection.name + "/" : "") + s.spriteName)));
        foreach (Review review in UnityEngine.Object.FindObjectsOfType<Review>())
        {
            // A star counts as lit when its MeshRenderer is enabled. The panel reports Rate when
            // that object is active and Contact otherwise.
            Console.WriteLine("rating: lit " + Names(review.Stars.Where(s => s.GetComponent<MeshRenderer>().enabled).Select(s => s.name)) + "; shows " + (review.Rate.activeSelf ? "Rate" : "Contact"));
        }
        foreach (Transform level in game.levels.Where(l => l.gameObject.activeInHierarchy))
        {
            // Lists only blocks parented directly to each visible level, with positions as
            // Vector3.ToString prints them.
            Console.WriteLine(level.name + ": " + Names(UnityEngine.Object.FindObjectsOfType<DragableObject>().Where(d => d.transform.parent == level).Select(d => d.name + " " + d.transform.position)));
        }
        // A level button counts as unlocked only when it is shown and its collider is on, which at
        // start is button 1 alone.
        Console.WriteLine("unlocked: " + Names(LevelManager.instance.Levels.Where(b => b.activeSelf && b.GetComponent<BoxCollider>().enabled).Select(b => b.name)));
        Console.WriteLine("music: " + game.audioSource.clip.name + (game.audioSource.mute ? ", muted" : game.audioSource.isPlaying ? ", playing" : ", stopped"));
    }

    static string Names(System.Collections.Generic.IEnumerable<string> names)
    {
        string joined = string.Join(" ", names);
        // An empty list prints as "-", so every report line has a value.
        return joined.Length > 0 ? joined : "-";
    }
}
