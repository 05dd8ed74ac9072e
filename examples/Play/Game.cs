/*
 * Turns typed commands into frames of the game, each advancing time by a fixed 0.02 seconds, and
 * answers each command with a text report of what is on screen. The static constructor registers
 * the scenes and subscribes to the message hub, collecting each raised main message in a shared
 * list. The constructor then loads a scene, and Run parses a command and drives RunFrames.
 * RunFrames gives a newly loaded scene its first frame before anything is printed. State builds
 * the report from the static references in Scenes and from objects looked up by tag, adding a line
 * only for the parts that exist, and it empties the message list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: runs frames at a fixed frame time from typed commands and describes what a
/// player would see.
/// </summary>
public sealed class Game
{
    /// <summary>
    /// Commands that take a time are converted with this value, so "wait 1" runs 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    public const string Help = "commands: press KEY.. | hold FRAMES KEY.. | wait SECONDS | click BUTTON | gizmos"
        + "   (keys: left right up down space c r escape)";

    /// <summary>
    /// Matched without regard to case, so "LEFT" and "left" both give LeftArrow; any other key name
    /// makes press and hold fail.
    /// </summary>
    private static readonly Dictionary<string, KeyCode> _keys = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
    {
        { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "up", KeyCode.UpArrow },
        { "down", KeyCode.DownArrow }, { "space", KeyCode.Space }, { "c", KeyCode.C },
        { "r", KeyCode.R }, { "escape", KeyCode.Escape }
    };

    /// <summary>
    /// Static, so messages raised in any scene pile up here until the next State call prints and
    /// empties them.
    /// </summary>
    private static readonly List<string> _messages = new List<string>();

    /// <summary>
    /// Runs once, before the first Game exists, so the scenes are registered before the constructor
    /// loads one and the handler is subscribed only once.
    /// </summary>
    static Game()
    {
        Scenes.AddToBuildSettings();
        MyEventManager.GenericMessageEvt += (sender, args) => _messages.Add(args.mainMessage);
    }

    public Game(string sceneName)
    {
        // HasQuit reads this flag, so clearing it lets a new game run frames.
        Application.quitRequested = false;
        SceneManager.LoadScene(sceneName);
        // If the scene name changes during this frame, RunFrames adds one more frame, so the first
        // report shows the started scene.
        RunFrames(1);
    }

    public bool HasQuit
    {
        get { return Application.quitRequested; }
    }

    /// <summary>
    /// Runs one command and returns the state after it, or a short error that changed nothing.
    /// </summary>
    public string Run(string command)
    {
        // Runs of spaces are dropped, so "press  left" still parses and a blank line only prints
        // the state.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return State();
        // Only the verb is lowered; key names rely on the case-insensitive table, and button names
        // are passed on as typed.
        string verb = words[0].ToLowerInvariant();
        // A press with no key or an unknown key fails this test and falls through to the
        // unknown-command error, running no frame; "hold 3 left" needs a positive frame count and
        // at least one key.
        if (verb == "press" && TryKeys(words, 1, out KeyCode[] pressed))
        {
            // A key held in the last frame is let go for a frame first, as a player would.
            if (Array.Exists(pressed, Input.GetKey))
                RunFrames(1);
            // The pressed keys are down for exactly one frame.
            RunFrames(1, pressed);
        }
        else if (verb == "hold" && words.Length > 2 && int.TryParse(words[1], out int frames) && frames > 0 && TryKeys(words, 2, out KeyCode[] held))
            RunFrames(frames, held);
        else if (verb == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0f)
            RunFrames((int)Math.Round(seconds / FrameTime));
        else if (verb == "click" && words.Length == 2)
        {
            Button button = GameObject.Find(words[1])?.GetComponent<Button>();
            // Returning here runs no frame, so a missing button leaves the game as it was.
            if (button == null)
                return $"error: no button '{words[1]}' on screen";
            // The listeners are invoked directly, and the following frame lets their effects show
            // in the report.
            button.onClick.Invoke();
            RunFrames(1);
        }
        else if (verb == "gizmos")
        {
            // Cleared first, so the output lists only what this draw call adds; gizmos runs no
            // frame.
            Gizmos.drawn.Clear();
            Application.DrawGizmos();
            return string.Join(Environment.NewLine, Gizmos.drawn) + Environment.NewLine + State();
        }
        else
            return $"error: unknown command '{command}'; {Help}";
        return State();
    }

    /// <summary>
    /// What a player would see now, a line for each part that the loaded scene has.
    /// </summary>
    public string State()
    {
        // The scene line is always present; every other line depends on what the loaded scene
        // contains.
        var lines = new List<string> { "scene: " + SceneManager.loadedSceneName };
        if (_messages.Count > 0)
            lines.Add("messages: " + string.Join(", ", _messages));
        // Emptied even when nothing was printed, so each message is reported once.
        _messages.Clear();
        lines.Add("keys: " + KeyboardInput.GetKeysAsString());

        if (Scenes.mainMenu != null)
        {
            foreach (GameObject panel in new[] { Scenes.mainMenu.panel_MainMenu, Scenes.mainMenu.panel_LevelSelect, Scenes.mainMenu.panel_HowToPlay, Scenes.mainMenu.panel_Credits })
            {
                // A panel is listed only when its own active flag is set.
                if (panel.activeSelf)
                    lines.Add("panel: " + panel.name);
            }
            lines.Add($"blinking text alpha: {Scenes.blinkingText.color.a:0.00}");
        }

        // Each tag lookup below adds its line only when such an object exists in the loaded scene.
        PlayerController player = GameObject.FindGameObjectWithTag("Player")?.GetComponent<PlayerController>();
        if (player != null)
            lines.Add($"player: {player.transform.position} {player.PlayerState} heading {Heading(player.transform.forward)} animation {player.animation.playing}{(player.IsControllable ? "" : " (no control)")}");

        CameraController camera = Camera.main?.GetComponent<CameraController>();
        if (camera != null)
            lines.Add($"camera: {camera.CameraState}");

        ChargesDisplayController charges = GameObject.FindGameObjectWithTag("ChargesDisplayController")?.GetComponent<ChargesDisplayController>();
        if (charges != null)
            lines.Add($"charges shown: {charges.chargesDisplayText.text} (glow alpha {charges.chargesDisplayGlow.color.a:0.00})");

        InGameMenuController menu = GameObject.FindGameObjectWithTag("InGameMenuController")?.GetComponent<InGameMenuController>();
        if (menu != null)
            lines.Add("menu: " + (menu.inGameMenuMainPanel.activeSelf ? "main" : menu.inGameMenuControlsPanel.activeSelf ? "controls" : "closed"));

        DialogueDisplayController dialogue = GameObject.FindGameObjectWithTag("DialogueDisplay")?.GetComponent<DialogueDisplayController>();
        if (dialogue != null)
        {
            lines.Add("dialogue: " + (dialogue.dialogueDisplayTextGameObject.activeSelf
                ? $"{dialogue.dialogueDisplayText.text} [{dialogue.dialogueDisplaySpeakerIcon.sprite?.name}]"
                : "hidden"));
            lines.Add($"voices: player {Voice(dialogue.playerAudioSource)}, scientist {Voice(dialogue.scientistAudioSource)}");
        }

        AudioSource music = GameObject.FindGameObjectWithTag("MusicPlayer")?.GetComponent<AudioSource>();
        if (music != null)
            lines.Add($"music: {music.clip?.name} {(music.isPlaying ? "playing" : "stopped")}{(music.loop ? " looping" : "")} volume {music.volume:0.00}");

        GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
        if (enemy != null)
            lines.Add($"enemy: {enemy.transform.position}");

        if (Scenes.saw != null)
        {
            LineRenderer[] beams = Scenes.lightningCube.GetComponentsInChildren<LineRenderer>();
            // Takes the first beam's first four points and leaves an empty entry for any index at
            // or past positionCount; with two points, the join ends in two blank entries.
            string beam = beams.Length == 0 ? "" : string.Join(" ", Array.ConvertAll(new[] { 0, 1, 2, 3 }, i => i < beams[0].positionCount ? beams[0].GetPosition(i).ToString() : ""));
            // BuildHazards sets the saw, the lightning cube, the sign and the detector together,
            // so the null check on the saw covers all four.
            lines.Add($"saw blade angle: {Scenes.saw.GetComponent<SawController>().rotatingGameObject.transform.localEulerAngles.y:0.0}, sign faces {Scenes.sign.transform.forward}");
            lines.Add($"lightning beams: {beams.Length}, first: {beam}");
            lines.Add($"detector line: {Scenes.detector.lr.GetPosition(0)} to {Scenes.detector.lr.GetPosition(1)}");
        }

        if (Scenes.endCredits != null)
            lines.Add($"game over text: {(Scenes.endCredits.gameOverText.enabled ? "shown" : "hidden")}, esc hint: {(Scenes.endCredits.escText.activeSelf ? "shown" : "hidden")}");

        if (Scenes.wheel != null)
            lines.Add($"wheel: angular velocity {Scenes.wheel.angularVelocity} _MotionAmount {Scenes.wheelMotionVectors.material.GetFloat("_MotionAmount"):0.000}");

        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// A scene loaded at the end of the last frame also gets its first frame, so that what is
    /// printed is the started scene, as a player would first see it.
    /// </summary>
    private void RunFrames(int frames, params KeyCode[] keys)
    {
        // The name is taken just before each frame, so only a change made during the last frame
        // triggers the extra frame. If the scene changes in frame 3 of 5, frames 4 and 5 already
        // run in the new scene.
        string sceneName = null;
        for (int i = 0; i < frames && !HasQuit; i++)
        {
            sceneName = SceneManager.loadedSceneName;
            Application.RunFrame(FrameTime, keys);
        }
        // The extra frame is run with no keys held, and it is skipped once a quit has been
        // requested.
        if (sceneName != SceneManager.loadedSceneName && !HasQuit)
            Application.RunFrame(FrameTime);
    }

    /// <summary>
    /// Fails on the first unknown name, and also when no words follow first; the out array may then
    /// be partly filled.
    /// </summary>
    private static bool TryKeys(string[] words, int first, out KeyCode[] keys)
    {
        keys = new KeyCode[words.Length - first];
        for (int i = first; i < words.Length; i++)
        {
            if (!_keys.TryGetValue(words[i], out keys[i - first]))
                return false;
        }
        return keys.Length > 0;
    }

    /// <summary>
    /// Only an exact match with one of the four axes gives a heading, so a player caught mid-turn
    /// prints "turning".
    /// </summary>
    private static string Heading(Vector3 forward)
    {
        var headings = new[] { (Vector3.forward, PlayerHeading.forward), (Vector3.back, PlayerHeading.back), (Vector3.left, PlayerHeading.left), (Vector3.right, PlayerHeading.right) };
        foreach ((Vector3 direction, PlayerHeading heading) in headings)
        {
            if (forward == direction)
                return heading.ToString();
        }
        return "turning";
    }

    /// <summary>
    /// Reports the most recent one-shot clip and how many have played on that source, or "none" if
    /// nothing has played.
    /// </summary>
    private static string Voice(AudioSource source)
    {
        return source.oneShots.Count == 0 ? "none" : $"{source.oneShots[source.oneShots.Count - 1].name} ({source.oneShots.Count} played)";
    }
}
