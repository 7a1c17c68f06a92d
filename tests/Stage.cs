using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Stage
{
    /// <summary>
    /// Loads a scene through the engine with the input released, and runs the frame that loads it
    /// and the scene's first frame.
    /// </summary>
    public static void Load(string scene)
    {
        Time.timeScale = 1;
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Input.SetMouseButton(0, false);
        foreach (KeyCode key in Enum.GetValues<KeyCode>())
            Input.SetKey(key, false);
        SceneManager.LoadScene(scene);
        Frames(2);
    }

    /// <summary>
    /// The example's scenes, registered as the example does, with the run's counts and bests at
    /// zero as in a new game.
    /// </summary>
    public static void Arena()
    {
        GameScenes.Register();
        GameStats stats = GameStats.Instance;
        stats.EnemiesKilled = stats.FollowersCollected = stats.MaxEnemiesKilled = stats.MaxFollowersCollected = stats.MaxTime = 0;
        Load("Scene01_SurvivalArena");
    }

    public static void Menu()
    {
        GameScenes.Register();
        Load("Scene00_MainMenu");
    }

    /// <summary>
    /// Builds the smallest scene that a test needs, as a scene of its own.
    /// </summary>
    public static void Build(Action scene)
    {
        PlayerLoop.Scenes["Test"] = scene;
        Load("Test");
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            PlayerLoop.Frame();
    }

    /// <summary>
    /// How many active objects have the name; each one counted is renamed.
    /// </summary>
    public static int Count(string name)
    {
        int count = 0;
        for (GameObject go; (go = GameObject.Find(name)) != null; count++)
            go.name = "counted";
        return count;
    }

    /// <summary>
    /// What the action writes to standard output, or to standard error.
    /// </summary>
    public static string Printed(Action action, bool error = false)
    {
        var writer = new StringWriter();
        TextWriter old = error ? Console.Error : Console.Out;
        if (error) Console.SetError(writer); else Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            if (error) Console.SetError(old); else Console.SetOut(old);
        }
        return writer.ToString();
    }

    /// <summary>
    /// A private field of a component, read through reflection.
    /// </summary>
    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}
