/*
 * Plays Level1 through Game's text commands and checks the player's position, the states and the
 * camera after each sequence. Player and CameraControl search the scene on each access.
 * StartedLevel loads Level1 and waits out the one-second entrance, and AssertAt compares the whole
 * position with a message giving both positions. Timings recur: a press that turns is followed by
 * 0.4 s, a walk step by 0.6 s, a jump by 1.1 s, a climb by 1.5 s and a camera switch by 1.2 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Played on the host's Level1: the start, moving in both views, the camera, reset, death, the
/// save point and the in-game menu.
/// </summary>
public class LevelTests
{
    private static PlayerController Player
    {
        get { return GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>(); }
    }

    private static CameraController CameraControl
    {
        get { return Camera.main.GetComponent<CameraController>(); }
    }

    private static Game StartedLevel()
    {
        Game game = new Game("Level1");
        game.Run("wait 1");
        return game;
    }

    /// <summary>
    /// Runs the commands in order and returns the state after the last.
    /// </summary>
    private static string Play(Game game, params string[] commands)
    {
        string state = null;
        // Only the final command's state is returned; callers check only what that last state
        // reports.
        foreach (string command in commands)
            state = game.Run(command);
        return state;
    }

    private static void AssertAt(float x, float y, float z)
    {
        Vector3 position = Player.transform.position;
        Assert.True(position == new Vector3(x, y, z), $"player at {position}, expected ({x}, {y}, {z})");
    }

    [Fact]
    public void LevelStartsWithThePlayerWalkingOutOfTheEntranceInSideViewWithMusic()
    {
        Game game = new Game("Level1");
        // Right after loading the player is still walking out. One second later it stands at the
        // origin in side view with ten charges and the music looping.
        Assert.Equal(PlayerMainState.entering, Player.PlayerState);

        string state = game.Run("wait 1");
        Assert.Equal(PlayerMainState.standing, Player.PlayerState);
        Assert.True(Player.transform.position == Vector3.zero);
        Assert.Equal(CameraMainState.sideView, CameraControl.CameraState);
        Assert.Contains("charges shown: 10", state);
        AudioSource music = GameObject.FindGameObjectWithTag("MusicPlayer").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
    }

    [Fact]
    public void SideViewTurnsWalksJumpsClimbsAndExitsToTheNextLevel()
    {
        Game game = StartedLevel();
        // Space, and left with right pressed together, leave the player at the origin after 0.6 s.
        Play(game, "press space", "press left right", "wait 0.6");
        AssertAt(0f, 0f, 0f);

        // The first right press only turns the player. After 0.4 s it faces right and has not
        // moved.
        game.Run("press right");
        Assert.Equal(PlayerMainState.turning, Player.PlayerState);
        game.Run("wait 0.4");
        Assert.True(Player.transform.forward == Vector3.right);
        AssertAt(0f, 0f, 0f);

        // Each further press walks one unit, playing Walk and then Stand once the step ends, so
        // two steps reach x = 2.
        game.Run("press right");
        Assert.Equal("Walk", Player.animation.playing);
        Play(game, "wait 0.6", "press right", "wait 0.6");
        Assert.Equal("Stand", Player.animation.playing);
        AssertAt(2f, 0f, 0f);

        // A jump from x = 2 lands two units on at x = 4. A step to x = 5, a turn up and a 1.5 s
        // climb reach (5, 2, 1), and down returns to (5, 0, 0).
        Play(game, "press space", "wait 1.1");
        AssertAt(4f, 0f, 0f);
        Play(game, "press right", "wait 0.6", "press up", "wait 0.4", "press up", "wait 1.5");
        AssertAt(5f, 2f, 1f);
        Play(game, "press down", "wait 1.5");
        AssertAt(5f, 0f, 0f);

        // Climb back, turn and step right, then turn and step up to the exit: PlayerExitLevel is
        // reported and Level11 loads.
        string state = Play(game, "press up", "wait 1.5", "press right", "wait 0.4", "press right", "wait 0.6",
            "press up", "wait 0.4", "press up", "wait 0.6");
        Assert.Contains("PlayerExitLevel", state);
        Assert.Equal("Level11", SceneManager.loadedSceneName);
    }

    [Fact]
    public void WalkingOffAnEdgeFallsToTheGroundAndAWallBlocksTheStep()
    {
        Game game = StartedLevel();
        // A turn, a step to x = -1 and a step off the edge leave the player fallen to (-2, -1, 0)
        // after 1.2 s.
        Play(game, "press left", "wait 0.4", "press left", "wait 0.6", "press left", "wait 1.2");
        AssertAt(-2f, -1f, 0f);

        // Another left step into the wall leaves the player where it is.
        Play(game, "press left", "wait 0.6");
        AssertAt(-2f, -1f, 0f);
    }

    [Fact]
    public void TopViewWalksInFourDirectionsButNeverOffAnEdge()
    {
        Game game = StartedLevel();
        // In top view, down moves one unit along -z with no turn, to (0, 0, -1). A further down
        // would leave the platform, so the player stays put.
        Play(game, "press c", "wait 1.2", "press down", "wait 0.6");
        AssertAt(0f, 0f, -1f);

        Play(game, "press down", "wait 0.6");
        AssertAt(0f, 0f, -1f);

        // A turn and step right give (1, 0, -1), a turn and step up give (1, 0, 0), and a turn and
        // step left return to the origin on z = 0.
        Play(game, "press right", "wait 0.4", "press right", "wait 0.6", "press up", "wait 0.4", "press up", "wait 0.6");
        AssertAt(1f, 0f, 0f);
        Play(game, "press left", "wait 0.4", "press left", "wait 0.6");
        AssertAt(0f, 0f, 0f);
    }

    [Fact]
    public void CameraSwitchesSpendOneChargeEachAndStopAtNone()
    {
        Game game = StartedLevel();
        // The switch starts at once in transitioning and spends one charge, 10 to 9; top view is
        // reached within 1.2 s.
        string state = game.Run("press c");
        Assert.Equal(CameraMainState.transitioning, CameraControl.CameraState);
        Assert.Contains("charges shown: 9", state);
        game.Run("wait 1.2");
        Assert.Equal(CameraMainState.topView, CameraControl.CameraState);

        // A c press right after a left press changes neither the view nor the count of nine.
        Play(game, "press left", "press c", "wait 0.6");
        Assert.Equal(CameraMainState.topView, CameraControl.CameraState);
        Assert.Equal(9, CameraControl.CurrentNumberOfCameraCharges);

        // Nine more switches spend the rest. Ten switches in all is even, so the camera ends in
        // side view with 0 shown, and a further c with no charge keeps the view.
        for (int i = 0; i < 9; i++)
            state = Play(game, "press c", "wait 1.2");
        Assert.Equal(CameraMainState.sideView, CameraControl.CameraState);
        Assert.Contains("charges shown: 0", state);

        game.Run("press c");
        Assert.Equal(CameraMainState.sideView, CameraControl.CameraState);
    }

    [Fact]
    public void ResetPutsEverythingBackButNotWhileTheMenuIsOpen()
    {
        Game game = StartedLevel();
        // With the menu open, r does nothing: after closing it the player is still at (0, 0, -1)
        // in top view.
        Play(game, "press c", "wait 1.2", "press down", "wait 0.6", "press escape", "press r", "press escape");
        AssertAt(0f, 0f, -1f);
        Assert.Equal(CameraMainState.topView, CameraControl.CameraState);

        // Reset puts the player back at (0, 0, 1) entering again, with side view and 10 charges.
        string state = game.Run("press r");
        AssertAt(0f, 0f, 1f);
        Assert.Equal(PlayerMainState.entering, Player.PlayerState);
        Assert.Equal(CameraMainState.sideView, CameraControl.CameraState);
        Assert.Contains("charges shown: 10", state);
    }

    [Fact]
    public void TouchingTheEnemyShakesThenResetsAndFallingIntoTheDeathZoneResets()
    {
        Game game = StartedLevel();
        // In top view the player walks onto the enemy's patrol at z = -1. Frames then run one 0.02
        // s wait at a time, up to 100 (2 s), until the player is dying. 1.1 s later the collision
        // has been reported and the player is entering again.
        Play(game, "press c", "wait 1.2", "press down", "wait 0.6", "press right", "wait 0.4", "press right", "wait 0.6", "press right");
        string state = null;
        for (int i = 0; i < 100 && Player.PlayerState != PlayerMainState.dyingFromElectricity; i++)
            state = game.Run("wait 0.02");
        Assert.Equal(PlayerMainState.dyingFromElectricity, Player.PlayerState);
        state = game.Run("wait 1.1");
        Assert.Contains("PlayerCollidedWithEnemy", state);
        Assert.Equal(PlayerMainState.entering, Player.PlayerState);

        // A turn and three steps right reach x = 3, the gap that the other test jumps over; the
        // fall is reported within 3 s and the player is back at the origin.
        state = Play(game, "wait 0.6", "press right", "wait 0.4", "press right", "wait 0.6", "press right", "wait 0.6", "press right", "wait 3");
        Assert.Contains("PlayerHasFallenToDeath", state);
        AssertAt(0f, 0f, 0f);
    }

    [Fact]
    public void ASavePointActivatesOnceRefillsChargesTurnsTheTopViewAndBecomesTheRespawn()
    {
        Game game = StartedLevel();
        SavePointPrefabController savePoint = GameObject.FindGameObjectWithTag("SavePoint").GetComponent<SavePointPrefabController>();
        // A turn and a step left in top view reach the save point at (-1, 0, 0). It activates,
        // refills the charge spent by the switch, swaps the static glow for the dancing one and
        // sets the emission colour on the floor renderer's own material.
        string state = Play(game, "press c", "wait 1.2", "press left", "wait 0.4", "press left", "wait 0.6");
        Assert.Contains("PlayerReachedSavePoint", state);
        Assert.Contains("charges shown: 10", state);
        Assert.True(savePoint.IsActivated && savePoint.dancingGlow.activeSelf && !savePoint.staticGlow.activeSelf);
        Assert.Equal(savePoint.ActiveColor, savePoint.savePointFloor.GetComponent<MeshRenderer>().materials[0].GetColor("_EmissionColor"));
        // The camera returns to side view within 1.2 s with no c press.
        game.Run("wait 1.2");
        Assert.Equal(CameraMainState.sideView, CameraControl.CameraState);

        // A turn and four steps right from x = -1 fall into the gap. The player respawns standing
        // at the save point, which does not report again.
        state = Play(game, "press right", "wait 0.6", "press right", "wait 0.6", "press right", "wait 0.6", "press right", "wait 0.6", "press right", "wait 2.5");
        Assert.Contains("PlayerHasFallenToDeath", state);
        Assert.DoesNotContain("PlayerReachedSavePoint", state);
        AssertAt(-1f, 0f, 0f);
        Assert.Equal(PlayerMainState.standing, Player.PlayerState);
    }

    [Fact]
    public void EscapeOpensAndClosesTheInGameMenuWhoseButtonsWork()
    {
        Game game = StartedLevel();
        // Escape opens the main menu and takes control away; a second escape gives it back.
        // Buttons are clicked by name: Controls and Back switch pages, Resume closes the menu,
        // Exit loads the main menu scene.
        Assert.Contains("menu: main", game.Run("press escape"));
        Assert.False(Player.IsControllable);
        Assert.Contains("menu: closed", game.Run("press escape"));
        Assert.True(Player.IsControllable);

        game.Run("press escape");
        Assert.Contains("menu: controls", game.Run("click Controls"));
        Assert.Contains("menu: main", game.Run("click Back"));
        Assert.Contains("menu: closed", game.Run("click Resume"));
        Assert.True(Player.IsControllable);

        Play(game, "press escape", "click Exit");
        Assert.Equal("SCN1_MainMenuScene", SceneManager.loadedSceneName);

        // Quit is tried on a fresh level, since Exit has already left Level1.
        Play(StartedLevel(), "press escape", "click Quit");
        Assert.True(Application.quitRequested);
    }
}
