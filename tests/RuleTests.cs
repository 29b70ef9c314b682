/*
 * Checks the game rules that the jobs rely on, each as an xUnit fact built on the GameTest
 * helpers. The first two facts call components directly on bare GameObjects. The others first
 * build the level state through Start or Play, then drive it with PlayerPrefs keys, button
 * updates, scene loads run through Host, or a Swipe. Each then reads the outcome back from
 * components, the active scene, stored prefs or printed output.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on: turns, pattern reading, level changing and closing.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void QuarterTurn_CyclesWallSidesAndPatternDigits()
    {
        // The wall gets a BoxCollider alongside WallManager, and its side is set by hand so the
        // sequence starts from a known direction.
        var wall = new GameObject("Wall", typeof(BoxCollider), typeof(WallManager)).GetComponent<WallManager>();
        wall.side = Direction.Up;
        var sides = new List<Direction>();
        // Four quarter turns must bring the side back to where it began: Up goes to Right, then
        // Down, then Left, then Up.
        for (int i = 0; i < 4; i++)
        {
            wall.ChangeSidesAfterRotation();
            sides.Add(wall.side);
        }
        Assert.Equal(new[] { Direction.Right, Direction.Down, Direction.Left, Direction.Up }, sides);

        var checker = new GameObject("Pattern", typeof(PatternChecker)).GetComponent<PatternChecker>();
        // Each pair is the digit before one turn and the digit expected after it, so 1 becomes 2
        // while 4 wraps back to 1. The last pair checks that x passes through the turn unchanged.
        foreach (var (from, to) in new[] { ("1", "2"), ("4", "1"), ("5", "6"), ("8", "5"), ("9", "0"), ("0", "9"), ("x", "x") })
        {
            checker.patternNumber = from;
            checker.ChangePatternAfterRotation();
            Assert.Equal(to, checker.GetPatternNumber());
        }
    }

    [Fact]
    public void Patterns_MatchEitherWayRoundAndReverseDigitByDigit()
    {
        var patterns = new GameObject("Solution", typeof(PatternManager)).GetComponent<PatternManager>();
        Assert.Equal(321, patterns.ReverseInt(123));
        // Reversing 120 gives 21 because the trailing zero becomes a leading one and drops out of
        // the int. A negative input comes back as 0.
        Assert.Equal(21, patterns.ReverseInt(120));
        Assert.Equal(0, patterns.ReverseInt(-5));

        patterns.AddPattern("1");
        patterns.AddPattern("3");
        // The pattern is built from "1" and "3" and closed by EndOfPattern before it is queried,
        // and then both 13 and 31 count as contained.
        patterns.EndOfPattern();
        Assert.True(patterns.CheckIfContains(13));
        Assert.True(patterns.CheckIfContains(31));
        Assert.False(patterns.CheckIfContains(14));
    }

    [Fact]
    public void LevelChangers_FollowTheReachedLevelAndTheFinishedFlag()
    {
        Start();
        LevelChanger next = Levels.nextButton.GetComponent<LevelChanger>(), prev = Levels.prievButton.GetComponent<LevelChanger>();
        // Each tuple holds the reached level, the current level, and whether next and previous
        // should be interactable. At level 1 of 1 both stay shut, and at level 2 of 2 only
        // previous opens.
        foreach (var (reached, current, nextOpen, prevOpen) in new[] { (1, 1, false, false), (2, 2, false, true) })
        {
            PlayerPrefs.SetInt("reachedLevel", reached);
            Levels.currentLevel = current;
            next.UpdateButtonState();
            prev.UpdateButtonState();
            Assert.Equal(nextOpen, next.GetComponent<Button>().interactable);
            Assert.Equal(prevOpen, prev.GetComponent<Button>().interactable);
        }

        PlayerPrefs.SetInt("finished", 1);
        PlayerPrefs.SetInt("reachedLevel", 1);
        // The host is reset and the scenes registered again, so that the next Start begins fresh
        // and reads the finished flag just written.
        Host.Reset(Application.persistentDataPath);
        Scenes.Register();
        Start();
        // With finished set to 1, both buttons are open once the menu is turned on, even though
        // reachedLevel is only 1.
        Levels.TurnMenu(true);
        Assert.True(Levels.nextButton.GetComponent<Button>().interactable);
        Assert.True(Levels.prievButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void NextAndPrev_WrapAroundTheLevels()
    {
        // The level is set to 2 of 2 so that the first LoadNext has to wrap.
        PlayerPrefs.SetInt("currentLevel", 2);
        PlayerPrefs.SetInt("howManyLevels", 2);
        Start();

        Levels.LoadNext();
        // The host is run for 1f before each assertion so the scene load has time to take effect.
        Host.Run(1f);
        Assert.Equal("1", SceneManager.GetActiveScene().name);
        // After wrapping to scene "1", the stored currentLevel still reads 2. Only the later
        // LoadPriev is checked to write 1.
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));

        Levels.LoadPriev();
        Host.Run(1f);
        Assert.Equal("2", SceneManager.GetActiveScene().name);

        Levels.LoadPriev();
        Host.Run(1f);
        Assert.Equal("1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
    }

    [Fact]
    public void Closing_NeedsEveryConnectorLinkedSpreadsOpennessAndIsCutByInsideWalls()
    {
        Play(() =>
        {
            Scenes.Level();
            // Z1 and Z2 sit side by side on one row with codes r and l, and they are expected to
            // close together.
            CorridorBlock("Z1", new Vector3(-1, -2, 0), "r");
            CorridorBlock("Z2", new Vector3(0, -2, 0), "l");
            CorridorBlock("X", new Vector3(-1, 0, 0), "r");
            // Y is given lu, and according to the name of the test its unlinked connector leaves
            // both Y and its neighbour X open.
            CorridorBlock("Y", Vector3.zero, "lu");
            // U and V mirror Z1 and Z2, but an inside wall at 0.5 from U stands between them, so
            // neither one closes.
            InsideWall(CorridorBlock("U", new Vector3(-1, 2, 0), "r"), new Vector3(0.5f, 0, 0));
            CorridorBlock("V", new Vector3(0, 2, 0), "l");
        });
        Check();
        Assert.True(CorridorOf("Z1").IsInClosedPattern());
        Assert.True(CorridorOf("Z2").IsInClosedPattern());
        Assert.False(CorridorOf("Y").IsInClosedPattern());
        Assert.False(CorridorOf("X").IsInClosedPattern());
        Assert.False(CorridorOf("U").IsInClosedPattern());
        Assert.False(CorridorOf("V").IsInClosedPattern());
    }

    [Fact]
    public void PinOfANoLinesBlock_ClosesItsCorridorWhenItDrops()
    {
        Play(() =>
        {
            Scenes.Level();
            Transform block = Scenes.Block("A", new Vector3(-2, 0, 0), 3, 1);
            // With noLines set, the block must rely on the pin drop alone to close its corridor.
            block.GetComponent<ElementManager>().noLines = true;
            Transform corridor = Scenes.Corridor(block);
            Scenes.Pin(corridor, new Vector3(1, 0, 0));
            Scenes.Hole(corridor, new Vector3(-0.1f, 0, 0));
            Scenes.Board(-3.5f, 1.5f, -0.5f, 0.5f);
        });
        // The swipe runs from the block's start at x -2 to x 1, where the pin sits at offset 1
        // from the corridor.
        Swipe(-2, 0, 1, 0);
        Assert.True(CorridorOf("A").IsTurnedOn());
        Assert.True(CorridorOf("A").IsInClosedPattern());
        // Once the corridor closes, the Lines object must show the White_Box material, and the
        // end-level sound must play exactly once.
        Assert.Same(Resources.Load("Materials/White_Box", typeof(Material)), Find<LinesManager>("Lines").GetComponent<Renderer>().sharedMaterial);
        Assert.Equal(1, Printed("sound: end-level-1-block"));
    }
}
