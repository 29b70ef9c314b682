using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the engine's scene files would hold: the first scene "Main" and two small levels, built
/// from the game's own classes. Cells are one unit wide; walls sit
/// a little inside a block's edge and holes a little past their cell, so that a gap of n cells
/// measures a little over n.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Main", MainScene);
        Host.RegisterScene("1", Level1);
        Host.RegisterScene("2", Level2);
    }

    /// <summary>The canvas with LevelManager and its menu, a camera, and the review prompt's delegate.</summary>
    public static void MainScene()
    {
        var canvas = new GameObject("Canvas");
        LevelManager levelManager = canvas.AddComponent<LevelManager>();
        GameObject next = Make("Next", canvas.transform, Vector3.zero, typeof(Button), typeof(LevelChanger));
        next.GetComponent<LevelChanger>().isNext = true;
        GameObject prev = Make("Prev", canvas.transform, Vector3.zero, typeof(Button), typeof(LevelChanger));
        levelManager.nextButton = next.transform;
        levelManager.prievButton = prev.transform;
        levelManager.levelChangers = new[] { next.GetComponent<LevelChanger>(), prev.GetComponent<LevelChanger>() };
        levelManager.soundButton = Make("Sound", canvas.transform, Vector3.zero, typeof(Button), typeof(Image), typeof(SoundButton)).transform;
        levelManager.menuToggle = Make("MenuToggle", canvas.transform, Vector3.zero, typeof(Button), typeof(MenuToggle)).transform;
        levelManager.fader = Make("Fader", canvas.transform, Vector3.zero, typeof(Image)).GetComponent<Image>();
        Camera();
        new GameObject("RateMyApp", typeof(RateMyAppAdvanced));
    }

    /// <summary>
    /// Block A (three cells, its pin on the right cell, its hole one cell left of it) and the lit
    /// block B. Swiping A right slides it two cells: its pin drops on the way, its corridor lights
    /// and its connector meets B's.
    /// </summary>
    public static void Level1()
    {
        Level();
        Transform a = Block("A", new Vector3(-2, 0, 0), 3, 1);
        Transform corridorA = Corridor(a);
        Pin(corridorA, new Vector3(1, 0, 0));
        Hole(corridorA, new Vector3(-0.1f, 0, 0));
        Connector(corridorA, new Vector3(1.4f, 0, 0), -90);
        Transform b = Block("B", new Vector3(2, 0, 0), 1, 1);
        Connector(Corridor(b), new Vector3(-0.4f, 0, 0), 90);
        Board(-3.5f, 2.5f, -0.5f, 0.5f);
    }

    /// <summary>
    /// The last level: a rotator whose connector points up, beside a block whose connector points
    /// at it. One tap on the rotator turns its connector to meet the other. It holds an EndText.
    /// </summary>
    public static void Level2()
    {
        Level();
        Transform rotator = Block("R", new Vector3(-1, 0, 0), 1, 1);
        rotator.GetComponent<ElementManager>().isRotator = true;
        Connector(Corridor(rotator), new Vector3(0, 0.4f, 0), 0);
        Connector(Corridor(Block("N", new Vector3(0, 0, 0), 1, 1)), new Vector3(-0.4f, 0, 0), 90);
        Board(-1.5f, 0.5f, -0.5f, 0.5f);
        new GameObject("EndText", typeof(Text), typeof(EndText)).GetComponent<Text>().color = new Color(1, 1, 1, 0);
    }

    public static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    public static void Camera()
    {
        Make("Camera", null, new Vector3(0, 0, -10), typeof(Camera), typeof(ColorChanger));
    }

    /// <summary>What every level holds besides its blocks: camera, Game_Manager, solution and patterns.</summary>
    public static void Level()
    {
        Camera();
        new GameObject("GameManager", typeof(Game_Manager));
        new GameObject("Solution", typeof(SolutionManager), typeof(PatternManager));
    }

    /// <summary>A block of width by height cells: its LookMesh and a wall on each side.</summary>
    public static Transform Block(string name, Vector3 center, int width, int height)
    {
        Transform block = Make(name, null, center, typeof(ElementManager)).transform;
        Make("LookMesh", block, Vector3.zero, typeof(MeshRenderer), typeof(BoxCollider)).transform.localScale = new Vector3(width, height, 1);
        Wall(block, Direction.Up, new Vector3(0, height / 2f - 0.05f, 0), width);
        Wall(block, Direction.Down, new Vector3(0, 0.05f - height / 2f, 0), width);
        Wall(block, Direction.Left, new Vector3(0.05f - width / 2f, 0, 0), height);
        Wall(block, Direction.Right, new Vector3(width / 2f - 0.05f, 0, 0), height);
        return block;
    }

    public static void Wall(Transform block, Direction side, Vector3 localPosition, int length)
    {
        GameObject wall = Make("Wall", block, localPosition, typeof(BoxCollider), typeof(WallManager));
        wall.tag = "Wall";
        wall.layer = 11;
        wall.GetComponent<WallManager>().side = side;
        wall.transform.localScale = new Vector3(length, 0.1f, 1);
        if (side == Direction.Left || side == Direction.Right)
            wall.transform.localRotation = Quaternion.Euler(0, 0, 90);
    }

    /// <summary>A corridor at the block's centre with its lines object.</summary>
    public static Transform Corridor(Transform block)
    {
        Transform corridor = Make("Corridor", block, Vector3.zero, typeof(CorridorManager)).transform;
        Make("Lines", corridor, Vector3.zero, typeof(MeshRenderer), typeof(LinesManager));
        return corridor;
    }

    public static Transform Pin(Transform corridor, Vector3 localPosition)
    {
        Transform pin = Make("Pin", corridor, localPosition, typeof(MeshRenderer), typeof(PinManager)).transform;
        Make("Mesh", pin, Vector3.zero, typeof(SpriteRenderer), typeof(InsidePin));
        Make("Particles", pin, Vector3.zero, typeof(ParticleSystem));
        return pin;
    }

    public static void Hole(Transform corridor, Vector3 localPosition)
    {
        Transform holes = corridor.Find("Holes") ?? Make("Holes", corridor, Vector3.zero).transform;
        GameObject hole = Make("Hole", holes, localPosition, typeof(BoxCollider));
        hole.tag = "Hole";
        hole.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 1);
    }

    /// <summary>A connector whose up axis, turned by angle degrees about z, points out of the corridor.</summary>
    public static Transform Connector(Transform corridor, Vector3 localPosition, float angle)
    {
        GameObject connector = Make("Connector", corridor, localPosition, typeof(BoxCollider), typeof(Connector));
        connector.layer = 9;
        connector.transform.localRotation = Quaternion.Euler(0, 0, angle);
        connector.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1);
        return connector.transform;
    }

    /// <summary>The board's four walls around the rectangle from (left, bottom) to (right, top).</summary>
    public static void Board(float left, float right, float bottom, float top)
    {
        float width = right - left + 2, height = top - bottom + 2;
        BoardWall(new Vector3(left - 0.5f, (top + bottom) / 2, 0), new Vector3(1, height, 1));
        BoardWall(new Vector3(right + 0.5f, (top + bottom) / 2, 0), new Vector3(1, height, 1));
        BoardWall(new Vector3((left + right) / 2, top + 0.5f, 0), new Vector3(width, 1, 1));
        BoardWall(new Vector3((left + right) / 2, bottom - 0.5f, 0), new Vector3(width, 1, 1));
    }

    static void BoardWall(Vector3 center, Vector3 size)
    {
        GameObject wall = Make("BoardWall", null, center, typeof(BoxCollider));
        wall.tag = "Wall";
        wall.GetComponent<BoxCollider>().size = size;
    }
}
