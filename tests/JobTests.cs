using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins.Demo;
using Xunit;

/// <summary>One test a job of the game, played through the game's classes as the game joins them.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Start_OpensTheSavedLevelAndTakesInputOnceTheFadeHasEnded()
    {
        PlayerPrefs.SetInt("currentLevel", 2);
        SceneManager.LoadScene("Main");
        Host.Run(0.1f);
        Assert.Equal("2", SceneManager.GetActiveScene().name);
        Assert.True(Levels.IsLevelEnding());

        Tap(-1, 0);
        Assert.Equal(0f, Find<ElementManager>("R").transform.localEulerAngles.z);
        Assert.False(Levels.IsLevelEnding());
        Assert.Equal(0f, Levels.fader.color.a);

        Tap(-1, 0);
        Assert.Equal(270f, Find<ElementManager>("R").transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void ColourTheme_LevelOneTakesThemeTwoAndTheFaderTheWallsFront()
    {
        Play(() =>
        {
            Scenes.Level1();
            Scenes.Make("Shadow", null, Vector3.zero, typeof(SpriteRenderer)).tag = "Shadow";
            Scenes.Make("Highlight", null, Vector3.zero, typeof(SpriteRenderer)).tag = "Highlight";
        });
        ColorChanger theme = Object.FindObjectOfType<ColorChanger>();
        var walls = (Material)Resources.Load("Materials/Walls", typeof(Material));

        Assert.Equal(2, theme.GetColorNumber());
        Assert.Equal((Color)theme.Walls_Front_2, walls.GetColor("_FrontColor"));
        Assert.Equal((Color)theme.Floor_2, ((Material)Resources.Load("Materials/Floor", typeof(Material))).color);
        Assert.Equal((Color)theme.Walls_Front_2, theme.GetComponent<Camera>().backgroundColor);
        Assert.Equal((Color)theme.Shadows_2, Find<SpriteRenderer>("Shadow").color);
        Assert.Equal((Color)theme.Highlight_2, Find<SpriteRenderer>("Highlight").color);
        Levels.LoadNext();
        Assert.Equal((Color)theme.Walls_Front_2, Levels.fader.color);

        // Other levels pick among all four themes.
        var themes = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 64; i++)
        {
            SceneManager.LoadScene("2");
            Host.Run(0.02f);
            themes.Add(Object.FindObjectOfType<ColorChanger>().GetColorNumber());
        }
        Assert.Contains(4, themes);
    }

    [Fact]
    public void Slide_TakesTheLeastOfWallAndPinDistancesShakesAtZeroAndIgnoresTouchesWhileMoving()
    {
        Play(() =>
        {
            Scenes.Level();
            Transform corridor = Scenes.Corridor(Scenes.Block("A", new Vector3(-2, 0, 0), 3, 1));
            Scenes.Pin(corridor, new Vector3(1, 0, 0));
            InsideWall(corridor, new Vector3(-0.45f, 0, 0));
            Scenes.Board(-3.5f, 2.5f, -0.5f, 0.5f);
        });

        Swipe(-2, 0, 0, 1);
        Assert.Equal(1, Printed("sound: block-blocked"));
        Near(new Vector3(-2, 0, 0.12f), At("A"));

        // The board leaves three cells to the right; the pin's inside wall one.
        Host.Press(new Vector3(-2, 0, 0));
        Host.Release(new Vector3(-1, 0, 0));
        Host.Run(0.06f);
        Swipe(-1.5f, 0, -1, 0);
        Near(new Vector3(-1, 0, 0.12f), At("A"));
        Assert.Equal(1, Printed("sound: block-move-small"));
    }

    [Fact]
    public void PinOverItsHole_DropsAndLightsItsCorridor()
    {
        Start();
        PinManager pin = Object.FindObjectOfType<PinManager>();
        Assert.False(CorridorOf("A").IsTurnedOn());

        Swipe(-2, 0, 1, 0);
        Assert.True(pin.IsDead());
        Assert.False(pin.gameObject.activeSelf);
        Assert.True(CorridorOf("A").IsTurnedOn());
        Assert.Equal(1, Printed("sound: block-unlocked"));
    }

    [Fact]
    public void Links_HighlightClosedCorridorsAndSoundOnConnectAndDisconnect()
    {
        Play(() =>
        {
            Scenes.Level();
            CorridorBlock("R", new Vector3(-1, 0, 0), "u").parent.GetComponent<ElementManager>().isRotator = true;
            CorridorBlock("N", Vector3.zero, "l");
            Scenes.Pin(CorridorBlock("W", new Vector3(3, 0, 0), ""), Vector3.zero);
        });
        var lines = Find<LinesManager>("Lines");

        Tap(-1, 0);
        Assert.True(CorridorOf("R").IsInClosedPattern());
        Assert.True(CorridorOf("N").IsInClosedPattern());
        Assert.Equal((Color)lines.highlightColor, lines.GetComponent<Renderer>().material.color);
        Assert.Equal(1, Printed("sound: line-connected"));

        Tap(-1, 0);
        Assert.False(CorridorOf("N").IsInClosedPattern());
        Assert.Equal((Color)lines.blueLineColor, lines.GetComponent<Renderer>().material.color);
        Assert.Equal(1, Printed("sound: line-disconnected"));
        Assert.Equal(0, Printed("sound: end-level-hit"));
    }

    [Fact]
    public void Rotate_TurnsWallsAndDigitsLeavesPinsAndRotateAllNeedsCanRotateAll()
    {
        PatternChecker digit = null;
        Play(() =>
        {
            Scenes.Level();
            Transform r = CorridorBlock("R", new Vector3(-2, 0, 0), "");
            r.parent.GetComponent<ElementManager>().isRotator = true;
            Scenes.Pin(r, new Vector3(0.2f, 0.3f, 0));
            digit = Pattern(r, "1", new Vector3(0, 0.3f, 0), 0);
            Transform g = CorridorBlock("G", Vector3.zero, "");
            g.parent.GetComponent<ElementManager>().canRotateAll = true;
            g.parent.GetComponent<ElementManager>().rotateWithPin = true;
            Scenes.Pin(g, new Vector3(0.2f, 0.3f, 0));
            Scenes.Pin(CorridorBlock("F", new Vector3(2, 0, 0), ""), Vector3.zero);
        });
        WallManager wall = Find<ElementManager>("R").wallManagers[0];
        PinManager[] pins = Object.FindObjectsOfType<PinManager>();

        Tap(-2, 0);
        Assert.Equal(Direction.Right, wall.side);
        Assert.Equal("2", digit.GetPatternNumber());
        Near(new Vector3(-1.8f, 0.3f, 0.12f), pins[0].transform.position);
        Assert.Equal(1, Printed("sound: block-rotate"));

        Tap(0, 0);
        Assert.Equal(270f, Find<ElementManager>("G").transform.localEulerAngles.z, 3);
        Assert.Equal(0.3f, pins[1].transform.position.x, 3);
        Assert.Equal(-0.2f, pins[1].transform.position.y, 3);

        Tap(2, 0);
        Assert.Equal(0f, Find<ElementManager>("F").transform.localEulerAngles.z);
    }

    [Fact]
    public void Blockers_UnblockWhileTheirPatternIsReadEitherWayAndOnlyThenMoveAndBounce()
    {
        Play(() =>
        {
            Scenes.Level();
            Transform p = CorridorBlock("P", new Vector3(-1, 0, 0), "u");
            p.parent.GetComponent<ElementManager>().isRotator = true;
            Pattern(p, "4", new Vector3(0, 0.3f, 0), 0);
            Pattern(CorridorBlock("Q", Vector3.zero, "l"), "2", new Vector3(-0.3f, 0, 0), 90);
            CorridorBlock("K", new Vector3(1, 0, 0), "r").parent.gameObject.AddComponent<BlockerManager>().blockerPattern = 21;
            CorridorBlock("L", new Vector3(4, 0, 0), "l").parent.gameObject.AddComponent<BlockerManager>().blockerPattern = 99;
            Scenes.Board(-1.5f, 4.5f, -0.5f, 0.5f);
        });
        Swipe(1, 0, 1, 0);
        Assert.Equal(1f, At("K").x);

        // The turn reads "1" then "2" along the closed path: 12 is 21 the other way round.
        Tap(-1, 0);
        Assert.False(Find<BlockerManager>("K").IsBlocked());
        Assert.Equal(1, Printed("sound: block-activated"));

        // The next turn opens the path: K blocks again and stays put.
        Tap(-1, 0);
        Assert.True(Find<BlockerManager>("K").IsBlocked());
        Assert.Equal(1, Printed("sound: block-deactivated"));
        Swipe(1, 0, 1, 0);
        Assert.Equal(1f, At("K").x);

        // Three more turns read 12 again; K slides to L, which closes the last corridor and wins.
        for (int turn = 0; turn < 3; turn++) Tap(-1, 0);
        Swipe(1, 0, 1, 0);
        Assert.Equal(3f, At("K").x);
        Assert.True(Find<BlockerManager>("L").IsBlocked());
        Assert.NotEqual(0.12f, At("K").z);
        Assert.Equal(0.12f, At("L").z);
    }

    [Fact]
    public void SwitchOnABlock_SlidesTheSwitchersWallsAndClicksEmptyWhereItReachesNothing()
    {
        WallMover mover = null;
        Play(() =>
        {
            Scenes.Level();
            Transform block = Scenes.Block("S", Vector3.zero, 1, 1);
            Scenes.Pin(Scenes.Corridor(block), Vector3.zero);
            SwitchButton button = Scenes.Make("Switch", block, Vector3.zero, typeof(SwitchButton)).GetComponent<SwitchButton>();
            button.right = button.up = true;
            Knob(button.transform);
            mover = Switcher(new Vector3(2, 0, 0), new Vector3(6, 3, 0), 2, true);
        });

        Tap(0, 0);
        Assert.Equal(1, Printed("sound: wall-switch"));
        Assert.Equal(1, Printed("sound: block-wall-mover-empty-click"));
        Assert.Equal(8f, mover.transform.position.x, 3);
        Assert.True(mover.isOpened);
        Tap(0, 0);
        Assert.Equal(6f, mover.transform.position.x, 3);
    }

    [Fact]
    public void SwitchOutsideTheBlocks_PressesTheSameWayAndBouncesWallsWithSomethingInFront()
    {
        WallMover mover = null;
        Play(() =>
        {
            Scenes.Level();
            Scenes.Pin(Scenes.Corridor(Scenes.Block("S", Vector3.zero, 1, 1)), Vector3.zero);
            GameObject outsider = Scenes.Make("Outsider", null, new Vector3(0, -3, 0), typeof(BoxCollider), typeof(SwitchButtonOutsider));
            outsider.GetComponent<SwitchButtonOutsider>().down = true;
            Knob(outsider.transform);
            mover = Switcher(new Vector3(0, -5, 0), new Vector3(-4, 0, 0), 2, false);
            // The farther piece casts first; the nearer one's distance must still be taken.
            mover.transform.Find("Piece").localPosition = new Vector3(-1, 0, 0);
            Scenes.Make("Piece", mover.transform, new Vector3(0, 0.3f, 0));
        });

        Tap(0, -3);
        Assert.Equal(1, Printed("sound: wall-switch"));
        Assert.Equal(-4f, mover.transform.position.x, 3);
        Assert.False(mover.isOpened);
        Assert.Equal(1f, mover.GetGoingBackDistance());
    }

    [Fact]
    public void Win_BouncesLoadsTheNextLevelAndFinishesAfterTheLast()
    {
        Start();
        Swipe(-2, 0, 1, 0);
        Assert.Equal(1, Printed("sound: end-level-2-blocks"));
        Assert.NotEqual(0.12f, At("A").z);
        Host.Run(2.5f);
        Assert.Equal("2", SceneManager.GetActiveScene().name);
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("reachedLevel"));

        Tap(-1, 0);
        Assert.True(Object.FindObjectOfType<EndText>().GetComponent<Text>().color.a > 0);
        Host.Run(8f);
        Assert.Equal("1", SceneManager.GetActiveScene().name);
        Assert.True(Levels.IsGameFinished());
        Assert.Equal(1, PlayerPrefs.GetInt("finished"));
        Assert.Equal(2, PlayerPrefs.GetInt("howManyLevels"));
        Assert.Equal(1, Levels.GetCurrentLevel());
    }

    [Fact]
    public void ReviewPrompt_IsAskedOnceAtTheFadeInAfterTheFinishingWin()
    {
        PlayerPrefs.SetInt("rate", 1);
        Start();
        Assert.Equal(1, Printed("rate this app: My own localised message"));
        Levels.LoadNext();
        Host.Run(1f);
        Assert.Equal(1, Printed("rate this app: My own localised message"));
        Assert.Equal(2, PlayerPrefs.GetInt("rate"));
    }

    [Fact]
    public void Menu_OpensByToggleOrEscapeClosesByATouchAndEscapeQuitsWhenOpen()
    {
        SceneManager.LoadScene("Main");
        Host.Run(0.1f);
        Click(Levels.menuToggle, Levels.menuToggle.GetComponent<MenuToggle>().TurnMenuOn);
        Assert.False(Levels.IsMenuOn());

        Click(Levels.menuToggle, Levels.menuToggle.GetComponent<MenuToggle>().TurnMenuOn);
        Assert.True(Levels.IsMenuOn());
        Assert.False(Levels.menuToggle.gameObject.activeSelf);
        Assert.True(Levels.soundButton.GetComponent<Button>().interactable);

        Swipe(-2, 0, 1, 0);
        Assert.False(Levels.IsMenuOn());
        Assert.Equal(-2f, At("A").x);

        Host.Key(KeyCode.Escape);
        Host.Run(0.1f);
        Assert.True(Levels.IsMenuOn());
        Assert.False(Application.quitRequested);
        Host.Key(KeyCode.Escape);
        Host.Run(0.1f);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LevelNavigation_NextIsOpenUpToTheReachedLevelAndMovesThereKeepingTheMenu()
    {
        PlayerPrefs.SetInt("reachedLevel", 2);
        Start();
        Click(Levels.menuToggle, Levels.menuToggle.GetComponent<MenuToggle>().TurnMenuOn);
        Assert.True(Levels.nextButton.GetComponent<Button>().interactable);
        Assert.False(Levels.prievButton.GetComponent<Button>().interactable);

        Click(Levels.nextButton, Levels.nextButton.GetComponent<LevelChanger>().ChangeLevel);
        Assert.Equal("2", SceneManager.GetActiveScene().name);
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
        Assert.True(Levels.IsMenuOn());
        Assert.False(Levels.nextButton.GetComponent<Button>().interactable);
        Assert.True(Levels.prievButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void Sound_ButtonMutesAndUnmutesShowsItByAlphaAndIsKept()
    {
        Start();
        MenuToggle menu = Levels.menuToggle.GetComponent<MenuToggle>();
        Click(Levels.menuToggle, menu.TurnMenuOn);
        Image image = Levels.soundButton.GetComponent<Image>();
        Click(Levels.soundButton, Levels.soundButton.GetComponent<SoundButton>().Change);
        Assert.Equal(0x32, ((Color32)image.color).a);
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Tap(5, 5);
        Click(Levels.menuToggle, menu.TurnMenuOn);
        Assert.Equal(1, Printed("sound: block-unlocked"));

        Click(Levels.soundButton, Levels.soundButton.GetComponent<SoundButton>().Change);
        Assert.Equal(0xBE, ((Color32)image.color).a);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal(1, Printed("sound: block-tap"));
    }

    [Fact]
    public void EditorRotation_TurnsABlockAQuarterInPlaceAndAPinsMesh()
    {
        Start();
        ElementManager a = Find<ElementManager>("A");
        PinManager pin = Object.FindObjectOfType<PinManager>();
        Vector3 pinAt = pin.transform.position;

        a.RotateEditor();
        Assert.Equal(270f, a.transform.localEulerAngles.z, 3);
        Assert.Equal(Direction.Right, a.wallManagers[0].side);
        Near(pinAt, pin.transform.position);
        Assert.Same(CorridorOf("A").transform, pin.transform.parent);

        pin.RotateAllEditor();
        Assert.Equal(270f, pin.transform.Find("Mesh").localEulerAngles.z, 3);
    }

    [Fact]
    public void ScreenshotDemo_CapturesOnStartWhereGetScreenshotPathPoints()
    {
        Play(() =>
        {
            Scenes.Level1();
            new GameObject("Demo", typeof(Utility));
        });
        Assert.True(File.Exists(Utility.GetScreenshotPath()));
    }
}
