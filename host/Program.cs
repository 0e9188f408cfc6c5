// The start: stands in for the Unity player. It loads the Boot scene, then reads one command a line:
// tap NAME [N], wait SECONDS, show, quit.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Fixed frame time: 30 frames a second of game time.</summary>
    public const float FrameTime = 1f / 30f;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Command(line))
        {
        }
        Quit();
    }

    public static void Start()
    {
        Boot.Register();
        Menus.Register();
        Gameplay.Register();
        Engine.LoadScene("Boot");
    }

    /// <summary>Runs one command; false for quit.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "tap":
                int times = words.Length > 2 ? int.Parse(words[2]) : 1;
                for (int i = 0; i < times && words.Length > 1; i++)
                {
                    Tap(words[1]);
                }
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture), FrameTime);
                break;
            case "show":
                Engine.Screen().ForEach(Engine.Print);
                break;
            case "quit":
                return false;
            default:
                Engine.Print("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    static void Tap(string name)
    {
        Button button = Engine.FindButton(name);
        if (!button || !button.interactable)
        {
            Engine.Print("no button " + name);
            return;
        }
        button.onClick.Invoke();
        Engine.Frame(FrameTime);
    }

    public static void Quit()
    {
        Engine.SendToAll("OnApplicationQuit");
    }
}
