using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using GameManager.Config;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: starts the stand-in game server, loads "Loading", then runs one command
/// a line from standard input and a frame after each.
/// </summary>
public static class Program
{
    public const float FrameTime = 0.02f;

    private static bool answered;

    public static void Main()
    {
        new GameServer(GameConfigManager.Instance.Host, GameConfigManager.Instance.Port);
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line.Trim());
            Engine.Frame(FrameTime);
        }
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        Engine.Frame(FrameTime);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        float seconds;
        if (command == "scene" && words.Length > 1)
        {
            SceneManager.LoadScene(line.Substring(6).Trim());
        }
        else if (command == "tap")
        {
            Engine.Tap();
        }
        else if (command == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Wait(seconds);
        }
        else if (command == "show")
        {
            Console.WriteLine("scene: " + Engine.SceneName);
            foreach (Text text in Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()).Where(t => t != null))
            {
                Console.WriteLine(text.name + ": " + text.text);
            }
        }
        else if ((command == "click" || command == "enter" || command == "hit") && words.Length > 2)
        {
            GameObject target = GameObject.Find(words[1]);
            if (target == null)
            {
                Console.WriteLine("no object " + words[1]);
            }
            else if (command == "click")
            {
                target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
            }
            else
            {
                Touch(target, words[2], command == "enter");
            }
        }
        else if (command == "login" && words.Length > 2)
        {
            Login(words[1], words[2]);
        }
        else
        {
            Console.WriteLine("unknown command: " + line);
        }
    }

    /// <summary>
    /// Sends a login request and, while a network screen hands replies out, runs frames in real time
    /// until its reply or an error comes, or 5 s have passed.
    /// </summary>
    private static void Login(string user, string device)
    {
        UDPAndroid connection = BaseUDPConnection.getInstance();
        connection.UnRegisterMid(1);
        connection.RegisterMid<AbsResponse>(1);
        connection.OnParseDataComplete -= LoginReply;
        connection.OnParseDataComplete += LoginReply;
        connection.OnParseDataError -= LoginError;
        connection.OnParseDataError += LoginError;
        answered = false;
        connection.sendRequest(RequestDataModel.loginData(user, device));
        for (int i = 0; i < 250 && !answered && UDPConnection.GameReady; i++)
        {
            Engine.Frame(FrameTime);
            Thread.Sleep((int)(FrameTime * 1000));
        }
    }

    private static void LoginReply(int mid, object data)
    {
        if (mid != 1) return;
        answered = true;
        Console.WriteLine("login reply: " + JsonConvert.SerializeObject(((AbsResponse)data)._1));
    }

    private static void LoginError(int code, int mid, object message)
    {
        answered = true;
        Console.WriteLine("error " + code + " (mid " + mid + "): " + message);
    }

    private static void Wait(float seconds)
    {
        for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Delivers a contact from the first active object with the tag whose collider is enabled.
    /// </summary>
    private static void Touch(GameObject target, string tag, bool trigger)
    {
        Collider2D other = Engine.Objects.Where(g => g.tag == tag && g.activeInHierarchy).Select(g => g.GetComponent<Collider2D>()).FirstOrDefault(c => c != null && c.enabled);
        if (other == null)
        {
            Console.WriteLine("no collider tagged " + tag);
        }
        else if (trigger)
        {
            Engine.Trigger(target, other);
        }
        else
        {
            Engine.Collide(target, other);
        }
    }
}
