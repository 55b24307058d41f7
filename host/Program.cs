// The start: stands in for the Unity player, running frames of simulated time and reading typed commands (see README).
using System;
using System.Globalization;
using UnityEngine;

// Resets the engine, opens the prefs file named by the first argument or game.prefs, builds the
// scene, then runs 0.3 seconds before reading the first command.
Engine.Reset();
PlayerPrefs.Open(args.Length > 0 ? args[0] : "game.prefs");
Scene.Build();
Engine.Run(0.3f);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    // Splits only at the first space: the command word goes in w[0] and the trimmed rest, or an
    // empty string, in a.
    string[] w = line.Trim().Split(' ', 2);
    string a = w.Length > 1 ? w[1].Trim() : "";
    CircleControl c = CircleControl.Instance;
    switch (w[0])
    {
        // wait needs a number in invariant-culture form. Anything else falls through to the help
        // text.
        case "wait" when float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out float t):
            Engine.Run(t);
            break;
        case "tap":
            Scene.Tap();
            Engine.Step();
            break;
        // This case runs only when Scene.Click succeeded. A failed click falls to the plain click
        // case below and prints no button.
        case "click" when Scene.Click(a):
            Engine.Step();
            break;
        case "adclose":
            InlandSdkTools.instance.CloseBannerByPlayer();
            Engine.Step();
            break;
        case "click":
            Console.WriteLine("no button: " + a);
            break;
        // The when guard covers both words, so down and up act only when the path resolves to the
        // circle controller's expedite object. Otherwise they fall to the help text.
        case "down" or "up" when c != null && Scene.Find(a) is GameObject g && g == c.obj_Expedite:
            if (w[0] == "down")
                c.OnClickedExpediteDown();
            else
                c.OnClilckedExpediteUp();
            Engine.Step();
            break;
        case "key" when Enum.TryParse(a, out KeyCode k):
            Input.PressKey(k);
            Engine.Step();
            break;
        case "show":
            Console.Write(Scene.Show());
            break;
        case "quit":
            // Returning from the top-level statements ends the program.
            return;
        default:
            Console.WriteLine("commands: wait SECONDS | tap | click PATH | down PATH | up PATH | key NAME | show | adclose | quit");
            break;
    }
}
