/*
 * Registers five scene names, each with a method that builds the scene from code. The builder
 * creates the game objects, adds the game's components and sets their fields by hand. The levels
 * chain through the next-level name passed to the builder: Level1 leads to Level11, Level11 is the
 * final level and leads to Level11-Bad, and Level11-Bad builds the end credits. Every scene first
 * gets an EventManager object. The static fields record the objects that Game.State reports on.
 * Nothing here resets these fields, and Game treats a null field as that part being absent. Small
 * helpers at the end create the objects, UI elements, colliders, clips and dialogue lines.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The build settings: each scene built in code from the game's own components, wired as an
/// editor would wire them. Sprites, clips and audio are blank placeholders.
/// </summary>
public static class Scenes
{
    #region What the host prints

    public static MainMenuController mainMenu;
    public static Text blinkingText;
    public static SPL_End_Credits_Controller endCredits;
    public static Rigidbody wheel;
    public static Renderer wheelMotionVectors;
    public static GameObject saw;
    public static GameObject lightningCube;
    public static DetectorController detector;
    public static GameObject sign;

    #endregion

    /// <summary>
    /// One instance is shared by the player and the camera of every level built, so changing a
    /// value here affects both.
    /// </summary>
    private static readonly GameSettingsScriptableObject _settings = new GameSettingsScriptableObject
    {
        initialNumberOfCameraCharges = 10,
        playerMoveSpeed = 2f,
        playerTurnSpeed = 360f,
        playerClimbSpeed = 2f,
        playerJumpSpeed = 1f,
        playerFallSpeed = 2f,
        cameraTransitionTime = 0.5f,
        cameraClipFrameTransitionTime = 0.25f,
        cameraDistanceFromTarget = 30f,
        topViewClipFrameDistanceFromPlayer = 2f,
        sideViewClipFrameDistanceFromPlayer = 2f,
        transitionClipFrameDistanceFromPlayer = 2f
    };

    /// <summary>
    /// Each scene name is paired with a builder; the level builders are given the name of the scene
    /// to load next and whether the level is the final one.
    /// </summary>
    public static void AddToBuildSettings()
    {
        SceneManager.AddToBuildSettings("SCN1_MainMenuScene", BuildMainMenu);
        SceneManager.AddToBuildSettings("Level1", () => BuildLevel("Level11", false));
        SceneManager.AddToBuildSettings("Level11", () => BuildLevel("Level11-Bad", true));
        SceneManager.AddToBuildSettings("Level11-Bad", BuildEndCredits);
        SceneManager.AddToBuildSettings("ExampleWheel", BuildExampleWheel);
    }

    #region Scenes

    /// <summary>
    /// The EventManager comes first, as in every scene, since MyEventManager sets its static
    /// instance in Awake.
    /// </summary>
    private static void BuildMainMenu()
    {
        new GameObject("EventManager", typeof(MyEventManager));
        Transform canvas = Ui("Canvas", null).transform;

        GameObject mainPanel = Ui("MainPanel", canvas);
        // Each button's raiser holds a main message; the level buttons also carry the scene name
        // as a secondary message.
        Button("NewGame", mainPanel, "_btnNewGamePressed");
        Button("LevelSelect", mainPanel, "_btnLevelSelectPressed");
        Button("HowToPlay", mainPanel, "_btnHowToPlayPressed");
        Button("Credits", mainPanel, "_btnCreditsPressed");
        Button("Quit", mainPanel, "_btnQuitPressed");
        blinkingText = Label("PressAButton", mainPanel, "Choose an option");
        // The controller is given the same Text that Game reads for the blinking alpha.
        blinkingText.gameObject.AddComponent<BlinkingTextController>().myText = blinkingText;

        GameObject levelSelectPanel = Ui("LevelSelectPanel", canvas);
        levelSelectPanel.AddComponent<LevelSelectPanelController>();
        Button("Level1", levelSelectPanel, "_btnLoadLevelPressed", "Level1");
        Button("Level11", levelSelectPanel, "LoadLevel", "Level11");
        Button("Back", levelSelectPanel, "_btnBackPressed");

        GameObject howToPlayPanel = Ui("HowToPlayPanel", canvas);
        Label("HowToPlayText", howToPlayPanel, "Arrows move, Space jumps, C switches the view, R resets.");
        Button("Back", howToPlayPanel, "_btnBackPressed");

        GameObject creditsPanel = Ui("CreditsPanel", canvas);
        Label("CreditsText", creditsPanel, "Made by the developers.");
        Button("Back", creditsPanel, "_btnBackPressed");

        // Game reads these four panels in this order to list the visible ones.
        mainMenu = new GameObject("MainMenu").AddComponent<MainMenuController>();
        mainMenu.panel_MainMenu = mainPanel;
        mainMenu.panel_LevelSelect = levelSelectPanel;
        mainMenu.panel_HowToPlay = howToPlayPanel;
        mainMenu.panel_Credits = creditsPanel;
    }

    /// <summary>
    /// The level on row z = 0, standing height y = 0; a block at (x, y, z) fills y..y+1. From the
    /// left: a wall, a step down, the save point, the entrance, a gap over the death zone, the
    /// ladder up to the exit's ledge (whose end the detector guards), the dialogue zone and the far
    /// edge. In front (z = -1), a patch for the top view with the enemy's patrol to its right.
    /// </summary>
    private static void BuildLevel(string nextLevelName, bool isFinalLevel)
    {
        new GameObject("EventManager", typeof(MyEventManager));

        // The floor row sits at y = -1, so its top is the standing height y = 0; x = 3 is left out
        // to make the gap over the death zone.
        foreach (int x in new[] { -1, 0, 1, 2, 4, 5, 6 })
            Block("Floor_Wall", x, -1, 0);
        // The step down: with its top at y = -1, it stands one unit lower than the row.
        Block("Floor_Wall", -2, -2, 0);
        // These two blocks form the wall, filling y = -1 to 1 at x = -3.
        Block("Floor_Wall", -3, -1, 0);
        Block("Floor_Wall", -3, 0, 0);
        // This block carries the entrance, which shares its cell (0, 0, 1) with the player's
        // start.
        Block("Floor_Wall", 0, -1, 1);
        Block("Entrance", 0, 0, 1);
        // The patch at z = -1 for the top view covers x = 0 to 2; the enemy patrols from x = 2 to
        // 4 on the same row.
        foreach (int x in new[] { 0, 1, 2 })
            Block("Floor_Wall", x, -1, -1);
        // The ladder fills y = 0 to 2 at x = 5, reaching the ledge at x = 6 to 7, whose top is at
        // y = 2.
        Block("Ladder", 5, 0, 1);
        Block("Ladder", 5, 1, 1);
        Block("Floor_Wall", 6, 1, 1);
        Block("Floor_Wall", 7, 1, 1);
        Block("Exit", 6, 2, 2);

        // The death zone's box is 16 wide, centred on x = 2, so it spans x = -6 to 10 and y = -4
        // to -3, below the whole level.
        GameObject deathZone = Make("DeathZone", null, null, new Vector3(2f, -4f, 0f));
        Box(deathZone, new Vector3(16f, 1f, 6f), true);
        deathZone.AddComponent<DeathByFallingController>();

        // The save point stands on the floor at x = -1, left of the entrance.
        BuildSavePoint(new Vector3(-1f, 0f, 0f));
        BuildEnemy(new Vector3(2f, 0f, -1f), new Vector3(4f, 0f, -1f));
        BuildHazards();

        // The final level adds its own manager and places its dialogue at the player's start; the
        // other level places its dialogue at x = 6 on the main row.
        if (isFinalLevel)
        {
            new GameObject("FinalLevelManager").AddComponent<SPL_FinalLevelManager>();
            DialogueZone(new Vector3(0f, 0f, 1f), Dialogue(true,
                Line(DialoguePerson.matt_f, "So you made it all the way here.", 2f, true),
                Line(DialoguePerson.player, "Where is everyone?", 1.5f, false)));
        }
        else
        {
            DialogueZone(new Vector3(6f, 0f, 0f), Dialogue(true,
                Line(DialoguePerson.player, "Hello? Can anyone hear me?", 1f, true),
                Line(DialoguePerson.unknown, "Keep going.", 1.5f, false),
                Line(DialoguePerson.matt_nf, "The exit is up the ladder.", 2f, true),
                Line(DialoguePerson.matt_f, "Mind the gaps.", 1f, false),
                Line(DialoguePerson.description, "Press C to switch the view.", 1f, false)));
        }

        // The tag is the one Game uses to find the music player; the clip lasts 60 seconds.
        GameObject music = Make("MusicPlayer", null, "MusicPlayer", Vector3.zero);
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicPlayerController>().myAudioClip = Clip("music", 60f);

        Transform canvas = Ui("Canvas", null).transform;
        BuildChargesDisplay(canvas);
        BuildDialogueDisplay(canvas);
        BuildInGameMenu(canvas);

        // The player starts on the entrance; its 0.8 box stands on that point and is not a
        // trigger.
        GameObject player = Make("Player", null, "Player", new Vector3(0f, 0f, 1f));
        Box(player, new Vector3(0.8f, 0.8f, 0.8f), false);
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.gameSettings = _settings;
        playerController.animation = player.AddComponent<Animation>();

        // Tagged MainCamera, the tag Camera.main looks for in Unity, which is how Game finds it.
        GameObject camera = Make("MainCamera", null, "MainCamera", Vector3.zero);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>().gameSettings = _settings;

        // The level manager carries the name of the scene that follows this one.
        new GameObject("LevelManager").AddComponent<SPL_LevelManager>().nextLevelName = nextLevelName;
    }

    private static void BuildEndCredits()
    {
        new GameObject("EventManager", typeof(MyEventManager));
        Transform canvas = Ui("Canvas", null).transform;
        // The charges and dialogue displays are built as in the levels, so Game's tag lookups
        // report them here too.
        ChargesDisplayController charges = BuildChargesDisplay(canvas);
        DialogueDisplayController dialogueDisplay = BuildDialogueDisplay(canvas);
        Text gameOverText = Label("GameOverText", canvas.gameObject, "Game Over");
        GameObject escText = Label("EscText", canvas.gameObject, "Press Esc to return to the menu").gameObject;

        endCredits = new GameObject("EndCredits").AddComponent<SPL_End_Credits_Controller>();
        endCredits.dialogueDisplayController = dialogueDisplay;
        endCredits.chargesDisplayController = charges;
        endCredits.gameOverText = gameOverText;
        endCredits.escText = escText;
        // This dialogue does not freeze player movement; its first line has a clip and the second
        // does not.
        endCredits.endDialogue = Dialogue(false,
            Line(DialoguePerson.matt_f, "There was never a way out.", 2f, true),
            Line(DialoguePerson.description, "The end.", 1f, false));
    }

    private static void BuildExampleWheel()
    {
        new GameObject("EventManager", typeof(MyEventManager));
        GameObject wheelObject = new GameObject("Wheel");
        wheel = wheelObject.AddComponent<Rigidbody>();
        GameObject motionVectors = Make("MotionVectors", wheelObject.transform, null, Vector3.zero);
        wheelMotionVectors = motionVectors.AddComponent<MeshRenderer>();
        // Game reads the _MotionAmount float from this material to report the wheel's motion.
        wheelMotionVectors.material = new MaterialFactory().Get("Unlit/Color");
        ExampleWheelController controller = wheelObject.AddComponent<ExampleWheelController>();
        // The controller gets the same renderer that Game reads.
        controller.acceleration = 20f;
        controller.motionVectorRenderer = wheelMotionVectors;
    }

    #endregion

    #region Level parts

    private static void BuildSavePoint(Vector3 position)
    {
        GameObject savePoint = Make("SavePoint", null, "SavePoint", position);
        SavePointPrefabController controller = savePoint.AddComponent<SavePointPrefabController>();
        // The trigger is 0.8 by 1 by 0.8 and stands on the save point's position.
        controller.savePointCollider = Box(savePoint, new Vector3(0.8f, 1f, 0.8f), true);
        controller.InactiveColor = new Color(0.2f, 0.2f, 0.2f);
        controller.ActiveColor = new Color(0f, 1f, 0.5f);
        // Make sets world positions after parenting, so the floor sits at the save point and both
        // glows sit half a unit above it.
        controller.savePointFloor = Make("SavePointFloor", savePoint.transform, null, position);
        controller.savePointFloor.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        controller.staticGlow = Make("StaticGlow", savePoint.transform, null, position + Vector3.up * 0.5f);
        controller.dancingGlow = Make("DancingGlow", savePoint.transform, null, position + Vector3.up * 0.5f);
    }

    /// <summary>
    /// At least one node is required, since nodes[0] places the enemy.
    /// </summary>
    private static void BuildEnemy(params Vector3[] nodes)
    {
        GameObject nodeSet = new GameObject("EnemyNodes");
        foreach (Vector3 node in nodes)
            Make("Node", nodeSet.transform, null, node).AddComponent<NodeController>().pauseTime = 0.5f;

        GameObject enemy = Make("Enemy", null, "Enemy", nodes[0]);
        enemy.AddComponent<EnemyController>().nodeCollectionManager = nodeSet.AddComponent<NodeCollectionManager>();
        // The collider is a tagged child trigger placed on the first node, like the enemy itself.
        Box(Make("EnemyCollider", enemy.transform, "EnemyCollider", nodes[0]), new Vector3(0.8f, 0.8f, 0.8f), true);
    }

    /// <summary>
    /// The detector's beam guards the end of the exit's ledge; the saw, the lightning cube and the
    /// sign stand behind the row, out of the way.
    /// </summary>
    private static void BuildHazards()
    {
        // The detector sits at the end of the ledge, at standing height y = 2.
        detector = Make("Detector", null, null, new Vector3(7f, 2f, 1f)).AddComponent<DetectorController>();
        detector.lr = detector.gameObject.AddComponent<LineRenderer>();
        detector.g1 = Make("G1", detector.transform, null, new Vector3(7f, 2f, 1f));
        // G2 is two units above G1, matching the 2-high ray trigger, which spans y = 2 to 4
        // because Box stands it on its position.
        detector.g2 = Make("G2", detector.transform, null, new Vector3(7f, 4f, 1f));
        GameObject ray = Make("Ray", detector.transform, "EnemyRay", new Vector3(7f, 2f, 1f));
        Box(ray, new Vector3(0.2f, 2f, 0.2f), true);

        saw = Make("Saw", null, null, new Vector3(4f, 1f, 3f));
        SawController sawController = saw.AddComponent<SawController>();
        // The blade is placed at the saw's own position, and Game reads its local y angle.
        sawController.rotatingGameObject = Make("Blade", saw.transform, null, saw.transform.position);
        sawController.rotationSpeed = 0.5f;

        // The beam template is kept under an inactive parent so that the template itself is
        // inactive in the hierarchy; the lightning cube only holds a reference to it.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject beam = Make("ElectricBeam", prefabs.transform, null, Vector3.zero);
        beam.AddComponent<LineRenderer>();
        beam.AddComponent<ElectricBeamController>().shapeChangeTimeInterval = 0.05f;
        lightningCube = Make("LightningCube", null, null, new Vector3(-2f, 1f, 3f));
        lightningCube.AddComponent<LightningCubeController>().electricBeamPrefab = beam;

        // The sign stands behind the row at z = 2, and Game prints which way it faces.
        sign = Make("Sign", null, null, new Vector3(1f, 1f, 2f));
        sign.AddComponent<LookAtCameraController>();
    }

    private static void DialogueZone(Vector3 position, DialogueScriptableObject dialogue)
    {
        GameObject zone = Make("DialogueZone", null, "DialogueTrigger", position);
        // A 1 by 1 by 1 trigger tagged DialogueTrigger, standing on the given position.
        Box(zone, new Vector3(1f, 1f, 1f), true);
        zone.AddComponent<DialogueTriggerController>().myDialogue = dialogue;
    }

    private static ChargesDisplayController BuildChargesDisplay(Transform canvas)
    {
        GameObject display = Ui("ChargesDisplay", canvas);
        // The tag must match Game's lookup for the charges line to be printed.
        display.tag = "ChargesDisplayController";
        ChargesDisplayController controller = display.AddComponent<ChargesDisplayController>();
        controller.chargesDisplayText = Label("ChargesText", display, string.Empty);
        controller.chargesDisplayGlow = Ui("ChargesGlow", display.transform).AddComponent<Image>();
        // The glow starts fully transparent, with alpha 0.
        controller.chargesDisplayGlow.color = new Color(1f, 1f, 1f, 0f);
        return controller;
    }

    private static DialogueDisplayController BuildDialogueDisplay(Transform canvas)
    {
        GameObject display = Ui("DialogueDisplay", canvas);
        // The tag is the one Game looks up for the dialogue and voice lines.
        display.tag = "DialogueDisplay";
        DialogueDisplayController controller = display.AddComponent<DialogueDisplayController>();
        controller.dialogueDisplayBackGroundImageGameObject = Ui("DialogueBackground", display.transform);
        controller.dialogueDisplayBackGroundImage = controller.dialogueDisplayBackGroundImageGameObject.AddComponent<Image>();
        controller.dialogueDisplaySpeakerIconBackGroundGameObject = Ui("SpeakerIconBackground", display.transform);
        controller.dialogueDisplaySpeakerIconBackGroundGameObject.AddComponent<Image>();
        controller.dialogueDisplaySpeakerIconGameObject = Ui("SpeakerIcon", display.transform);
        controller.dialogueDisplaySpeakerIcon = controller.dialogueDisplaySpeakerIconGameObject.AddComponent<Image>();
        controller.dialogueDisplayText = Label("DialogueText", display, string.Empty);
        // Game tests this object's active flag to decide between the dialogue text and "hidden".
        controller.dialogueDisplayTextGameObject = controller.dialogueDisplayText.gameObject;
        controller.playerAudioSource = Make("PlayerVoice", display.transform, null, Vector3.zero).AddComponent<AudioSource>();
        controller.scientistAudioSource = Make("ScientistVoice", display.transform, null, Vector3.zero).AddComponent<AudioSource>();
        // These sprite names are what Game prints in brackets after the dialogue text.
        controller.speakerIcon_Player = new Sprite { name = "icon_player" };
        controller.speakerIcon_Unknown = new Sprite { name = "icon_unknown" };
        controller.speakerIcon_Matt_NoFace = new Sprite { name = "icon_matt_noface" };
        controller.speakerIcon_Matt_Face = new Sprite { name = "icon_matt_face" };
        controller.speakerIcon_Description = new Sprite { name = "icon_description" };
        return controller;
    }

    private static void BuildInGameMenu(Transform canvas)
    {
        GameObject menu = Ui("InGameMenu", canvas);
        menu.tag = "InGameMenuController";
        InGameMenuController controller = menu.AddComponent<InGameMenuController>();
        controller.inGameMenuBackgroundOverlayPanel = Ui("Overlay", menu.transform);
        controller.inGameMenuMainPanel = Ui("InGameMainPanel", menu.transform);
        Button("Resume", controller.inGameMenuMainPanel, "_btnResumePressed");
        Button("Controls", controller.inGameMenuMainPanel, "_btnControlsPressed");
        Button("Exit", controller.inGameMenuMainPanel, "_btnExitPressed");
        Button("Quit", controller.inGameMenuMainPanel, "_btnQuitPressed");
        controller.inGameMenuControlsPanel = Ui("ControlsPanel", menu.transform);
        Label("ControlsText", controller.inGameMenuControlsPanel, "Arrows move, Space jumps, C switches the view, R resets.");
        GameObject back = Ui("Back", controller.inGameMenuControlsPanel.transform);
        // Unlike the other menu buttons, which carry messages, Back calls HideControls directly.
        back.AddComponent<Button>().onClick.AddListener(controller.HideControls);
    }

    #endregion

    #region Helpers

    private static GameObject Make(string name, Transform parent, string tag, Vector3 position)
    {
        GameObject gameObject = new GameObject(name);
        if (tag != null)
            gameObject.tag = tag;
        // The parent is set before the position, and the position is in world space, so a child
        // lands at the given world point wherever its parent is.
        gameObject.transform.parent = parent;
        gameObject.transform.position = position;
        return gameObject;
    }

    private static GameObject Ui(string name, Transform parent)
    {
        // UI objects get a RectTransform and the UI layer; their position is left unset.
        GameObject gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.layer = LayerMask.NameToLayer("UI");
        gameObject.transform.parent = parent;
        return gameObject;
    }

    private static Text Label(string name, GameObject parent, string text)
    {
        Text label = Ui(name, parent.transform).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static void Button(string name, GameObject parent, string mainMessage, string secondaryMessage = null)
    {
        GameObject button = Ui(name, parent.transform);
        button.AddComponent<Button>();
        GenericButtonEventRaiser raiser = button.AddComponent<GenericButtonEventRaiser>();
        raiser.mainMessage = mainMessage;
        raiser.secondaryMessage = secondaryMessage;
    }

    /// <summary>
    /// A block of the level: a unit box on levelElements filling y..y+1 of its cell.
    /// </summary>
    private static void Block(string tag, int x, int y, int z)
    {
        // The name is the tag plus "Block", and the block is placed on the levelElements layer.
        GameObject block = Make(tag + "Block", null, tag, new Vector3(x, y, z));
        block.layer = LayerMask.NameToLayer("levelElements");
        Box(block, new Vector3(1f, 1f, 1f), false);
    }

    /// <summary>
    /// A box standing on the object's position, centred half its height above it.
    /// </summary>
    private static BoxCollider Box(GameObject gameObject, Vector3 size, bool isTrigger)
    {
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        // The centre is raised by half the height, so a box of height 0.8 has its centre at y =
        // 0.4 and spans 0 to 0.8 above the object.
        box.center = new Vector3(0f, size.y / 2f, 0f);
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    private static AudioClip Clip(string name, float seconds)
    {
        // At 1000 samples a second the clip's length comes back as the given seconds: 2 seconds is
        // 2000 samples, and 2000 / 1000 = 2.
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    private static DialogueScriptableObject Dialogue(bool freezesPlayerMovement, params DialogueLineScriptableObject[] lines)
    {
        return new DialogueScriptableObject { freezesPlayerMovement = freezesPlayerMovement, dialogueLines = lines };
    }

    /// <summary>
    /// A line with a clip lasts the clip's length; one without lasts its duration.
    /// </summary>
    private static DialogueLineScriptableObject Line(DialoguePerson person, string text, float seconds, bool hasClip)
    {
        // The clip is named after the speaker, for example "matt_f_line", which is the name Game's
        // voice line prints.
        return new DialogueLineScriptableObject
        {
            person = person,
            text = text,
            duration = seconds,
            audioFile = hasClip ? Clip(person + "_line", seconds) : null
        };
    }

    #endregion
}
