using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scene as a player does.
static class Game
{
    // Loads the example's scene afresh; without waves no enemy comes.
    public static void Load(bool waves = true)
    {
        // A fixed seed makes random delays and ranges repeat from run to run.
        UnityEngine.Random.InitState(1);
        Engine.Register(0, GameScene.Build);
        Engine.Load(0);
        // Set before any frame runs, so a scene without waves never spawns.
        Find<Waves>().enabled = waves;
    }

    // Loads the scene and resumes play from the menu.
    public static Player Start(bool waves = true)
    {
        Load(waves);
        // The first frame opens the menu paused; resume starts play.
        Run("1", "1 resume");
        return Find<Player>();
    }

    // Looks down at the first plot and holds Space until it is planted.
    public static Crop Plant()
    {
        Run("1 y=-36", "92 Space", "1");
        return Find<Crop>();
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Assert.True(Play.Line(line), line);
    }

    /// <summary>
    /// Finds active objects only, so inactive templates are not returned.
    /// </summary>
    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    public static HUD Hud => Find<HUD>();

    public static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"({actual.x}, {actual.y}, {actual.z})");

    // Frames until the condition holds, at most the seconds given.
    public static bool Until(System.Func<bool> condition, float seconds)
    {
        // Counts 60 frames a second; the condition is checked once more after the last frame.
        for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
            Engine.Frame();
        return condition();
    }
}
