using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes through the host's own commands.</summary>
static class Game
{
    static StringWriter output;

    /// <summary>What the game wrote to the console since the scene was loaded.</summary>
    public static string Output => output.ToString();

    public static void Load(string scene)
    {
        output = new StringWriter();
        System.Console.SetOut(output);
        Host.Start(scene);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    public static T Get<T>(string objectName) => Host.Find(objectName).GetComponent<T>();

    public static string Text(string objectName) => Get<TMP_Text>(objectName).text;

    /// <summary>Stands the player at (x, 0, z) facing yaw degrees from north.</summary>
    public static void Stand(float x, float z, float yaw)
    {
        Transform player = Host.Find("Player").transform;
        player.SetPositionAndRotation(new Vector3(x, 0f, z), Quaternion.Euler(0f, yaw, 0f));
    }
}
