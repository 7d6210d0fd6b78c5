using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The host's part: registers the scenes and levels, starts "Boot", then takes one command a line from standard
/// input and, after running the frames, prints the active scene, each active text and each active panel.
/// </summary>
public static class Program
{
    public const float Step = 1f / 60f;

    public static void Main()
    {
        Start();
        Console.WriteLine(State());
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            Console.WriteLine("> " + line);
            Command(line);
            Console.WriteLine(State());
        }
    }

    /// <summary>Registers every scene and level, loads "Boot" and runs the first second.</summary>
    public static void Start()
    {
        BootScene.Register();
        MenuScene.Register();
        GameScene.Register();
        Levels.Register();
        Host.Start("Boot");
        Host.Run(1f, Step);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "tap":
                Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                Host.Run(1f, Step);
                break;
            case "drag":
                Drag(words[1]);
                break;
            case "key":
                Input.PressKey(KeyCode.Escape);
                Host.Run(1f, Step);
                break;
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture), Step);
                break;
            default:
                Console.WriteLine("Commands: tap NAME [N], drag up|down|left|right, key escape, wait SECONDS, quit");
                break;
        }
    }

    /// <summary>Presses the Nth active button of that name, as a click does.</summary>
    public static bool Tap(string name, int n = 1)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == name).Skip(n - 1).FirstOrDefault();
        if (button == null || !button.enabled)
        {
            Console.WriteLine("No enabled button " + name + " " + n);
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    /// <summary>A joystick drag of 200 px for a tenth of a second, then the release and `then` seconds of frames.</summary>
    public static void Drag(string direction, float then = 1f)
    {
        Vector2 start = new Vector2(400, 400);
        Vector2 offset = direction == "up" ? new Vector2(0, 200) : direction == "down" ? new Vector2(0, -200)
            : direction == "left" ? new Vector2(-200, 0) : new Vector2(200, 0);
        Input.SetMouse(true, start);
        Host.Frame(Step);
        string read = null;
        for (int i = 0; i < 6; i++)
        {
            Input.SetMouse(true, start + offset);
            Host.Frame(Step);
            Swipe swipe = UnityEngine.Object.FindObjectOfType<Swipe>();
            if (read == null && swipe != null && (swipe.swipeUp || swipe.swipeDown || swipe.swipeLeft || swipe.swipeRight))
            {
                read = swipe.swipeUp ? "up" : swipe.swipeDown ? "down" : swipe.swipeLeft ? "left" : "right";
                Console.WriteLine("Swipe: " + read);
            }
        }
        Input.SetMouse(false, start + offset);
        Host.Run(then, Step);
    }

    public static string State()
    {
        string texts = string.Join(" | ", UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Select(t => t.name + "=" + t.text));
        string panels = string.Join(" | ", UnityEngine.Object.FindObjectsOfType<CanvasGroup>()
            .Where(p => p.GetComponent<Button>() == null).Select(p => p.name + " " + p.alpha.ToString("0.00", CultureInfo.InvariantCulture)));
        return "scene: " + Host.activeScene + "\ntexts: " + texts + "\npanels: " + panels;
    }
}
