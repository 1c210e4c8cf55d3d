// The host's part: builds the scene's root objects and runs frames at 1/60 s from text commands.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// One simulated frame. Every Engine.Step gets this fixed delta, and wait turns seconds into a
    /// count of these steps.
    /// </summary>
    const float FRAME = 1f / 60f;

    /// Fresh scene: three cameras, the sound manager, the level lists and the state manager.
    public static void BuildScene(string data_path)
    {
        Engine.Reset();
        // The data directory is made absolute and created before any manager below is added, so it
        // already exists when they start.
        Application.persistentDataPath = Path.GetFullPath(data_path);
        Directory.CreateDirectory(Application.persistentDataPath);
        // Each camera object gets its tag as both its name and its tag.
        foreach (string tag in new[] { "MainCamera", "objects_camera", "background_camera" })
        {
            var cam = new GameObject(tag);
            cam.tag = tag;
            cam.AddComponent<Camera>();
        }
        new GameObject("SoundManager").AddComponent<DNSoundManager>();
        UnityEngine.Object.Instantiate(Resources.Load("levels"));
        // The state manager is added last, after the cameras, the sound manager and the cloned
        // levels prefab are already in the scene.
        new GameObject("StateManager").AddComponent<DNStateManager>();
    }

    /// One command: tap X Y, drag X1 Y1 X2 Y2, wait S, back, focus on|off, show [TAG...].
    public static void Run(string command_line, TextWriter output)
    {
        // Splitting on null separators breaks on any whitespace and drops empty entries, so runs
        // of spaces or tabs between words are harmless.
        string[] words = command_line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines, and lines whose first word starts with #, are ignored, so command scripts
        // can hold comments.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        switch (words[0])
        {
            case "tap":
                // A tap is a press frame at the point and then a release frame at the same point,
                // two frames in all; a missing coordinate throws when words[1] or words[2] is
                // read.
                Press(Num(words[1]), Num(words[2]));
                Engine.mouseButton = false;
                Frames(1);
                break;
            case "drag":
                float x1 = Num(words[1]), y1 = Num(words[2]), x2 = Num(words[3]), y2 = Num(words[4]);
                Press(x1, y1);
                // After the press, the pointer moves in ten equal steps of one frame each and
                // reaches the end at i = 10, so drag 0 0 100 0 visits x = 10, 20, ... 100; one
                // release frame follows, twelve frames in all.
                for (int i = 1; i <= 10; i++)
                {
                    Engine.mousePosition = ToPixels(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f);
                    Frames(1);
                }
                Engine.mouseButton = false;
                Frames(1);
                break;
            case "wait":
                // Seconds are rounded to whole frames: wait 0.5 gives 0.5 / (1/60) = 30 frames,
                // and wait 0.01 gives 0.6, which rounds to 1.
                Frames((int)Math.Round(Num(words[1]) / FRAME));
                break;
            case "back":
                // Escape is held for one step and released for the next, so the key is down for a
                // single step.
                Engine.keys.Add(KeyCode.Escape);
                Frames(1);
                Engine.keys.Remove(KeyCode.Escape);
                Frames(1);
                break;
            case "focus":
                // Any word other than on, or no word at all, sets focus off.
                Engine.SetFocus(words.Length > 1 && words[1] == "on");
                break;
            case "show":
                Show(words, output);
                break;
            default:
                output.WriteLine("unknown command: " + command_line);
                break;
        }
    }

    static void Press(float x, float y)
    {
        Engine.mousePosition = ToPixels(x, y);
        Engine.mouseButton = true;
        Frames(1);
    }

    static void Frames(int n)
    {
        // The loop stops early once the engine asks to quit, so later commands run no further
        // steps.
        for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Step(FRAME);
    }

    /// The inverse of DNStateManager.Update: world 1000 wide and SCREEN_HEIGHT high, origin at the centre.
    static Vector3 ToPixels(float x, float y)
    {
        // While SCREEN_HEIGHT is still 0, the world height comes from the screen aspect: a 1080 x
        // 1920 screen gives 1000 * 1920 / 1080 ≈ 1777.8.
        float height = Constants.SCREEN_HEIGHT > 0 ? Constants.SCREEN_HEIGHT : 1000f * Screen.height / Screen.width;
        // World x in [-500, 500] maps to pixels [0, Screen.width], and y in [-height/2, height/2]
        // maps to [0, Screen.height]; on a 1000-pixel-wide screen, world (0, 0) becomes pixel
        // (500, Screen.height / 2).
        return new Vector3((x + 500f) * Screen.width / 1000f, (y + height / 2f) * Screen.height / height, 0);
    }

    /// The state stack, the top state's texts and buttons, and the objects with the given tags.
    static void Show(string[] words, TextWriter output)
    {
        DNGameState top = null;
        string stack = "";
        GameObject allStates = GameObject.Find("all_states");
        if (allStates != null)
        {
            // Each child of all_states is one layer of the stack. Only the first DNGameState child
            // of each layer counts, and the last layer found becomes the top state.
            foreach (Transform root in allStates.transform)
            {
                foreach (Transform t in root)
                {
                    var state = t.GetComponent<DNGameState>();
                    if (state == null) continue;
                    stack += " " + state.GetType().Name;
                    top = state;
                    break;
                }
            }
        }
        // This prints only states: when all_states is missing or holds no state.
        output.WriteLine("states:" + stack);
        if (top != null) ShowGui(top.transform, output);
        // Each extra word is a tag searched through the whole all_states tree, not only the top
        // state.
        for (int i = 1; i < words.Length && allStates != null; i++) ShowTagged(allStates.transform, words[i], output);
    }

    static void ShowGui(Transform t, TextWriter output)
    {
        // An inactive object is skipped along with its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        var text = t.GetComponent<Text>();
        // An object with both a Text and a DNGuiObject prints a text line and a button line.
        if (text != null && text.enabled) output.WriteLine("text " + t.gameObject.name + " " + Pos(t) + " \"" + text.text + "\"");
        var button = t.GetComponent<DNGuiObject>();
        if (button != null && button.enabled) output.WriteLine("button " + t.gameObject.name + " " + Pos(t));
        foreach (Transform c in t) ShowGui(c, output);
    }

    static void ShowTagged(Transform t, string tag, TextWriter output)
    {
        if (!t.gameObject.activeInHierarchy) return;
        if (t.gameObject.tag == tag) output.WriteLine("#" + tag + " " + t.gameObject.name + " " + Pos(t));
        foreach (Transform c in t) ShowTagged(c, tag, output);
    }

    static string Pos(Transform t)
    {
        // Invariant culture and at most one decimal keep the output the same on every locale:
        // 12.34 prints 12.3, and 5.0 prints 5.
        return "@" + t.position.x.ToString("0.#", CultureInfo.InvariantCulture) + "," + t.position.y.ToString("0.#", CultureInfo.InvariantCulture);
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Main(string[] args)
    {
        // Without --data, saves go to a save folder under the working directory.
        string dataPath = "save";
        // The bound i + 1 < args.Length skips a trailing --data that has no value, and a later
        // --data overrides an earlier one.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") dataPath = args[i + 1];
        }
        BuildScene(dataPath);
        string line;
        while (!Engine.quitRequested && (line = Console.In.ReadLine()) != null) Run(line, Console.Out);
    }
}
