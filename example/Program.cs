// The start: does Unity's part for the game's one scene. It builds the scene, plays typed
// input lines ("<frames> <token> ...") and prints, after each line, what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Scene 0 is the only scene; the menu's restart builds it again.
Engine.Register(0, GameScene.Build);
Engine.Load(0);
// Stops at end of input or once exit sets Engine.quit; skipped lines print nothing.
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
    if (Play.Line(line))
        Console.WriteLine(Play.Screen());

public static class Play
{
    // Holds the line's keys and mouse movement for its frames; the menu's buttons are pressed once at its start.
    public static bool Line(string line)
    {
        string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without an error.
        if (tokens.Length == 0 || tokens[0].StartsWith("#"))
            return false;
        if (!int.TryParse(tokens[0], out int frames))
            return Skip("no frame count: " + line);
        Menu menu = UnityEngine.Object.FindObjectOfType<Menu>();
        var keys = new List<KeyCode>();
        var presses = new List<Action>();
        float x = 0, y = 0;
        foreach (string token in tokens.Skip(1))
        {
            string[] pair = token.Split('=');
            float value = 0;
            // Invariant culture so "0.5" parses the same everywhere; a key with a non-number, such
            // as x=a, matches no branch and skips the line.
            bool number = pair.Length == 2 && float.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            if (number && pair[0] == "x")
                x = value;
            else if (number && pair[0] == "y")
                y = value;
            else if (number && pair[0] == "slider")
                presses.Add(() => menu.sensitivitySlider.value = value);
            else if (token == "resume")
                presses.Add(menu.resume);
            else if (token == "restart")
                presses.Add(menu.restart);
            else if (token == "exit")
                presses.Add(menu.exit);
            else if (Enum.GetNames<KeyCode>().Contains(token))
                keys.Add(Enum.Parse<KeyCode>(token));
            else
                return Skip("unknown token " + token + ": " + line);
        }
        // Buttons are pressed once, before the keys are held and any frame runs.
        presses.ForEach(press => press());
        Engine.Hold(x, y, keys.ToArray());
        for (int i = 0; i < frames && !Engine.quit; i++)
            Engine.Frame();
        return true;
    }

    static bool Skip(string why)
    {
        Console.Error.WriteLine("skipped, " + why);
        return false;
    }

    // The texts on screen, the panels, the crosshair's colour and what the screen's centre ray meets.
    public static string Screen()
    {
        Menu menu = UnityEngine.Object.FindObjectOfType<Menu>();
        HUD hud = UnityEngine.Object.FindObjectOfType<HUD>();
        IEnumerable<string> texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "").Select(t => t.text);
        // The hits are sorted so the nearest collider is named; no hit reads "sky".
        RaycastHit[] aim = Physics.RaycastAll(menu.mainCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f))).OrderBy(h => h.distance).ToArray();
        return string.Join(" | ", texts.Append("menu " + Shown(menu.menuPanel)).Append("hud " + Shown(menu.hudPanel))
            .Append("crosshair " + (hud.crosshair.color == Color.red ? "red" : "white"))
            .Append("aim: " + (aim.Length > 0 ? aim[0].collider.gameObject.name : "sky")));
    }

    static string Shown(GameObject panel) => panel.activeInHierarchy ? "shown" : "hidden";
}
