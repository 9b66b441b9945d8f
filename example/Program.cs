/*
 * Runs the game as a console program. Main has Commands register the scenes and load scene 0, then
 * hands every input line to Commands.Run until ReadLine returns null at the end of input. Run
 * turns each command into Host frames, fake touches, a sent click message or an answer to the open
 * message box, then calls Report. Report prints the state of the game and any TextMesh whose text
 * changed since it was last printed; shownTexts is what it compares against.
 */
using System;
using System.Collections.Generic;
using Reign;
using UnityEngine;

/// <summary>
/// The start: builds the scenes, loads scene 0 and plays typed commands, one a line, until the end
/// of the input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Commands.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            Commands.Run(line);
    }
}

/// <summary>
/// Turns typed commands into frames, touches, clicks and dialog answers, and prints what changed.
/// </summary>
public static class Commands
{
    public const string Usage = "commands: tap | wait SECONDS | click NAME | drag PIXELS | answer ok|cancel";

    private static readonly Dictionary<TextMesh, string> shownTexts = new Dictionary<TextMesh, string>();

    public static void Start()
    {
        Scenes.Register();
        Host.LoadScene(0);
        Report();
    }

    public static void Run(string line)
    {
        // At most two parts: the command, then everything after it, so a name with spaces, such as
        // Best Score, reaches click whole.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        float number;
        // The invariant culture makes 0.5 parse the same on any locale. A failed parse leaves
        // isNumber false, so wait or drag with a bad number falls through to the usage line.
        bool isNumber = float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number);
        switch (words.Length > 0 ? words[0] : "")
        {
            case "tap":
                Host.Frame(Finger(TouchPhase.Began, 0f));
                break;
            case "wait" when isNumber:
                // The count is the seconds over the fixed step, rounded: with a step of 0.02, wait
                // 1 runs 50 frames and wait 0.005 runs none.
                for (int i = 0; i < Mathf.RoundToInt(number / Time.fixedDeltaTime); i++)
                    Host.Frame();
                break;
            case "click" when argument != "":
                // Only objects in Host.Objects are searched, and the first match wins when names
                // repeat. DontRequireReceiver lets an object with no handler take the message
                // without an error.
                GameObject target = Host.Objects.Find(go => go.name == argument);
                if (target == null)
                    Console.WriteLine("nothing live is named " + argument);
                else
                    target.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
                // A frame runs whether or not anything was clicked, so the click's effects show in
                // the report.
                Host.Frame();
                break;
            case "drag" when isNumber:
                // One Began, five Moved touches of a fifth each, then Ended. Characters adds 0.02
                // units for each pixel of Moved delta, so drag 300 moves a carousel 6 units, one
                // item.
                Host.Frame(Finger(TouchPhase.Began, 0f));
                for (int i = 0; i < 5; i++)
                    Host.Frame(Finger(TouchPhase.Moved, number / 5f));
                Host.Frame(Finger(TouchPhase.Ended, 0f));
                break;
            case "answer" when argument == "ok" || argument == "cancel":
                if (!MessageBoxManager.Answer(argument == "ok" ? MessageBoxResult.OK : MessageBoxResult.CANCEL))
                    Console.WriteLine("no message box is open");
                break;
            default:
                Console.WriteLine(Usage);
                // Returning here skips Report, so a bad command prints only the usage.
                return;
        }
        Report();
    }

    private static Touch Finger(TouchPhase phase, float deltaX)
    {
        // Every touch sits at the screen's centre and moves only along x.
        return new Touch { phase = phase, position = new Vector2(Screen.width / 2f, Screen.height / 2f), deltaPosition = new Vector2(deltaX, 0f) };
    }

    /// <summary>
    /// The platform under the chaser, by the same ray down as the corgi's jump, or null.
    /// </summary>
    public static Transform PlatformUnderChaser()
    {
        GameObject chaser = GameObject.FindGameObjectWithTag("ChaseObject");
        RaycastHit hit;
        // A missing chase object gives null. Only layer 8 is tested, and the ray stops 1.5 below
        // the chase object.
        if (chaser == null || !Physics.Raycast(new Ray(chaser.transform.position, Vector3.down), out hit, 1.5f, 1 << Scenes.PlatformLayer))
            return null;
        return hit.transform;
    }

    private static void Report()
    {
        GameObject corgi = GameObject.FindGameObjectWithTag("Player");
        Transform platform = PlatformUnderChaser();
        // A missing score or corgi prints as a dash, so the same line works in either scene.
        Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "t {0:F2} | scene {1} | score {2} | corgi {3} | platforms {4} | over {5}",
            Time.time, Host.LoadedScene, Score.Instance == null ? "-" : Score.Instance.ScoreValue.ToString(),
            corgi == null ? "-" : corgi.transform.position.ToString(), GameObject.FindGameObjectsWithTag("Platform").Length,
            platform == null ? "nothing" : platform.name));
        foreach (GameObject go in Host.Objects)
        {
            TextMesh text = go.GetComponent<TextMesh>();
            string shown;
            // A mesh not seen before counts as having shown an empty text, so an empty text never
            // prints. Newlines become spaces to keep each text on one line.
            if (text != null && text.text != (shownTexts.TryGetValue(text, out shown) ? shown : ""))
            {
                shownTexts[text] = text.text;
                Console.WriteLine("  " + go.name + ": " + text.text.Replace("\n", " "));
            }
        }
    }
}
