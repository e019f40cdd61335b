/*
 * Base for the game tests: each test starts from a reset engine and connection flags, then drives
 * the game with text commands, each followed by one frame, and reads back objects, UI text and
 * console output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game from a clean engine, as the player program does, and plays commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        // xUnit builds a new instance for each test, so this reset runs before every test; the
        // flags are static and would otherwise carry over.
        Engine.Reset();
        UDPConnection.GameReady = false;
        BaseUDPConnection.applicationIsQuitting = false;
    }

    protected static void Start()
    {
        Program.Start();
    }

    protected static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
            Engine.Frame(Program.FrameTime);
        }
    }

    protected static GameObject Find(string name)
    {
        return Engine.Objects.FirstOrDefault(g => g.name == name);
    }

    protected static string TextOf(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally so that an action which throws still leaves the console as it
            // was.
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
