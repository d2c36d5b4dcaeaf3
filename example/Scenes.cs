/*
 * Builds the two scenes in code and hands them to Player by index: 0 for the menu and 1 for a
 * level. Make creates each object under its parent with its components and active state. The
 * builders then fill the scripts' fields directly, or through Set, which reaches non-public
 * fields. Objects are created in a set order: a level button's children are Label, Lock and three
 * Stars, and Program reads the stars by child index 2 to 4, so inserting a child earlier shifts
 * them.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes as their scene files would hold them: the objects, and the scripts' fields set
/// as the engine's loader sets them. Art is blank: sprites are empty.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Levels in scene 1 and level buttons in scene 0; the scripts stop unlocking at 300.
    /// </summary>
    public const int LevelCount = 300;

    public static void Register()
    {
        Player.RegisterScene(0, Menu);
        Player.RegisterScene(1, Level);
    }

    static GameObject Make(string name, GameObject parent, bool active, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // Parenting after construction goes through Transform.parent, which keeps the world
        // position, so the new object stays at the world origin.
        go.transform.parent = parent ? parent.transform : null;
        // An inactive object is still created; only its own flag is off, and its children count as
        // inactive through activeInHierarchy.
        go.SetActive(active);
        return go;
    }

    static T Make<T>(string name, GameObject parent) where T : Component
    {
        // Passing RectTransform makes the GameObject constructor give it a RectTransform. Objects
        // made this way are always active.
        return Make(name, parent, true, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }

    static GameObject MainCamera()
    {
        GameObject camera = Make("Main Camera", null, true, typeof(Camera));
        // Camera.main looks up this tag.
        camera.tag = "MainCamera";
        return camera;
    }

    /// <summary>
    /// Sets a field as the loader does, private [SerializeField] ones included.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // A name that matches no field on the object's type makes GetField return null, and the
        // call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Scene 0: the menu over the level map (both active, so that MainMenu finds the buttons), the
    /// quit panel, and the player's path on the map.
    /// </summary>
    public static void Menu()
    {
        MainCamera();
        GameObject canvas = Make("Canvas", null, true, typeof(RectTransform));
        GameObject levelPanel = Make("LevelPanel", canvas, true, typeof(RectTransform));
        GameObject menuPanel = Make("MenuPanel", canvas, true, typeof(RectTransform));
        GameObject quitPanel = Make("QuitPanel", canvas, false, typeof(RectTransform));

        ScrollRect scrollRect = Make<ScrollRect>("LevelMap", levelPanel);
        RectTransform view = (RectTransform)scrollRect.transform;
        // A 1080 by 1920 view centred on the origin, the same as the stub camera's pixel size.
        view.rect = new Rect(-540, -960, 1080, 1920);
        RectTransform content = Make<RectTransform>("parentmenu", scrollRect.gameObject);
        content.pivot = new Vector2(0.5f, 1);
        // Allows 200 units per level below the top pivot: 300 levels make the content 60000 high,
        // from y -60000 to 0.
        content.rect = new Rect(-540, -200 * LevelCount, 1080, 200 * LevelCount);
        // Puts the content's top at y 960, the view's top edge.
        content.localPosition = new Vector3(0, 960, 0);
        scrollRect.content = content;
        scrollRect.normalizedPosition = new Vector2(0, 1);
        for (int i = 0; i < LevelCount; i++)
        {
            Button button = Make<Button>("Level" + (i + 1), content.gameObject);
            // Every level starts locked; Program.Show lists only buttons that a script has made
            // interactable.
            button.interactable = false;
            ((RectTransform)button.transform).rect = new Rect(-100, -100, 200, 200);
            // Button i's centre sits 100 plus 200·i below the content's top: Level1 at -100,
            // Level2 at -300 and Level300 at -59900, so each 200-high button fills its own slot.
            button.transform.localPosition = new Vector3(0, -100 - 200 * i, 0);
            Make<Text>("Label", button.gameObject);
            // Lock takes child index 1 after Label at 0; the stars that follow are 2, 3 and 4, and
            // they start hidden.
            Make("Lock", button.gameObject, true);
            for (int star = 0; star < 3; star++) Make("Star", button.gameObject, false);
        }
        ScrollRectEnsureVisible ensureVisible = scrollRect.gameObject.AddComponent<ScrollRectEnsureVisible>();
        ensureVisible._Snap = true;
        ensureVisible._MaskTransform = view;

        MainMenu menu = Make("MainMenu", null, true, typeof(MainMenu)).GetComponent<MainMenu>();
        menu.scroll = ensureVisible;
        menu.MenuPanel = menuPanel;
        menu.LevelPanel = levelPanel;
        menu.QuitPanel = quitPanel;
        menu.parentmenu = content.gameObject;

        Make("MoveObject", null, true, typeof(MoveObject));
        NewCurver curver = Make("Path", null, true, typeof(NewCurver)).GetComponent<NewCurver>();
        // These are world positions set after parenting, so the position setter turns them into
        // local ones.
        Vector3[] points = { new Vector3(-3, -4, 0), new Vector3(-1, 0, 0), new Vector3(2, -1, 0), new Vector3(3, 4, 0) };
        curver.pathpoints = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            curver.pathpoints[i] = Make("Point" + i, curver.gameObject, true).transform;
            curver.pathpoints[i].position = points[i];
        }
        PlayerMove player = Make("Player", null, true, typeof(PlayerMove)).GetComponent<PlayerMove>();
        player.newcurver = curver;
    }

    /// <summary>
    /// Scene 1: cameras, the levels, the HUD and its panels, the board, birds and background.
    /// </summary>
    public static void Level()
    {
        MainCamera();
        GameObject screenshotCamera = Make("ScreenshotCamera", null, true, typeof(Camera), typeof(screenshotcam));
        // Disabled, and not tagged MainCamera, so Camera.main stays on the main camera.
        screenshotCamera.GetComponent<Camera>().enabled = false;

        LEVELS levels = Make("LEVELS", null, true, typeof(LEVELS)).GetComponent<LEVELS>();
        levels.lev = new List<LEVELS.Level>();
        levels.Levels = new List<LEVELS.Level>();
        for (int i = 0; i < LevelCount; i++)
        {
            LEVELS.Level level = new LEVELS.Level { Fruits = new List<LEVELS.Level.FruitsData>(), SolidPiece = new List<LEVELS.Level.SolidPieces>() };
            // Set reaches these fields whether or not they are public. Level numbers are stored as
            // text, "1" to "300".
            Set(level, "LevelNo", (i + 1).ToString());
            // Columns cycle 4 to 7 with i, and rows advance every four levels: i = 5 gives 5 by 5,
            // and i = 17 gives 5 columns by 4 rows. Every 16 levels therefore cover all 16 sizes.
            Set(level, "GridColumn", 4 + i % 4);
            Set(level, "GridRow", 4 + i / 4 % 4);
            Set(level, "ScoreCheck", true);
            Set(level, "MoveCheck", true);
            // Moves grow by one every ten levels: 20 for levels 1 to 10, and 49 for level 300.
            Set(level, "TotalMove", 20 + i / 10);
            // The target score is 1000 for level 1, rising 100 a level to 30900 for level 300.
            Set(level, "Target_Score", 1000f + 100 * i);
            levels.Levels.Add(level);
        }

        GameObject canvas = Make("Canvas", null, true, typeof(RectTransform));
        UIscript ui = Make("UI", null, true, typeof(UIscript)).GetComponent<UIscript>();
        ui.lvl = levels;
        ui.levelText = Make<Text>("Level", canvas);
        ui.targetScore = Make<Text>("Target", canvas);
        ui.moveText = Make<Text>("Moves", canvas);
        ui.scoreText = Make<Text>("ScoreLabel", canvas);
        ui.scoreText.text = "Score";
        ui.ScoreText = Make<Text>("Score", canvas);
        ui.ScoreText.text = "0";
        ui.hammertext = Make<Text>("Hammers", canvas);
        ui.matchColorText = Make<Text>("ColorMatches", canvas);
        ui.AddMoveText = Make<Text>("AddMoves", canvas);
        ui.fillBar = Make<Image>("FillBar", canvas);
        ui.targetBar = Make<Image>("TargetBar", canvas);
        ui.Star1 = Make("Star1", canvas, false);
        ui.Star2 = Make("Star2", canvas, false);
        ui.Star3 = Make("Star3", canvas, false);
        ui.TotalHammer = 3;
        ui.TotalColor = 3;
        ui.TotalMoves = 3;
        ui.CompletePanel = Make("CompletePanel", canvas, false, typeof(RectTransform));
        ui.starsText = Make<Text>("Stars", ui.CompletePanel);
        // CompletePanel's children in order: the Stars text at 0, these four at 1 to 4, then three
        // hidden Star objects at 5 to 7.
        foreach (string child in new[] { "Next", "Menu", "Frame", "Title" }) Make(child, ui.CompletePanel, true);
        for (int star = 0; star < 3; star++) Make("Star", ui.CompletePanel, false);
        ui.OverPanel = Make("OverPanel", canvas, false, typeof(RectTransform));
        ui.PausePanel = Make("PausePanel", canvas, false, typeof(RectTransform));

        // Built with no parent, so it is not among the Grid's children that Program counts as
        // pieces. Instantiate copies its three components for each cell.
        GameObject piece = new GameObject("Piece", typeof(GamePiece), typeof(MoveablePiece), typeof(FruitPiece));
        Player.Prefab(piece);
        // Grid.Awake reads lvl to size the board, so lvl must be set before this object wakes.
        Grid grid = Make("Grid", null, true, typeof(Grid)).GetComponent<Grid>();
        grid.lvl = levels;
        grid.ui = ui;
        grid.piecePrefab = piece;
        ui.grid = grid;

        Make("MoveObject", null, true, typeof(MoveObject));
        RandomBackground background = Make("Background", null, true, typeof(RandomBackground)).GetComponent<RandomBackground>();
        background.BgImage = Make<Image>("BackgroundImage", canvas);
        background.bgimages = new[] { new Sprite { name = "Background1" }, new Sprite { name = "Background2" } };

        GameObject bird = new GameObject("Bird", typeof(NewBirdController));
        Player.Prefab(bird);
        Make("BirdCreator", null, true, typeof(NewBirdCreator)).GetComponent<NewBirdCreator>().Bird_To_Create = bird;
        // Tagged so that FindGameObjectWithTag can find it while it is active.
        Make("Counter", canvas, true).tag = "CounterPosition";
        Make("Reward", null, true, typeof(RewardComponent));
        Make("DataManager", null, true, typeof(DataManager));
    }
}
