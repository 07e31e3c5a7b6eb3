// The host: it does Unity's part for the game's scripts. It registers the scenes, loads the main
// menu, runs frames of 1/60 s and hands in the player's input, one command a line from standard
// input, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Host
{
    public const float FrameSeconds = 1f / 60f;
    public static bool quit;

    static void Main()
    {
        Start("MainMenu");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            Run(line);
        }
    }

    /// <summary>Clears the engine, loads the named scene and runs its first frame, as starting the game does.</summary>
    public static void Start(string sceneName)
    {
        EngineLoop.Reset();
        Scenes.Register();
        Application.quitting -= Quit;
        Application.quitting += Quit;
        quit = false;
        SceneManager.LoadScene(sceneName);
        EngineLoop.Step(0f);
        Frames(FrameSeconds);
    }

    static void Quit()
    {
        quit = true;
        Console.WriteLine("The game quits.");
    }

    public static void Frames(float seconds)
    {
        for (int i = 0; i < Mathf.FloorToInt(seconds / FrameSeconds + 0.5f) && !quit; i++)
            EngineLoop.Step(FrameSeconds);
    }

    /// <summary>Runs one command: wait, key, button, hold, action, move, look, sprint, crouch, click or show.</summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                Frames(Number(words[1]));
                return;
            case "key":
            case "button":
                // Several names press in the same frame; "key" and "button" switch what follows.
                bool keys = false;
                foreach (string word in words)
                    if (word == "key" || word == "button") keys = word == "key";
                    else if (keys) Input.PressKey(Enum.Parse<KeyCode>(word, true));
                    else Input.PressButton(word);
                break;
            case "hold":
                // hold key K on|off, hold button NAME on|off: down across frames until let go.
                if (words[1] == "key") Input.HoldKey(Enum.Parse<KeyCode>(words[2], true), words[3] == "on");
                else Input.HoldButton(words[2], words[3] == "on");
                break;
            case "action":
                Action(words[1]).Perform();
                break;
            case "move":
                Action("Move").Hold(new Vector2(Number(words[1]), Number(words[2])));
                Frames(Number(words[3]));
                Action("Move").Hold(Vector2.zero);
                return;
            case "look":
                Action("Look").Hold(new Vector2(Number(words[1]), Number(words[2])));
                Frames(FrameSeconds);
                Action("Look").Hold(Vector2.zero);
                return;
            case "sprint":
                Component<StarterAssetsInputs>().sprint = words[1] == "on";
                return;
            case "crouch":
                Component<StarterAssetsInputs>().crouch = words[1] == "on";
                return;
            case "click":
                Click(words[1].Replace('_', ' '), words[2], words.Length > 3 ? words[3] : null);
                break;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return;
        }
        Frames(FrameSeconds);
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static T Component<T>() => Object.FindObjectsByType<Transform>(FindObjectsSortMode.None)
        .Select(t => t.GetComponent<T>()).FirstOrDefault(c => c != null);

    static InputAction Action(string name) => Component<PlayerInput>().actions[name];

    public static GameObject Find(string name) => Object.FindObjectsByType<Transform>(FindObjectsSortMode.None)
        .FirstOrDefault(t => t.name == name)?.gameObject;

    /// <summary>Calls a method by name on a component of the object, as a UI button or slider does.</summary>
    static void Click(string objectName, string method, string argument)
    {
        (MonoBehaviour target, MethodInfo found) = Find(objectName)?.transform.GetComponents<MonoBehaviour>()
            .Select(c => (c, c.GetType().GetMethod(method))).FirstOrDefault(pair => pair.Item2 != null) ?? default;
        if (found == null)
        {
            Console.WriteLine($"Nothing to click: {objectName} {method}");
            return;
        }
        found.Invoke(target, found.GetParameters().Length == 0 ? null : new object[] { Number(argument) });
    }

    /// <summary>Prints the scene, every visible text, the player's place and each guard's.</summary>
    static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.activeSceneName);
        foreach (TMP_Text text in Object.FindObjectsByType<TMP_Text>(FindObjectsSortMode.None))
            if (text.enabled && text.color.a > 0f && text.text.Trim().Length > 0)
                Console.WriteLine($"  {text.name}: {text.text.Replace("\n", " | ")}");
        Player player = Component<Player>();
        if (player)
            Console.WriteLine($"  Player at {player.transform.position} facing {player.transform.eulerAngles.y:F0}");
        foreach (EnemyChase guard in Object.FindObjectsByType<EnemyChase>(FindObjectsSortMode.None))
            Console.WriteLine($"  {guard.name} at {guard.transform.position}: {guard.state}");
        foreach (EnemyChase1 guard in Object.FindObjectsByType<EnemyChase1>(FindObjectsSortMode.None))
            Console.WriteLine($"  {guard.name} at {guard.transform.position}: {Scenes.Get(guard, "state")}");
    }
}
