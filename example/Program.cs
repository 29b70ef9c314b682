using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start. It plays the engine's part: loads the first scene "Main", reads one command a line
/// from standard input, runs game time after each, and prints the level, the menu and the blocks.
///   swipe X Y up|down|left|right   tap X Y   (world units)
///   click menu|next|prev|sound     key escape     wait SECONDS
/// Progress is kept in PlayerPrefs under the folder given as the first argument (by default
/// a folder in the user's local application data), so a restart resumes at the saved level.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "block-puzzle");
        Host.Reset(data);
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        Host.Run(1f);
        Print();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            try { Host.Run(Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + line + "  (swipe X Y up|down|left|right, tap X Y, click menu|next|prev|sound, key escape, wait SECONDS)");
                continue;
            }
            Print();
        }
    }

    /// <summary>Gives the command to the game; returns how long to run game time after it.</summary>
    static float Command(string[] words)
    {
        LevelManager levelManager = UnityEngine.Object.FindObjectOfType<LevelManager>();
        switch (words[0])
        {
            case "swipe":
                Vector3 from = Point(words);
                Vector3 step = words[3] switch
                {
                    "up" => new Vector3(0, 1, 0), "down" => new Vector3(0, -1, 0),
                    "left" => new Vector3(-1, 0, 0), "right" => new Vector3(1, 0, 0),
                    _ => throw new FormatException(),
                };
                Host.Press(from);
                Host.Release(from + step);
                return 1f;
            case "tap":
                Host.Press(Point(words));
                Host.Release(Point(words));
                return 1f;
            case "click":
                Transform target = words[1] switch
                {
                    "menu" => levelManager.menuToggle, "next" => levelManager.nextButton,
                    "prev" => levelManager.prievButton, "sound" => levelManager.soundButton,
                    _ => throw new FormatException(),
                };
                Action handler = words[1] switch
                {
                    "menu" => target.GetComponent<MenuToggle>().TurnMenuOn,
                    "sound" => target.GetComponent<SoundButton>().Change,
                    _ => target.GetComponent<LevelChanger>().ChangeLevel,
                };
                Host.Click(target.GetComponent<Button>(), handler);
                return 1f;
            case "key" when words[1] == "escape":
                Host.Key(KeyCode.Escape);
                return 1f;
            case "wait":
                return float.Parse(words[1], CultureInfo.InvariantCulture);
        }
        throw new FormatException();
    }

    static Vector3 Point(string[] words) =>
        new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);

    static void Print()
    {
        LevelManager levelManager = UnityEngine.Object.FindObjectOfType<LevelManager>();
        Console.WriteLine($"level {levelManager.GetCurrentLevel()} | menu {(levelManager.IsMenuOn() ? "on" : "off")}");
        foreach (ElementManager block in UnityEngine.Object.FindObjectsOfType<ElementManager>())
        {
            Vector3 p = block.transform.position;
            Console.Write($"  block {block.name} at ({p.x:0.##}, {p.y:0.##})");
            foreach (CorridorManager corridor in block.GetComponentsInChildren<CorridorManager>())
                Console.Write($" | corridor lit={(corridor.IsTurnedOn() ? "yes" : "no")} closed={(corridor.IsInClosedPattern() ? "yes" : "no")} pins={corridor.NumberOfWorkingPins()}");
            Console.WriteLine();
        }
    }
}
