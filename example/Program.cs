/*
 * Runs the game headless from standard input: Main registers the scene builders, loads the main
 * menu and advances two frames, then hands each line's words to Run until input ends or
 * PlayerLoop.Quit becomes true. Run either advances frames or sets the simulated Input state;
 * Click stands in for pressing a UI button, and Show prints what the screen would display. A
 * malformed command prints the command list instead of stopping the program.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, loads the main menu, then plays the host from the commands on
/// standard input, one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    const string Commands = "commands: frames N | axis NAME VALUE | key CODE 1|0 | mouse X Y | button N 1|0 | click OBJECT METHOD | show";

    public static int Main()
    {
        // Parsing and printing use the invariant culture, so "0.5" parses and numbers print with a
        // dot whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameScenes.Register();
        SceneManager.LoadScene("Scene00_MainMenu");
        PlayerLoop.Frame();
        PlayerLoop.Frame();
        string line;
        // Quit is checked before each read, so once the game quits no further line is consumed and
        // "quit" is printed once.
        while (!PlayerLoop.Quit && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words; a blank line gives an empty array, whose first
            // word is null and falls to the default case.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // A missing word (IndexOutOfRangeException), an unreadable number or flag
                // (FormatException) or an unknown key name (ArgumentException from Enum.Parse)
                // prints the command list; any other exception ends the program.
                Console.WriteLine(Commands);
            }
        }
        if (PlayerLoop.Quit)
            Console.WriteLine("quit");
        return 0;
    }

    static void Run(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            case "frames":
                // Zero or a negative count runs no frame, and the loop stops early if a frame sets
                // Quit.
                for (int i = int.Parse(words[1]); i > 0 && !PlayerLoop.Quit; i--)
                    PlayerLoop.Frame();
                break;
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2]));
                break;
            case "key":
                // Key names are matched case-sensitively against KeyCode, and Enum.Parse also
                // accepts a numeric string as the enum value.
                Input.SetKey(Enum.Parse<KeyCode>(words[1]), On(words[2]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
                break;
            case "button":
                Input.SetMouseButton(int.Parse(words[1]), On(words[2]));
                break;
            case "click":
                Click(words[1], words[2]);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine(Commands);
                break;
        }
    }

    /// <summary>
    /// Only "1" and "0" are flags; anything else throws FormatException, which Main turns into the
    /// command list.
    /// </summary>
    static bool On(string word) => word == "1" ? true : word == "0" ? false : throw new FormatException();

    /// <summary>
    /// A UI button: calls the method on the components of the active object with that name.
    /// </summary>
    static void Click(string objectName, string method)
    {
        GameObject go = GameObject.Find(objectName);
        bool found = false;
        // An unknown or inactive name gives null from GameObject.Find and so no components, which
        // ends in the no button message.
        foreach (Component c in go == null ? new Component[0] : go.GetComponents<Component>())
        {
            // The lookup finds only public methods with no parameters, on each component in turn.
            MethodInfo m = c.GetType().GetMethod(method, Type.EmptyTypes);
            if (m == null)
                continue;
            // Every component that has the method is called, not only the first.
            found = true;
            try
            {
                m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                // A throwing method is logged with its inner exception, and the remaining
                // components are still called.
                Debug.LogError(method + ": " + e.InnerException);
            }
        }
        if (!found)
            Console.WriteLine("no button " + objectName + " " + method);
    }

    /// <summary>
    /// What the screen shows: the drawn objects with their place, the camera, the lights, and the
    /// UI's texts, bars and panels.
    /// </summary>
    static void Show()
    {
        // Only enabled renderers are listed, with x and y to two decimals.
        foreach (Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>().Where(r => r.enabled))
            Console.WriteLine($"object {r.gameObject.name} {r.transform.position.x:0.00} {r.transform.position.y:0.00}");
        Camera camera = Camera.main;
        if (camera != null)
            Console.WriteLine($"camera {camera.transform.position.x:0.00} {camera.transform.position.y:0.00}");
        foreach (Light l in UnityEngine.Object.FindObjectsOfType<Light>().Where(l => l.enabled))
            Console.WriteLine($"light {l.gameObject.name} {l.intensity:0.00}");
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine($"text {t.gameObject.name}: {string.Join(" / ", t.text.Split('\n').Select(s => s.Trim()).Where(s => s != ""))}");
        foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
            Console.WriteLine($"image {i.gameObject.name} {i.fillAmount:0.00}");
        foreach (CanvasGroup g in UnityEngine.Object.FindObjectsOfType<CanvasGroup>())
            Console.WriteLine($"group {g.gameObject.name} {g.alpha:0.00}");
    }
}
