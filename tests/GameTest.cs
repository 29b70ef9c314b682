using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine with the example's scenes registered, and reads what the game
/// prints (sounds, the review prompt) from standard output.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Host.Reset(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString()));
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>How often the game has printed the line (a sound is "sound: NAME").</summary>
    protected int Printed(string line) => Regex.Matches(output.ToString(), "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;

    /// <summary>Loads "Main", which opens the saved level, and runs until the fade-in has ended.</summary>
    protected static void Start()
    {
        SceneManager.LoadScene("Main");
        Host.Run(1f);
    }

    /// <summary>Starts the game on a level built by the test, in place of the example's level 1.</summary>
    protected static void Play(Action level)
    {
        Host.RegisterScene("1", level);
        Start();
    }

    protected static LevelManager Levels => UnityEngine.Object.FindObjectOfType<LevelManager>();

    protected static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);

    protected static Vector3 At(string block) => Find<ElementManager>(block).transform.position;

    protected static void Swipe(float x, float y, float dx, float dy)
    {
        Host.Press(new Vector3(x, y, 0));
        Host.Release(new Vector3(x + dx, y + dy, 0));
        Host.Run(1f);
    }

    protected static void Tap(float x, float y) => Swipe(x, y, 0, 0);

    protected static void Click(Transform target, Action handler)
    {
        Host.Click(target.GetComponent<Button>(), handler);
        Host.Run(1f);
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    protected static void Check() => UnityEngine.Object.FindObjectOfType<SolutionManager>().Check();

    protected static CorridorManager CorridorOf(string block) => Find<ElementManager>(block).GetComponentInChildren<CorridorManager>();

    /// <summary>A 1x1 block with one corridor (lit while it has no pin) and a connector on each side named (u, r, d, l).</summary>
    protected static Transform CorridorBlock(string name, Vector3 center, string sides)
    {
        Transform corridor = Scenes.Corridor(Scenes.Block(name, center, 1, 1));
        if (sides.Contains('u')) Scenes.Connector(corridor, new Vector3(0, 0.4f, 0), 0);
        if (sides.Contains('r')) Scenes.Connector(corridor, new Vector3(0.4f, 0, 0), -90);
        if (sides.Contains('d')) Scenes.Connector(corridor, new Vector3(0, -0.4f, 0), 180);
        if (sides.Contains('l')) Scenes.Connector(corridor, new Vector3(-0.4f, 0, 0), 90);
        return corridor;
    }

    /// <summary>A pattern checker with the digit, and one pattern connector pointing at angle.</summary>
    protected static PatternChecker Pattern(Transform corridor, string digit, Vector3 connectorAt, float angle)
    {
        PatternChecker checker = Scenes.Make("Pattern", corridor, Vector3.zero, typeof(PatternChecker)).GetComponent<PatternChecker>();
        checker.patternNumber = digit;
        GameObject connector = Scenes.Make("PatternConnector", checker.transform, connectorAt, typeof(BoxCollider), typeof(PatternConnector));
        connector.layer = 12;
        connector.transform.localRotation = Quaternion.Euler(0, 0, angle);
        connector.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1);
        return checker;
    }

    /// <summary>An inside wall of a corridor: it stops pins and cuts links.</summary>
    protected static void InsideWall(Transform corridor, Vector3 localPosition)
    {
        GameObject wall = Scenes.Make("InsideWall", corridor, localPosition, typeof(BoxCollider));
        wall.tag = "Inside_Wall";
        wall.layer = 13;
        wall.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 1);
    }

    /// <summary>A pressable child marked with button, as switches have.</summary>
    protected static void Knob(Transform parent) => Scenes.Make("Knob", parent, Vector3.zero, typeof(button));

    /// <summary>A wall switcher (layer 14, with its "Button" when hasButton) driving one mover of the given steps.</summary>
    protected static WallMover Switcher(Vector3 at, Vector3 moverAt, int steps, bool hasButton)
    {
        GameObject switcher = Scenes.Make("Switcher", null, at, typeof(BoxCollider), typeof(WallSwitcher));
        switcher.layer = 14;
        switcher.GetComponent<WallSwitcher>().hasButton = hasButton;
        if (hasButton) Scenes.Make("Button", switcher.transform, Vector3.zero);
        WallMover mover = Scenes.Make("Mover", null, moverAt, typeof(WallMover)).GetComponent<WallMover>();
        mover.moveSteps = steps;
        Scenes.Make("Piece", mover.transform, Vector3.zero);
        switcher.GetComponent<WallSwitcher>().wallMovers = new[] { mover };
        return mover;
    }
}
