/*
 * Starts the game at a scene, as the engine would, and feeds it keys: `SCENE [LANGUAGE]` on the
 * command line, then one step a line on standard input: `press KEY`, `hold KEY SECONDS` or
 * `wait SECONDS`. Prints, stamped with the game time, what newly shows on the screen after each
 * frame.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static readonly string[] startScenes = { "Introduction", "Cave", "Street", "WindowBreak", "AngryKidRoom", "SimpleHeights" };

    static HashSet<string> shown = new HashSet<string>();
    static string scene;

    public static int Main(string[] args)
    {
        if (args.Length == 0 || !startScenes.Contains(args[0]))
        {
            System.Console.Error.WriteLine("usage: SCENE [LANGUAGE], SCENE one of " + string.Join(", ", startScenes) + ", LANGUAGE French or English");
            return 2;
        }
        if (args.Length > 1)
            Settings.language = args[1];

        Scenes.Register();
        SceneManager.LoadScene(args[0]);
        Run(0f);

        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            switch (words[0])
            {
                case "press":
                    Input.Press(Key(words[1]));
                    Run(0f);
                    break;
                case "hold":
                    Input.Hold(Key(words[1]));
                    Run(Seconds(words[2]));
                    Input.Release(Key(words[1]));
                    break;
                case "wait":
                    Run(Seconds(words[1]));
                    break;
                default:
                    System.Console.Error.WriteLine("unknown step: " + line);
                    return 2;
            }
        }
        return 0;
    }

    static KeyCode Key(string name)
    {
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), name);
    }

    static float Seconds(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs frames for that long, one at the least, printing after each what newly shows.
    /// </summary>
    static void Run(float seconds)
    {
        float end = Time.time + seconds;
        do
        {
            Time.RunFrame();
            // A scene that has just loaded shows once its objects have started, a frame later.
            if (SceneManager.GetActiveScene().name != scene)
            {
                scene = SceneManager.GetActiveScene().name;
                shown.Clear();
                Time.RunFrame();
            }
            List<string> screen = Screen();
            foreach (string item in screen.Where(item => !shown.Contains(item)))
            {
                System.Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0,7:F2}] {1}", Time.time, item));
            }
            shown = new HashSet<string>(screen);
        }
        while (Time.time < end - 1e-4f);
    }

    /// <summary>
    /// The scene, each visible text, each visible sprite not behind another at the same place, and
    /// where each body stands at rest.
    /// </summary>
    static List<string> Screen()
    {
        List<string> screen = new List<string> { "scene " + SceneManager.GetActiveScene().name };
        screen.AddRange(Object.FindObjectsOfType<Text>().Where(text => text.text != "")
            .Select(text => text.gameObject.name + ": \"" + text.text + "\"" + (text.fontStyle == FontStyle.Italic ? " (italic)" : "")));
        screen.AddRange(Object.FindObjectsOfType<Image>().Where(image => image.sprite)
            .Select(image => image.gameObject.name + ": sprite " + image.sprite.name));
        SpriteRenderer[] renderers = Object.FindObjectsOfType<SpriteRenderer>().Where(renderer => renderer.sprite && renderer.color.a > 0).ToArray();
        screen.AddRange(renderers.Where(renderer => !renderers.Any(other => Covers(other.transform.position, renderer.transform.position)))
            .Select(renderer => renderer.gameObject.name + ": sprite " + renderer.sprite.name));
        screen.AddRange(Object.FindObjectsOfType<Rigidbody2D>().Where(body => body.velocity.x == 0 && body.velocity.y == 0)
            .Select(body => body.gameObject.name + " at " + body.transform.position));
        return screen;
    }

    static bool Covers(Vector3 front, Vector3 back)
    {
        return front.x == back.x && front.y == back.y && front.z < back.z;
    }
}
