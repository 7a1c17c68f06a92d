using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Stage
{
    /// <summary>
    /// Loads a scene through the engine with the input released, and runs the frame that loads it.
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
        PlayerLoop.Frame();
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
}
