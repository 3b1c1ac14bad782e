// The host's part (player), standing in for the scene file that Unity's player loads: builds in
// code the smallest scene the scripts and the markup need. TemplateRoot's object comes first (so
// its Start builds the template tree before Initializator.Start), with the UI nodes the markup
// binds below it; then the cameras, one object per controller and per timer queue, the Gameplay
// root with the pool managers, and the pools' prefab objects with their inspector values. Tests
// may build the scene with it too.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the build settings as public fields; set them before calling Build, which hands
/// BuildObjects to Engine.LoadScene. The four object properties and Nodes are filled by those build
/// steps. Nodes matches names without regard to case, so "menu.hud.bar" finds "Menu.Hud.Bar".
/// </summary>
public class SceneBuilder
{
    /// <summary>PuckController.GameMode: the mode the Play button and restarts play.</summary>
    public GameMode Mode = GameMode.NormalMode;
    /// <summary>
    /// Screen size. The game is laid out for landscape (menu scales for 4:3 to 16:9, walls kept
    /// within |x| 9 and |y| 6, small pucks below aspect 1.35), so 1280x720 by default.
    /// </summary>
    public int Width = 1280;
    /// <summary>
    /// Used with Width twice: in the SetResolution call, and for the crown corner in
    /// BuildControllers. There the half width is CameraSize * Width / Height, so 7.5 * 1280 / 720 =
    /// 13.33 world units at the defaults.
    /// </summary>
    public int Height = 720;
    /// <summary>Application.persistentDataPath (PlayerPrefs, cloud store); null leaves it as it is.</summary>
    public string DataPath;
    /// <summary>False leaves the bonus and obstacle entries out of the spawn table.</summary>
    public bool BonusesAndObstacles = true;

    /// <summary>
    /// The orthographic size of all three cameras built here, so half the visible height is 7.5
    /// world units. BuildControllers also uses it to place the bottom corner the crowns fly to.
    /// </summary>
    public const float CameraSize = 7.5f;

    /// <summary>
    /// The "Canvas" object that BuildUi creates; it is the parent of every line of UiTree at depth
    /// 1.
    /// </summary>
    public GameObject UiRoot { get; private set; }
    /// <summary>
    /// The gameplay camera object, tagged "MainCamera" by BuildCameras.
    /// </summary>
    public GameObject MainCamera { get; private set; }
    /// <summary>
    /// The root under which BuildGameplay puts one child per pool manager; the Timer object also
    /// gets a reference to it.
    /// </summary>
    public GameObject Gameplay { get; private set; }
    /// <summary>
    /// The inactive holder under which every pool prefab is built.
    /// </summary>
    public GameObject Prefabs { get; private set; }

    /// <summary>The UI nodes by name, as built from UiTree.</summary>
    public readonly Dictionary<string, GameObject> Nodes = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

    // The UI nodes the markup binds, one per line, indented two spaces per level below
    // TemplateRoot's object: name, "-" when the node starts inactive, then the components it
    // carries (UnityEngine.UI, UnityEngine or the game's scripts, by class name).
    // Nodes added here beyond the markup's: Menu.Hud.Bar and Menu.Scores.Loose.Circles (BarController),
    // Panel.Undo.Buttons/.Triangle/.NoInternet (UndoInternetConnectionController, UndoButtonsController),
    // Dialog.Tutorial's ScrollRect and pages (TutorialController).
    public const string UiTree = @"
Background.Menu
Menu.Main -
  Menu.Main.Logo Image
  Menu.Main.Best Text
  Menu.Main.Crowns Text
  Menu.Main.Play Button
  Menu.Main.Modes Button
  Panel.Modes -
    Panel.Modes.Normal Button
    Panel.Modes.Timer Button
    Panel.Modes.Blitz Button
    Panel.Modes.LimitMove Button
    Panel.Modes.TimeGeneration Button
  Menu.Main.Shop Button
  Menu.Main.Options Button
  Menu.Main.Top Button
  Menu.Main.MoreGames Button
  Menu.Main.Leaderboard Button
  Menu.Main.Sound Button
    Menu.Main.Sound.On Image
    Menu.Main.Sound.Off Image
  Menu.Main.Services Button
  Menu.Main.Quit Button
Menu.Options -
  Menu.Options.Music Slider
  Menu.Options.Sound Toggle
  Menu.Options.Ok Button
  Menu.Options.Cancel Button
Menu.Hud -
  Menu.Hud.Score Text
  Menu.Hud.Best Text
  Menu.Hud.Crowns Text
  Menu.Hud.Mode Text
  Menu.Hud.Pucks Text
  Menu.Hud.Pause Button
  Menu.Hud.Perk.Bounce Button
    Menu.Hud.Perk.Bounce.Count Text
  Menu.Hud.Perk.Destroyer Button
    Menu.Hud.Perk.Destroyer.Count Text
  Menu.Hud.Perk.Multiply Button
    Menu.Hud.Perk.Multiply.Count Text
  Menu.Hud.Shake Button
  Menu.Hud.Shuffle Button
  Menu.Hud.Bar Slider
  Panel.Badge
    Panel.Badge.Text Text
Menu.Pause -
  Menu.Pause.Resume Button
  Menu.Pause.Restart Button
  Menu.Pause.Home Button
Menu.Scores.Loose -
  Menu.Scores.Loose.Score Text
  Menu.Scores.Loose.Best Text
  Menu.Scores.Loose.Phrase Text
  Menu.Scores.Loose.Restart Button
  Menu.Scores.Loose.Home Button
  Menu.Scores.Loose.Leaderboard Button
  Menu.Scores.Loose.Circles
    Circle.1 Image -
    Circle.2 Image -
    Circle.3 Image -
    Circle.4 Image -
    Circle.5 Image -
    Circle.6 Image -
    Circle.7 Image -
    Circle.8 Image -
    Circle.9 Image -
    Circle.10 Image -
    Circle.11 Image -
    Circle.12 Image -
  Panel.Undo -
    Panel.Undo.Buttons
      Panel.Undo.Triangle Image
      Panel.Undo.Ads Button
      Panel.Undo.Share Button
      Panel.Undo.Buy Button
    Panel.Undo.Close Button
    Panel.Undo.NoInternet Text -
Menu.Shop -
  Menu.Shop.Crowns Text
  Menu.Shop.Back Button
  Shop.Tab.Items.button Button
  Shop.Tab.Perks.button Button
  Shop.Tab.Items
    Shop.Item.NoAds
      Shop.Item.NoAds.desc Text
      Shop.Item.NoAds.buy Button
      Shop.Item.NoAds.more Button
      Shop.Item.NoAds.Select Button
  Shop.Tab.Perks
    Shop.Item.Bounce
      Shop.Item.Bounce.desc Text
      Shop.Item.Bounce.buy Button
      Shop.Item.Bounce.more Button
      Shop.Item.Bounce.Price Text
  Shop.Buy -
    Shop.Buy.ok Button
    Shop.Buy.cancel Button
    Shop.Buy.info Text
  Shop.More -
    Shop.More.close Button
    Shop.More.info Text
    Shop.More.image Image
Menu.Top -
  Menu.Top.Item
    place Text
    name Text
    score Text
  Menu.Top.Back Button
Menu.MoreGames -
  Menu.MoreGames.image RawImage Button
  Menu.MoreGames.text Text
  Menu.MoreGames.next Button
  Menu.MoreGames.previous Button
  Menu.MoreGames.Back Button
Menu.Services -
  Services.A Text
  Services.R Text
  Services.F Text
  Services.Text Text
  Services.Counter Text
  Services.Bonus Text
  Services.Ticks Text
  Services.AdsShown Text
  Services.Math Button
  Services.Set Button
  Services.Count Button
  Services.Notify Button
  Services.Timer.Run Button
  Services.Timer.SetTime Button
  Services.Timer.Deactivate Button
  Services.Object.Hide Button
  Services.Object.Show Button
  Services.Info Button
  Panel.Info -
  Services.Animate Button
  Services.Item Button
  Services.Load Button
  Services.Ad Button
  Services.Ad.Rewarded Button
  Services.Ad.Block Button
  Services.Ad.Banner Button
  Services.Analytics Button
  Services.Market Button
  Services.Leaderboard Button
  Services.Achievements Button
  Services.Push Button
  Services.Share Button
  Services.Social Button
  Services.Music Button
  Services.Music.Stop Button
  Services.Sound Button
  Services.Browser Button
  Services.Back Button
  Services.Flag Text
Dialog.Tutorial - ScrollRect
  Dialog.Tutorial.Pages
    Dialog.Tutorial.Page1 Animation
    Dialog.Tutorial.Page2 Animation
    Dialog.Tutorial.Page3 Animation
  Dialog.Tutorial.Left Button
  Dialog.Tutorial.Right Button
  Dialog.Tutorial.Close Button
Dialog.Load -
  Dialog.Load.Description Text
  Dialog.Load.Image Image
Dialog.Load.Purchase -
  Dialog.Load.Purchase.Description Text
  Dialog.Load.Purchase.Image Image
Dialog.Load.Cloud -
  Dialog.Load.Cloud.Yes Button
  Dialog.Load.Cloud.No Button
Dialog.Feedback -
  Dialog.Feedback.Yes Button
  Dialog.Feedback.No Button
Dialog.Rate -
  Dialog.Rate.Yes Button
  Dialog.Rate.No Button
Dialog.Reward -
  Dialog.Reward.Ok Button
";

    /// <summary>
    /// The steps run in a fixed order. The data folder is made and set before the resolution and
    /// the scene, so the scripts created by BuildObjects see the chosen persistentDataPath.
    /// </summary>
    public void Build()
    {
        if (DataPath != null)
        {
            // Made first, because the path is handed to Application.persistentDataPath as it is.
            // Directory.CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(DataPath);
            Application.persistentDataPath = DataPath;
        }
        Screen.SetResolution(Width, Height, false);
        // BuildObjects is passed as a delegate, so when the objects are created is decided by
        // Engine.LoadScene, not by this method.
        Engine.LoadScene(BuildObjects);
    }

    /// <summary>
    /// The order serves the lookups. BuildControllers reads the Bar slider and circle nodes, so
    /// BuildUi must run first. BuildGameplay needs the physics materials that BuildControllers
    /// returns. BuildNetwork looks up the InternetConnection object that BuildControllers creates.
    /// BuildServiceNodes and BuildNetwork both add children under Menu.Services. WireButtons relies
    /// on every node in UiTree being in Nodes.
    /// </summary>
    private void BuildObjects()
    {
        BuildUi();
        BuildCameras();
        var materials = BuildControllers();
        BuildGameplay(materials);
        BuildNetwork();
        BuildServiceNodes();
        BuildUiScripts();
        WireButtons();
    }

    // ---------------------------------------------------------------- UI

    private void BuildUi()
    {
        // Every UI node hangs below this object, and the TemplateRoot component put on it receives
        // the Configuration text asset.
        UiRoot = new GameObject("Canvas");
        UiRoot.AddComponent<RectTransform>();
        var root = UiRoot.AddComponent<TemplateRoot>();
        // Resources.Load returns null when no asset called "Configuration" exists, so no error is
        // raised here in that case.
        root.Configuration = Resources.Load<TextAsset>("Configuration");

        // This works as a stack of the latest node at each depth: index 0 is the canvas, and index
        // k is the last node read at depth k.
        var parents = new List<GameObject> { UiRoot };
        foreach (var raw in UiTree.Split('\n'))
        {
            // Stripping '\r' keeps CRLF line endings in the verbatim string from ending up in node
            // names.
            var line = raw.TrimEnd('\r', ' ');
            // This skips the blank line that comes right after the opening quote of UiTree, along
            // with any line starting with "#".
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                continue;
            // Two spaces per level, plus one because the canvas sits at index 0. "
            // Panel.Modes.Normal Button" has four spaces, so depth 3 and the parent is parents[2],
            // which is Panel.Modes. A line may be at most one level deeper than the line before
            // it; otherwise parents[depth - 1] is out of range.
            int depth = (line.Length - line.TrimStart().Length) / 2 + 1;
            // words[0] is the node name. Each later word is either "-" or a component class name.
            var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var go = Child(parents[depth - 1], words[0]);
            go.AddComponent<RectTransform>();
            bool active = true;
            for (int i = 1; i < words.Length; i++)
            {
                // "-" may stand anywhere after the name: "Circle.1 Image -" and "Dialog.Tutorial -
                // ScrollRect" both start inactive.
                if (words[i] == "-")
                    active = false;
                else
                    go.AddComponent(ComponentType(words[i]));
            }
            // SetActive(false) is called only after every component on the line has been added.
            if (!active)
                go.SetActive(false);
            // If two lines share a name (case ignored), the later one replaces the earlier one in
            // Nodes. Both GameObjects still exist in the hierarchy.
            Nodes[words[0]] = go;
            // This cuts the stack back to the current depth before pushing the new node. Reading
            // "Menu.Main.Services" (depth 2) right after "Menu.Main.Sound.Off" (depth 3) leaves
            // [Canvas, Menu.Main], then adds Menu.Main.Services.
            if (parents.Count > depth)
                parents.RemoveRange(depth, parents.Count - depth);
            parents.Add(go);
        }
    }

    /// <summary>
    /// Tries the UnityEngine.UI namespace, then UnityEngine, both in Button's assembly, and then
    /// the game's assembly by the bare name with no namespace. A name none of these resolve throws
    /// ArgumentException from inside BuildUi.
    /// </summary>
    private static Type ComponentType(string name)
    {
        var type = typeof(Button).Assembly.GetType("UnityEngine.UI." + name)
                ?? typeof(Button).Assembly.GetType("UnityEngine." + name)
                ?? typeof(TemplateRoot).Assembly.GetType(name);
        if (type == null)
            throw new ArgumentException("Unknown component in the UI tree: " + name);
        return type;
    }

    /// <summary>
    /// Returns null instead of throwing for unknown names. The page and circle loops rely on this
    /// to stop, and BuildNetwork relies on it for its fallback to UiRoot.
    /// </summary>
    private GameObject Node(string name)
    {
        GameObject go;
        return Nodes.TryGetValue(name, out go) ? go : null;
    }

    // The game's own scripts on UI nodes (inspector values of the original scene's UI).
    private void BuildUiScripts()
    {
        // The ScrollRect was added by UiTree on Dialog.Tutorial; here its content is pointed at
        // the Pages node's RectTransform.
        var tutorial = Node("Dialog.Tutorial");
        tutorial.GetComponent<ScrollRect>().content = (RectTransform)Node("Dialog.Tutorial.Pages").transform;
        var tutorialController = tutorial.AddComponent<TutorialController>();
        tutorialController.ButtonLeft = Node("Dialog.Tutorial.Left");
        tutorialController.ButtonRight = Node("Dialog.Tutorial.Right");
        var pages = new List<Animation>();
        // Counts Page1, Page2 and so on until the first missing number. With the tree as written
        // that is three pages, so Tutorials has 3 entries and MaxCountOfWindows is 3.
        for (int i = 1; Node("Dialog.Tutorial.Page" + i) != null; i++)
        {
            var page = Node("Dialog.Tutorial.Page" + i).GetComponent<Animation>();
            // Each page plays the clip "Anim/TutorialN" for its own number N. The clip is added
            // under its own name, and the "Anim/None" clip is added under "None".
            page.clip = Resources.Load<AnimationClip>("Anim/Tutorial" + i);
            page.AddClip(page.clip, page.clip.name);
            page.AddClip(Resources.Load<AnimationClip>("Anim/None"), "None");
            pages.Add(page);
        }
        tutorialController.Tutorials = pages.ToArray();
        tutorialController.MaxCountOfWindows = pages.Count;
        // A straight line from (0, 0) to (1, 1); AnimationElastic on the next line gets a curve
        // with no keys.
        tutorialController.AnimationMove = Curve(0f, 0f, 1f, 1f);
        tutorialController.AnimationElastic = new AnimationCurve();
        // The tutorial's own camera, switched on as the dialog shows and off by
        // its Close button (TutorialCloseController).
        var tutorialCamera = new GameObject("Tutorial Camera");
        // Depth 1 puts this camera after the main camera (0), the UI camera (-1) and the
        // background camera (-3), since cameras with a lower depth draw first.
        tutorialCamera.AddComponent<Camera>().depth = 1f;
        tutorialCamera.SetActive(false);
        Node("Dialog.Tutorial.Close").AddComponent<TutorialCloseController>().TutorialCamera = tutorialCamera.GetComponent<Camera>();

        // The same controller sits on two dialogs. Only the purchase copy sets IsForPurchase, and
        // each copy points at its own Description and Image children.
        var load = Node("Dialog.Load").AddComponent<LoadWindowController>();
        load.Description = Node("Dialog.Load.Description");
        load.Image = Node("Dialog.Load.Image");
        var purchase = Node("Dialog.Load.Purchase").AddComponent<LoadWindowController>();
        purchase.IsForPurchase = true;
        purchase.Description = Node("Dialog.Load.Purchase.Description");
        purchase.Image = Node("Dialog.Load.Purchase.Image");

        var undo = Node("Panel.Undo");
        var undoButtons = undo.AddComponent<UndoButtonsController>();
        // Kept in the order Ads, Share, Buy.
        undoButtons.Buttons = new[]
        {
            Node("Panel.Undo.Ads").GetComponent<Button>(), Node("Panel.Undo.Share").GetComponent<Button>(), Node("Panel.Undo.Buy").GetComponent<Button>(),
        };
        undoButtons.triangle = Node("Panel.Undo.Triangle").GetComponent<Image>();
        var undoInternet = undo.AddComponent<UndoInternetConnectionController>();
        // Points at the container holding the triangle and the three undo buttons, not at the
        // panel itself.
        undoInternet.Buttons = Node("Panel.Undo.Buttons");
        undoInternet.DescriptionInternet = Node("Panel.Undo.NoInternet");
        // The NoInternet node starts inactive from UiTree; its text is filled here.
        Node("Panel.Undo.NoInternet").GetComponent<Text>().text = "No internet connection";
        Node("Panel.Undo.Ads").AddComponent<AdvertisementButtonController>();
        Node("Panel.Undo.Share").AddComponent<ShareButtonController>();
    }

    // The buttons' onClick listeners that the scene sets on its nodes; the markup's own onpress
    // listeners come after them.
    private void WireButtons()
    {
        // UnityEvent calls listeners in the order they were added. The two Restart nodes and
        // Dialog.Tutorial.Close each get two listeners that run top to bottom; on Restart,
        // RestartGame runs before SetPauseOff.
        Wire("Menu.Main.Play", () => GUIController.Instance.ButtonPlay());
        Wire("Panel.Modes.Normal", () => GUIController.Instance.PlayMode(GameMode.NormalMode));
        Wire("Panel.Modes.Timer", () => GUIController.Instance.PlayMode(GameMode.TimerMode));
        Wire("Panel.Modes.Blitz", () => GUIController.Instance.PlayMode(GameMode.BlitzMode));
        Wire("Panel.Modes.LimitMove", () => GUIController.Instance.PlayMode(GameMode.LimitMoveMode));
        Wire("Panel.Modes.TimeGeneration", () => GUIController.Instance.PlayMode(GameMode.TimeGenerationMode));
        Wire("Menu.Main.Leaderboard", () => GUIController.Instance.LeaderboardShow());
        Wire("Menu.Hud.Pause", () => GUIController.Instance.SetPauseOn());
        Wire("Menu.Hud.Perk.Bounce", () => GUIController.Instance.PerkBounce());
        Wire("Menu.Hud.Perk.Destroyer", () => GUIController.Instance.PerkDestroyer());
        Wire("Menu.Hud.Perk.Multiply", () => GUIController.Instance.PerkMultiply());
        Wire("Menu.Hud.Shake", () => ShakeController.Instance.Shake());
        Wire("Menu.Hud.Shuffle", () => SaveController.Instance.ShufflePux());
        Wire("Menu.Pause.Resume", () => GUIController.Instance.SetPauseOff());
        Wire("Menu.Pause.Restart", () => GUIController.Instance.RestartGame());
        Wire("Menu.Pause.Restart", () => GUIController.Instance.SetPauseOff());
        Wire("Menu.Pause.Home", () => GUIController.Instance.ButtonPauseHome());
        Wire("Menu.Scores.Loose.Restart", () => GUIController.Instance.RestartGame());
        Wire("Menu.Scores.Loose.Restart", () => GUIController.Instance.SetPauseOff());
        Wire("Menu.Scores.Loose.Home", () => GUIController.Instance.ResetGame());
        Wire("Menu.Scores.Loose.Leaderboard", () => GUIController.Instance.LeaderboardShow());
        Wire("Panel.Undo.Ads", () => GUIController.Instance.ButtonAdsUndo());
        Wire("Panel.Undo.Share", () => GUIController.Instance.ButtonShareUndo());
        Wire("Panel.Undo.Buy", () => GUIController.Instance.ButtonBuyUndo());
        // The TutorialCloseController is looked up when the click happens, not when the listener
        // is added.
        Wire("Dialog.Tutorial.Close", () => Node("Dialog.Tutorial.Close").GetComponent<TutorialCloseController>().ActionOnPress());
        Wire("Dialog.Tutorial.Close", () => GUIController.Instance.HideTutorial());
        Wire("Dialog.Load.Cloud.Yes", () =>
        {
            SaveInApp42Template.SetZeroUserDataToCurrentUser();
            GUIController.Instance.ClosingLoadCloud();
        });
        Wire("Dialog.Load.Cloud.No", () => GUIController.Instance.ClosingLoadCloud());
        Wire("Dialog.Feedback.Yes", () => GUIController.Instance.SetSuccessFeedback());
        Wire("Dialog.Reward.Ok", () => GUIController.Instance.SecondChance());
    }

    /// <summary>
    /// A name missing from Nodes, or a node with no Button, makes this throw NullReferenceException
    /// while the scene is being built.
    /// </summary>
    private void Wire(string node, UnityEngine.Events.UnityAction action)
    {
        Node(node).GetComponent<Button>().onClick.AddListener(action);
    }

    // ---------------------------------------------------------------- cameras

    private void BuildCameras()
    {
        // The gameplay camera: Camera.main, orthographic; MainCameraController.Init moves it to z -50.
        MainCamera = new GameObject("Main Camera");
        // The tag is what makes this camera Camera.main.
        MainCamera.tag = "MainCamera";
        MainCamera.transform.position = new Vector3(0f, 0f, -10f);
        var camera = MainCamera.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = CameraSize;
        camera.depth = 0f;
        var cameraController = MainCamera.AddComponent<MainCameraController>();
        // Keys at times 0, 0.25, 0.5, 0.75 and 1 with values 0, 0.3, -0.3, 0.15 and 0: a swing
        // that shrinks and comes back to zero.
        cameraController.animCamera = Curve(0f, 0f, 0.25f, 0.3f, 0.5f, -0.3f, 0.75f, 0.15f, 1f, 0f);

        // The background camera picks the wide or the short background by aspect.
        var background = new GameObject("Background Camera");
        background.transform.position = new Vector3(0f, 0f, -10f);
        var backgroundCamera = background.AddComponent<Camera>();
        backgroundCamera.orthographic = true;
        backgroundCamera.orthographicSize = CameraSize;
        // Depth -3 makes this camera draw before the UI camera (-1) and the gameplay camera (0).
        backgroundCamera.depth = -3f;
        var backgroundController = background.AddComponent<BackgroundCameraController>();
        // WideBack and ShortBack are children of this camera, each with a SpriteRenderer and no
        // sprite set here.
        backgroundController.WideBack = Child(background, "WideBack");
        backgroundController.WideBack.AddComponent<SpriteRenderer>();
        backgroundController.ShortBack = Child(background, "ShortBack");
        backgroundController.ShortBack.AddComponent<SpriteRenderer>();

        // The UI camera draws the canvas.
        var ui = new GameObject("UI Camera");
        ui.transform.position = new Vector3(0f, 0f, -10f);
        var uiCamera = ui.AddComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = CameraSize;
        uiCamera.depth = -1f;
    }

    // ---------------------------------------------------------------- controllers

    private PhysicsMaterial2D[] BuildControllers()
    {
        // Each Controller call makes one root-level object named after the component type. These
        // two objects come before every other controller's.
        Controller<Initializator>();
        Controller<GUIWrapper>();

        var gui = Controller<GUIController>();
        // Four phrases, at 25, 50, 75 and 100 percent of score.
        gui.AllPhrases = new[]
        {
            new PhrasesForLoose { PercentOfScore = 25, Phrase = "KEEP TRYING" },
            new PhrasesForLoose { PercentOfScore = 50, Phrase = "NOT BAD" },
            new PhrasesForLoose { PercentOfScore = 75, Phrase = "GOOD" },
            new PhrasesForLoose { PercentOfScore = 100, Phrase = "SO CLOSE" },
        };

        var level = Controller<LevelGenerator>();
        // Every entry has CountMin and CountMax 1, and CountPool is the number given: 16 pucks, 4
        // edges, 1 background, 4 collision effects, 4 combos and 2 crowns.
        level.LevelsGenerationData = new LevelGenerationData
        {
            Objects = new[]
            {
                PoolSize("Puck", 16), PoolSize("Edge", 4), PoolSize("Background", 1),
                PoolSize("CollisionEdge", 4), PoolSize("Combo", 4), PoolSize("Crown", 2),
            },
        };

        var puck = Controller<PuckController>();
        puck.GameMode = Mode;
        puck.MinForse = 1f;
        puck.MaxForse = 7f;
        puck.MaxCountOfPucks = 12;
        var steps = new List<StepSprite>();
        // Doubles from 2 up to 4096, giving 12 steps, each loading "Sprites/Puck" plus its score.
        // hue runs from 0 to 11/12. Score 2 gets colour (0.5, 1, 0.3); score 4096 gets (0.958,
        // 0.45, 0.667).
        for (int score = 2; score <= 4096; score *= 2)
        {
            float hue = steps.Count / 12f;
            steps.Add(new StepSprite
            {
                sprite = Resources.Load<Sprite>("Sprites/Puck" + score),
                score = score,
                color = new Color(0.5f + 0.5f * hue, 1f - 0.6f * hue, 0.3f + 0.4f * hue, 1f),
            });
        }
        puck.MSprite = steps.ToArray();

        // Bounce (0.8) becomes the puck prefab's solid collider material and the perk controller's
        // BounceMaterial. SuperBounce (1) is the perk's other material.
        var bounce = new PhysicsMaterial2D { name = "Bounce", bounciness = 0.8f };
        var superBounce = new PhysicsMaterial2D { name = "SuperBounce", bounciness = 1f };
        var perks = Controller<PucksPerkController>();
        perks.CountOfBouncePerk = 3;
        perks.CountOfDestroyerPerk = 3;
        perks.CountOfMultiplyPerk = 3;
        perks.BounceMaterial = bounce;
        perks.SuperBounceMaterial = superBounce;

        var generator = Controller<GamePlayObjectsGenerator>();
        // Two entries: up to 3 pucks on the board with 3 generated, and up to 100 with 2
        // generated.
        generator.GenerationData = new[]
        {
            new GenerationData { MaxCountOfPucksOnBoard = 3, CountOfPuckToGenerate = 3 },
            new GenerationData { MaxCountOfPucksOnBoard = 100, CountOfPuckToGenerate = 2 },
        };
        generator.PucksData = new List<PuckData>();
        // With the flag off, the table holds only the "Puck" entry. The bonus and obstacle pools
        // are still built in BuildGameplay.
        if (BonusesAndObstacles)
        {
            // The first three entries are the x-bonuses (GamePlayObjectsGenerator.ResetProbabilityOfXBonus);
            // only hashes with a "P" count toward a wave, so none of these may contain one.
            generator.PucksData.Add(new PuckData { Hash = "X2", Probability = 2f });
            generator.PucksData.Add(new PuckData { Hash = "X3", Probability = 1f });
            generator.PucksData.Add(new PuckData { Hash = "X4", Probability = 0.5f });
            generator.PucksData.Add(new PuckData { Hash = "BlackHole", Probability = 1.5f });
            generator.PucksData.Add(new PuckData { Hash = "Wall", Probability = 1.5f });
            generator.PucksData.Add(new PuckData { Hash = "WallObstacle", Probability = 1f });
            generator.PucksData.Add(new PuckData { Hash = "Rock", Probability = 1.5f });
            generator.PucksData.Add(new PuckData { Hash = "Zero", Probability = 1.5f });
        }
        // The last entry is also the fallback spawn when no two pucks share a score.
        generator.PucksData.Add(new PuckData { Hash = "Puck", Probability = 100f });

        Controller<FieldGenerator>();
        var edges = Controller<EdgeGenerator>();
        // Only the "Edge" hash has a pool built in BuildGameplay.
        edges.HashEdge = "Edge";
        edges.HashCorner = "Corner";
        edges.ThicknessInPercentX = 5f;
        edges.ThicknessInPercentY = 8f;
        // Left as an empty array, not null.
        edges.XPlus = new CameraThickness[0];

        var edgeSprites = Controller<EdgeSpriteController>();
        edgeSprites.gameObject.AddComponent<SpriteRenderer>();
        edgeSprites.Shadow = Child(edgeSprites.gameObject, "Shadow").AddComponent<SpriteRenderer>();
        // Two aspect entries, 1.4 and 100. Only the second has a border 1.2 wide.
        edgeSprites.CameraAspects = new[]
        {
            new MainCameraAspect { CameraAspect = 1.4f, Border = new Rect(0f, 0f, 1f, 1f) },
            new MainCameraAspect { CameraAspect = 100f, Border = new Rect(0f, 0f, 1.2f, 1f) },
        };

        Controller<BackgroundGenerator>().BackgroundHash = "Background";
        Controller<EnvironmentGenerator>();
        Controller<PoolsInit>();
        Controller<InputController>();

        var audio = Controller<AudioController>();
        var sounds = new List<AudioGeneric>();
        // Eight sound hashes, each loading "Audio/" plus its name at volume 1. Only OnPress is set
        // to single mode.
        foreach (var name in new[] { "Money", "Appearence", "FinalMerge", "OnPress", "Clash", "Release", "EdgeColl", "Kombo" })
        {
            sounds.Add(new AudioGeneric
            {
                Hash = name,
                Clip = Resources.Load<AudioClip>("Audio/" + name),
                Volume = 1f,
                IsSingleMode = name == "OnPress",
            });
        }
        audio.Audios = sounds.ToArray();

        Controller<MusicController>();

        var analytics = Controller<AnaliticsController>();
        // The score events fire at 100, 1000 and 10000. In the three arrays below, each count is
        // one below the number in its event name: 1 goes with GameSession2, and 9 goes with
        // GamePlaySession10 and AdsShown10.
        analytics.ScoreEvent = new[]
        {
            new PlayerScoreData { Score = 100, EventName = "Score100" },
            new PlayerScoreData { Score = 1000, EventName = "Score1000" },
            new PlayerScoreData { Score = 10000, EventName = "Score10000" },
        };
        analytics.GameSessionEvent = new[]
        {
            new GameSessionData { CountOfSession = 1, EventName = "GameSession2" },
            new GameSessionData { CountOfSession = 4, EventName = "GameSession5" },
        };
        analytics.GamePlaySessionEvent = new[]
        {
            new GamePlaySessionData { CountOfSession = 0, EventName = "GamePlaySession1" },
            new GamePlaySessionData { CountOfSession = 9, EventName = "GamePlaySession10" },
        };
        analytics.AdsDataEvent = new[]
        {
            new AdsData { AdsShown = 0, EventName = "AdsShown1" },
            new AdsData { AdsShown = 9, EventName = "AdsShown10" },
        };

        Controller<SaveController>();
        Controller<ScoreController>();
        Controller<CrownCoinsController>();
        Controller<SecondChanceController>();
        Controller<AchievementsController>();

        var bar = Controller<BarController>();
        // The slider and circles come from UiTree, so this step needs BuildUi to have run. The
        // loop collects Circle.1 up to Circle.12 and stops at the first missing number.
        bar.Bar = Node("Menu.Hud.Bar").GetComponent<Slider>();
        var circles = new List<GameObject>();
        for (int i = 1; Node("Circle." + i) != null; i++)
            circles.Add(Node("Circle." + i));
        bar.Circles = circles.ToArray();

        Controller<ShakeController>();
        Controller<PositionToFly>();
        Controller<ShareController>();

        // Crowns fly from the board to the centre, then to the bottom corner.
        var backgroundGame = Controller<BackgroundGame>();
        // At 1280x720 this is 13.33, so Bot sits at (-12.33, -6.5), one unit in from the bottom
        // left of the view.
        float halfWidth = CameraSize * Width / Height;
        backgroundGame.center = Child(backgroundGame.gameObject, "Center").transform;
        backgroundGame.bot = Child(backgroundGame.gameObject, "Bot").transform;
        backgroundGame.bot.position = new Vector3(-halfWidth + 1f, -CameraSize + 1f, 0f);

        Controller<SaveInApp42Template>();
        // Created here so that BuildNetwork, which runs later, finds it and sets its probe
        // addresses.
        new GameObject("Check Internet Connection").AddComponent<InternetConnection>();

        // The timer queues: each one its own object.
        Controller<PucksPauseController>();
        Controller<GeneratorPauseController>();
        Controller<OtherPauseController>();
        Controller<EdgePauseController>();
        Controller<SavePauseController>();
        Controller<WithoutIgnoringPauseController>();

        // Index 0 must stay the bounce material, because BuildGameplay hands materials[0] to the
        // puck prefab.
        return new[] { bounce, superBounce };
    }

    /// <summary>
    /// The object is not parented to anything, so every controller sits at the scene's root.
    /// </summary>
    private static T Controller<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    /// <summary>
    /// Fixes CountMin and CountMax at 1 and sets only the hash and the pool size.
    /// </summary>
    private static LevelObjectsData PoolSize(string hash, int count)
    {
        return new LevelObjectsData { Hash = hash, CountMin = 1, CountMax = 1, CountPool = count };
    }

    // ---------------------------------------------------------------- gameplay and prefabs

    private void BuildGameplay(PhysicsMaterial2D[] materials)
    {
        Gameplay = new GameObject("Gameplay");
        // Timer gets its own root object and holds a reference to the Gameplay root.
        Timer timer = new GameObject("Timer").AddComponent<Timer>();
        timer.Gameplay = Gameplay;

        // Prefabs stay under an inactive holder: never awake themselves, their clones do.
        Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);

        // Each manager is a child of Gameplay named after its type, and holds the pools passed in.
        Manager<PoolManagerEdge>(Pool("Edge", EdgePrefab()));
        Manager<PoolManagerBackground>(Pool("Background", Prefab<BackgroundGeneric>("Background", true)));

        // The puck manager gets nine pools: Puck, plus the eight hashes of the bonus and obstacle
        // entries in the spawn table, with matching names.
        var pucks = new List<Pool> { Pool("Puck", PuckPrefab(materials[0])) };
        pucks.Add(Pool("X2", BonusPrefab("X2", 2)));
        pucks.Add(Pool("X3", BonusPrefab("X3", 3)));
        pucks.Add(Pool("X4", BonusPrefab("X4", 4)));
        // The arguments are round, trigger and the destroy method. BlackHole is a round trigger,
        // Wall and WallObstacle are trigger bars, Rock is a solid bar, and Zero is a solid circle.
        pucks.Add(Pool("BlackHole", ObstaclePrefab<BlackHoleGeneric>("BlackHole", true, true, "Diactivate")));
        pucks.Add(Pool("Wall", ObstaclePrefab<WallGeneric>("Wall", false, true, "SetDestroyingState")));
        pucks.Add(Pool("WallObstacle", ObstaclePrefab<WallObstacleGeneric>("WallObstacle", false, true, "SetDestroyingState")));
        pucks.Add(Pool("Rock", ObstaclePrefab<RockGeneric>("Rock", false, false, "SetDestroyingState")));
        pucks.Add(Pool("Zero", ObstaclePrefab<ZeroPuxGeneric>("Zero", true, false, "Diactivate")));
        Manager<PoolManagerPuck>(pucks.ToArray());

        // The collision effect has no SpriteRenderer; it carries a ParticleSystem.
        var part = Prefab<Part>("CollisionEdge", false);
        part.AddComponent<ParticleSystem>();
        Manager<PoolManagerPart>(Pool("CollisionEdge", part));
        Manager<PoolManagerCombo>(Pool("Combo", ComboPrefab()));
        Manager<PoolManagerCrown>(Pool("Crown", CrownPrefab()));
    }

    private void Manager<T>(params Pool[] pools) where T : PoolManager
    {
        var manager = Child(Gameplay, typeof(T).Name).AddComponent<T>();
        manager.Pools = pools;
    }

    /// <summary>
    /// One prefab per pool, with an empty list for the objects made from it.
    /// </summary>
    private static Pool Pool(string hash, GameObject prefab)
    {
        return new Pool { Hash = hash, Prefabs = new[] { prefab }, Objects = new List<MimelixMonoBehaviour>() };
    }

    /// <summary>
    /// The prefab becomes a child of the inactive Prefabs holder, and a SpriteRenderer is added
    /// only when sprite is true.
    /// </summary>
    private GameObject Prefab<T>(string name, bool sprite) where T : Component
    {
        var go = Child(Prefabs, name);
        go.AddComponent<T>();
        if (sprite)
            go.AddComponent<SpriteRenderer>();
        return go;
    }

    private GameObject EdgePrefab()
    {
        // Tagged "Edge", with a 1x1 box collider.
        var edge = Prefab<EdgeGeneric>("Edge", true);
        edge.tag = "Edge";
        edge.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        return edge;
    }

    // A puck: PuckGeneric first, a solid circle then a trigger circle (merging), the Animator with
    // the animation events of its clips. World radius 1.15 at scale 0.35; PuckGeneric makes it
    // 0.3 on narrow screens (aspect below 1.35).
    private GameObject PuckPrefab(PhysicsMaterial2D bounce)
    {
        var go = Child(Prefabs, "Puck");
        // The colliders' radius of 3.3 at this scale gives 3.3 × 0.35 = 1.155 world units.
        go.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        var puck = go.AddComponent<PuckGeneric>();
        var body = go.AddComponent<Rigidbody2D>();
        body.drag = 0.87f;
        body.gravityScale = 0f;
        // Both circles have the same radius. Only the solid one carries the bounce material; the
        // trigger one has none.
        var solid = go.AddComponent<CircleCollider2D>();
        solid.radius = 3.3f;
        solid.sharedMaterial = bounce;
        var trigger = go.AddComponent<CircleCollider2D>();
        trigger.radius = 3.3f;
        trigger.isTrigger = true;
        var animator = go.AddComponent<Animator>();
        // The "Destroy" trigger ends by calling Diactivate after 0.5.
        animator.AddTriggerEvent("Destroy", "Diactivate", 0.5f);

        // 2 and 4096 match the first and last scores of the sprite table built in
        // BuildControllers.
        puck.StartScore = 2;
        puck.MaxScore = 4096;
        puck.MySprite = Child(go, "MySprite").AddComponent<SpriteRenderer>();
        var circle = Child(go, "Circle");
        circle.AddComponent<SpriteRenderer>();
        puck.Circle = circle;
        puck.AnimationCircle = Curve(0f, 1f, 0.5f, 1.2f, 1f, 1f);
        puck.AnimationXPux = Curve(0f, 1f, 1f, 1f);
        puck.CircleSprite = Child(go, "CircleSprite").AddComponent<SpriteRenderer>();
        // CircleSprite, like the Arrow's sprite further on, starts disabled.
        puck.CircleSprite.enabled = false;
        puck.Shining = Child(go, "Shining");
        puck.Shining.AddComponent<SpriteRenderer>();
        var crownText = Child(go, "TextOnCrown");
        crownText.AddComponent<MeshRenderer>();
        puck.TextOnCrown = crownText.AddComponent<TextMesh>();
        var arrow = Child(go, "Arrow");
        arrow.AddComponent<ArrowController>();
        arrow.AddComponent<SpriteRenderer>().enabled = false;
        // The trail's Tail child carries the ParticleSystem.
        var trail = Child(go, "Trail").AddComponent<TrailController>();
        trail.Tail = Child(trail.gameObject, "Tail");
        trail.Tail.AddComponent<ParticleSystem>();
        puck.Trail = trail;
        return go;
    }

    // An x-bonus: solid for its first second, then a trigger; "Merge" and "Destroy" end in
    // MultiplyDiactivate.
    private GameObject BonusPrefab(string name, int multiplier)
    {
        var go = Child(Prefabs, name);
        var bonus = go.AddComponent<MultiplyGeneric>();
        // The multiplier passed in matches the hash: X2 gets 2, X3 gets 3, X4 gets 4.
        bonus.XBonusCount = multiplier;
        go.AddComponent<SpriteRenderer>();
        var body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        body.drag = 10f;
        // The collider is made solid here, with radius 0.8.
        go.AddComponent<CircleCollider2D>().radius = 0.8f;
        var animator = go.AddComponent<Animator>();
        animator.AddTriggerEvent("Merge", "MultiplyDiactivate", 0.5f);
        animator.AddTriggerEvent("Destroy", "MultiplyDiactivate", 0.5f);
        return go;
    }

    // Black hole and zero-pucks are circles, walls and rocks are bars; "Destroy" ends in the
    // method the clip calls.
    private GameObject ObstaclePrefab<T>(string name, bool round, bool trigger, string onDestroyed) where T : GenerateBase
    {
        var go = Child(Prefabs, name);
        go.AddComponent<T>();
        go.AddComponent<SpriteRenderer>();
        // Dynamic, as Timer leaves every body it unpauses; heavy drag keeps it in place.
        var body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        body.drag = 10f;
        Collider2D collider;
        if (round)
        {
            var circle = go.AddComponent<CircleCollider2D>();
            circle.radius = 1f;
            collider = circle;
        }
        else
        {
            var box = go.AddComponent<BoxCollider2D>();
            // Bars are 4 units long and 0.6 units thick.
            box.size = new Vector2(4f, 0.6f);
            collider = box;
        }
        collider.isTrigger = trigger;
        go.AddComponent<Animator>().AddTriggerEvent("Destroy", onDestroyed, 0.5f);
        return go;
    }

    private GameObject ComboPrefab()
    {
        var go = Child(Prefabs, "Combo");
        var combo = go.AddComponent<ComboTextGuiController>();
        // Its clip (the state played when enabled) ends by calling Deactivating, as the text fades.
        go.AddComponent<Animator>().AddEnableEvent("Deactivating", 2f);
        combo.ComboSprite = Child(go, "ComboSprite").AddComponent<SpriteRenderer>();
        combo.SpriteRenderer = Child(go, "Praise").AddComponent<SpriteRenderer>();
        var text = Child(go, "Text");
        text.AddComponent<MeshRenderer>();
        combo.Text = text.AddComponent<TextMesh>();
        // The alpha curve holds at 1 until 1.5, then falls to 0 at 2, when the Deactivating event
        // fires.
        combo.AnimColor = Curve(0f, 1f, 1.5f, 1f, 2f, 0f);
        combo.color = new Color(1f, 0.85f, 0.2f, 1f);
        combo.TextColor = Color.white;
        // Twelve praises, each paired with the sprite "Sprites/Combo" plus its index plus 2: GOOD
        // gets Combo2 and LEGENDARY gets Combo13.
        var praises = new[] { "GOOD", "NICE", "GREAT", "COOL", "SUPER", "AWESOME", "EXCELLENT", "AMAZING", "FANTASTIC", "INCREDIBLE", "UNBELIEVABLE", "LEGENDARY" };
        combo.Praises = praises;
        combo.Sprites = new Sprite[praises.Length];
        for (int i = 0; i < praises.Length; i++)
            combo.Sprites[i] = Resources.Load<Sprite>("Sprites/Combo" + (i + 2));
        return go;
    }

    private GameObject CrownPrefab()
    {
        var go = Child(Prefabs, "Crown");
        var crown = go.AddComponent<SpriteCrown>();
        go.AddComponent<CrownGeneric>();
        crown.crown = Child(go, "crown").AddComponent<SpriteRenderer>();
        crown.shade = Child(go, "shade").AddComponent<SpriteRenderer>();
        // All four curve arrays are empty, not null.
        crown.crownCurvesPosition = new AnimationCurve[0];
        crown.crownCurvesScale = new AnimationCurve[0];
        crown.shadeCurvesPosition = new AnimationCurve[0];
        crown.shadeCurvesScale = new AnimationCurve[0];
        return go;
    }

    // ---------------------------------------------------------------- network

    /// <summary>Base URL of the addresses the game reaches (player option --net): the connection
    /// probes get NetBase + "probe", the more-games feed NetBase + "MoreGames/ver" + version, the
    /// ping 127.0.0.1. Null: the Resources folder beside the program, as a file:// URL.</summary>
    public string NetBase;

    // The code's fixed addresses become this machine's; two Menu.Services buttons call the cloud
    // save as a sign-in would (the Social stand-in never signs in): Services.Cloud.Load reads the
    // user's document (or creates the user), Services.Cloud.Save stores the best score.
    private void BuildNetwork()
    {
        // The trailing separator is what makes "probe" land inside the Resources folder instead of
        // being glued onto its name. A NetBase given on the command line is joined to the paths as
        // it is, so it needs its own trailing "/".
        string net = NetBase ?? new Uri(Path.Combine(AppContext.BaseDirectory, "Resources") + Path.DirectorySeparatorChar).AbsoluteUri;
        // This sets a static field, so it applies to every user of TemplateUtMoreGames and not
        // only to this scene.
        TemplateUtMoreGames.VERSION_REQUEST = net + "MoreGames/ver";
        // Finds the InternetConnection object made in BuildControllers and points both probe
        // addresses at the same URL.
        foreach (var connection in UnityEngine.Object.FindObjectsOfType<InternetConnection>())
        {
            connection.FirstUrl = net + "probe";
            connection.SecondUrl = net + "probe";
            connection.PingAddresses = new[] { "127.0.0.1" };
        }

        // Falls back to the canvas when Menu.Services is missing from UiTree.
        var services = Node("Menu.Services") ?? UiRoot;
        Child(services, "Services.Cloud.Load").AddComponent<Button>().onClick.AddListener(
            () => SaveInApp42Template.GetData(Initializator.Instance.IdAndroidUser));
        Child(services, "Services.Cloud.Save").AddComponent<Button>().onClick.AddListener(
            () => SaveInApp42Template.SetData(Initializator.Instance.IdAndroidUser, GUIWrapper.Instance.ParameterBestScore.ValueAsInteger));
    }

    // ---------------------------------------------------------------- services

    // The services menu's button for the game's buy-undo flow (Configuration.xml, services block).
    private void BuildServiceNodes()
    {
        // Unlike BuildNetwork, there is no fallback here; a missing Menu.Services node makes Child
        // throw NullReferenceException.
        var button = Child(Node("Menu.Services"), "Services.Buy.Undo");
        button.AddComponent<Button>();
        // Added to Nodes by hand so that later Node lookups find it like a UiTree node. The two
        // cloud buttons from BuildNetwork are not added.
        Nodes[button.name] = button;
    }

    // ---------------------------------------------------------------- helpers

    private static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // Sets the parent through the transform, so every helper-made object sits below the given
        // parent.
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>A curve through (time, value) pairs.</summary>
    private static AnimationCurve Curve(params float[] keys)
    {
        var curve = new AnimationCurve();
        // Reads the values two at a time as (time, value) pairs. An odd last value is ignored, and
        // Curve(0, 0, 1, 1) gives keys (0, 0) and (1, 1).
        for (int i = 0; i + 1 < keys.Length; i += 2)
            curve.AddKey(keys[i], keys[i + 1]);
        return curve;
    }
}
