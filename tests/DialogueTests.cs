/*
 * Plays the dialogue flow through Game's text commands: Level1's trigger zone, Level11's ending
 * dialogue and the credits scene Level11-Bad. Display, Music and Player search by tag on every
 * access, so they always read from the scene that the latest Game loaded or reloaded.
 * WalkIntoTheDialogueZone and FramesShown advance the game in small waits and read the display
 * between steps. The tests check both the state text that Run returns and the components' fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Level1's dialogue zone, the final level and the end credits.
/// </summary>
public class DialogueTests
{
    private static DialogueDisplayController Display
    {
        get { return GameObject.FindGameObjectWithTag("DialogueDisplay").GetComponent<DialogueDisplayController>(); }
    }

    private static AudioSource Music
    {
        get { return GameObject.FindGameObjectWithTag("MusicPlayer").GetComponent<AudioSource>(); }
    }

    private static PlayerController Player
    {
        get { return GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>(); }
    }

    /// <summary>
    /// From the entrance over the gap into the zone at x = 6; returns the state when the dialogue
    /// has started, or the last one.
    /// </summary>
    private static string WalkIntoTheDialogueZone(Game game)
    {
        string state = null;
        // Timings match those in LevelTests: a right press followed by 0.4 s is a turn, one
        // followed by 0.6 s is a one-unit step, and space with 1.1 s is a jump.
        foreach (string command in new[] { "wait 1", "press right", "wait 0.4", "press right", "wait 0.6", "press right", "wait 0.6", "press space", "wait 1.1", "press right", "wait 0.6", "press right" })
            state = game.Run(command);
        // The dialogue may start a few frames after the last step, so up to ten further 0.02 s
        // waits are run, stopping once DialogueIsPlaying. If it never starts, the last state is
        // returned and the caller's assertion fails.
        for (int i = 0; i < 10 && !Display.DialogueIsPlaying; i++)
            state = game.Run("wait 0.02");
        return state;
    }

    /// <summary>
    /// Frames until the shown line changes.
    /// </summary>
    private static int FramesShown(Game game)
    {
        // Counts 0.02 s waits until the text differs from the text at the call. For example, a
        // line held for 0.6 s counts about 30. The cap of 1000 (20 s) returns 1000 for a line that
        // never changes, instead of looping.
        string line = Display.dialogueDisplayText.text;
        int frames = 0;
        while (Display.dialogueDisplayText.text == line && frames < 1000)
        {
            game.Run("wait 0.02");
            frames++;
        }
        return frames;
    }

    [Fact]
    public void TheZoneShowsEachLineWithItsSpeakerForItsTimeWithMusicLowAndMovementFrozen()
    {
        Game game = new Game("Level1");
        string state = WalkIntoTheDialogueZone(game);
        Assert.Contains("DialogueHasStarted", state);
        Assert.Equal(0.25f, Music.volume);
        Assert.Equal("<b>Jim:</b> Hello? Can anyone hear me?", Display.dialogueDisplayText.text);
        Assert.Equal("icon_player", Display.dialogueDisplaySpeakerIcon.sprite.name);
        Assert.Equal("player_line", Display.playerAudioSource.oneShots[0].name);

        game.Run("wait 0.6");
        Vector3 frozenAt = Player.transform.position;
        // A left press during the dialogue must neither start a turn nor move the player from the
        // position sampled just before.
        game.Run("press left");
        Assert.Equal(PlayerMainState.standing, Player.PlayerState);
        Assert.True(Player.transform.position == frozenAt);

        // Each range allows one wait either side, so 30, 75 and 110 are about 0.6 s, 1.5 s and 2.2
        // s. The first count starts partway into the opening line.
        Assert.InRange(FramesShown(game), 29, 31);
        Assert.StartsWith("<b>Unknown:</b> ", Display.dialogueDisplayText.text);
        Assert.InRange(FramesShown(game), 74, 76);
        Assert.StartsWith("<b>Matt:</b> ", Display.dialogueDisplayText.text);
        Assert.Equal("matt_nf_line", Display.scientistAudioSource.oneShots[0].name);
        Assert.InRange(FramesShown(game), 109, 111);
        Assert.Equal("icon_matt_face", Display.dialogueDisplaySpeakerIcon.sprite.name);
        // The Matt line's length is not checked; this only moves on to the System line.
        FramesShown(game);
        Assert.StartsWith("<b>System:</b> ", Display.dialogueDisplayText.text);

        // One more second ends the last line; the display hides, control returns and music goes
        // from 0.25 back to 0.75.
        state = game.Run("wait 1");
        Assert.Contains("DialogueHasFinished", state);
        Assert.Contains("dialogue: hidden", state);
        Assert.True(Player.IsControllable);
        Assert.Equal(0.75f, Music.volume);
    }

    [Fact]
    public void EscapeSkipsTheDialogueAndTheZoneFiresOnceUntilReset()
    {
        Game game = new Game("Level1");
        WalkIntoTheDialogueZone(game);
        string state = game.Run("press escape");
        Assert.Contains("DialogueWasInterrupted", state);
        Assert.Contains("dialogue: hidden", state);
        Assert.True(Player.IsControllable);
        Assert.Equal(0.75f, Music.volume);

        // A turn and step left, then a turn and step back right onto the zone. The joined states
        // must hold no second start, so the zone fires once.
        state = string.Concat(game.Run("wait 0.6"), game.Run("press left"), game.Run("wait 0.4"), game.Run("press left"),
            game.Run("wait 0.6"), game.Run("press right"), game.Run("wait 0.4"), game.Run("press right"), game.Run("wait 0.6"));
        Assert.DoesNotContain("DialogueHasStarted", state);

        game.Run("press r");
        // After r, the same walk starts the dialogue again, so reset re-arms the zone.
        Assert.Contains("DialogueHasStarted", WalkIntoTheDialogueZone(game));
    }

    [Fact]
    public void TheFinalLevelLoadsTheBadEndingWhenItsDialogueFinishesOrIsSkipped()
    {
        Game game = new Game("Level11");
        // Level11 plays its dialogue on load with no walk. The scene is still Level11 at 3.5 s and
        // has changed by 3.8 s, which brackets when the bad ending loads.
        Assert.True(Display.DialogueIsPlaying);
        game.Run("wait 3.5");
        Assert.Equal("Level11", SceneManager.loadedSceneName);
        game.Run("wait 0.3");
        Assert.Equal("Level11-Bad", SceneManager.loadedSceneName);

        game = new Game("Level11");
        // Escape skips the dialogue, and the scene has switched by the end of that single press
        // command.
        game.Run("press escape");
        Assert.Equal("Level11-Bad", SceneManager.loadedSceneName);
    }

    [Fact]
    public void TheEndCreditsPlayTheEndDialogueThenShowGameOverAndEscapeGoesToTheMenu()
    {
        Game game = new Game("Level11-Bad");
        Assert.True(Display.DialogueIsPlaying);
        Assert.Contains("charges shown: 0", game.State());
        Assert.Contains("game over text: hidden, esc hint: hidden", game.State());

        string state = game.Run("wait 3.3");
        Assert.Contains("DialogueHasFinished", state);
        Assert.Contains("game over text: shown, esc hint: shown", state);

        game.Run("press escape");
        Assert.Equal("SCN1_MainMenuScene", SceneManager.loadedSceneName);
    }

    [Fact]
    public void ADialogueDisplayedWhileAnotherPlaysStartsInItsPlaceAndFinishes()
    {
        Game game = new Game("Level11-Bad");
        game.Run("wait 1");
        // Redisplaying the dialogue one second into its run must still reach its finish and show
        // both end texts within the same 3.3 s that a fresh start needs.
        Display.DisplayDialogue(Display.CurrentDialogue);
        Assert.True(Display.DialogueIsPlaying);

        string state = game.Run("wait 3.3");
        Assert.Contains("DialogueHasFinished", state);
        Assert.Contains("game over text: shown, esc hint: shown", state);
    }
}
