// Starts the app: builds its scene, runs start-up, then reads commands, one a line, until end of
// input or Escape: wait S, found NAME, lost NAME, tap X Y, key NAME, send OBJECT METHOD [ARG], show NAME.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Vuforia;

public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture makes parsed and printed numbers use '.' whatever the machine's
        // locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // A first command-line argument replaces the default service address.
        Player.Load(() => AppScene.Build(args.Length > 0 ? args[0] : AppScene.ServiceUrl));
        Player.Frame();
        string line;
        // Stops on end of input or once Player.quit is set.
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped, and repeated spaces do not create empty words.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Console.WriteLine("> " + line);
                Command(words);
            }
        }
    }

    public static void Command(string[] words)
    {
        // A command given too few words throws IndexOutOfRangeException.
        switch (words[0])
        {
            case "wait":
                Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "found":
            case "lost":
                // Find uses First, so an unknown name throws InvalidOperationException, unlike
                // show, which reports it.
                Find(words[1]).GetComponent<TrackableBehaviour>().SetStatus(words[0] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                break;
            case "tap":
                Vector2 point = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                // The touch begins and ends on separate frames, so scripts see both phases.
                Input.SetTouches(new Touch { position = point, phase = TouchPhase.Began });
                Player.Frame();
                Input.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
                Player.Frame();
                break;
            case "key":
                // Enum.Parse is case-sensitive; an unknown key name throws ArgumentException.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Player.Frame();
                break;
            case "send":
                // Arguments start at the fourth word; see Argument for how each is typed.
                object[] arg = words.Skip(3).Select(Argument).ToArray();
                Player.Send(Find(words[1]), words[2], arg);
                break;
            case "show":
                GameObject g = Player.scene.FirstOrDefault(o => o.name == words[1]);
                if (g == null)
                {
                    Console.WriteLine(words[1] + ": not in the scene");
                    break;
                }
                // An object counts as shown only if it is active in hierarchy and at least one
                // renderer under it, inactive ones included, is enabled.
                bool shown = g.GetComponentsInChildren<Renderer>(true).Any(r => r.enabled) && g.activeInHierarchy;
                Console.WriteLine(g.name + ": active " + g.activeInHierarchy + ", position " + g.transform.position + ", renderers " + (shown ? "shown" : "hidden"));
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Bool is tried first, ignoring case, then int, and anything else stays a string. For example,
    /// "True" becomes true, "5" becomes 5, and "5.0" stays text.
    /// </summary>
    static object Argument(string word)
    {
        bool b;
        int i;
        if (bool.TryParse(word, out b))
        {
            return b;
        }
        return int.TryParse(word, out i) ? (object)i : word;
    }

    static GameObject Find(string name)
    {
        return Player.scene.First(g => g.name == name);
    }
}
