/*
 * Each test builds a fresh Game on the main menu scene and drives it with text commands through
 * Run, which returns the shown state as text. Results are checked in that text, in the scene name
 * SceneManager reports as loaded, in the blinking text's alpha, and in the game's HasQuit flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The main menu's panels, starting a level from it, and quitting.
/// </summary>
public class MenuTests
{
    [Fact]
    public void MenuOpensOnTheMainPanelAndEachButtonShowsItsPanelUntilBack()
    {
        Game game = new Game("SCN1_MainMenuScene");
        Assert.Contains("panel: MainPanel", game.State());

        // Back is clicked inside the loop, so every button is tried from the main panel.
        foreach ((string button, string panel) in new[] { ("LevelSelect", "LevelSelectPanel"), ("HowToPlay", "HowToPlayPanel"), ("Credits", "CreditsPanel") })
        {
            string shown = game.Run("click " + button);
            Assert.Contains("panel: " + panel, shown);
            Assert.DoesNotContain("panel: MainPanel", shown);
            Assert.Contains("panel: MainPanel", game.Run("click Back"));
        }

        // The alpha is sampled before a 0.3 second wait and must differ after it, so the text's
        // opacity changes over time.
        float alpha = Scenes.blinkingText.color.a;
        game.Run("wait 0.3");
        Assert.NotEqual(alpha, Scenes.blinkingText.color.a);
    }

    [Fact]
    public void NewGameAndLevelButtonsLoadTheirScenesButAnUnknownSceneIsRefused()
    {
        new Game("SCN1_MainMenuScene").Run("click NewGame");
        Assert.Equal("Level1", SceneManager.loadedSceneName);

        Game game = new Game("SCN1_MainMenuScene");
        game.Run("click LevelSelect");
        game.Run("click Level11");
        Assert.Equal("Level11", SceneManager.loadedSceneName);

        game = new Game("SCN1_MainMenuScene");
        game.Run("click LevelSelect");
        // Pointing the Level1 button at Level99 makes the click request an unknown scene, which
        // must leave the menu scene loaded and the level select panel still open.
        GameObject.Find("Level1").GetComponent<GenericButtonEventRaiser>().secondaryMessage = "Level99";
        string state = game.Run("click Level1");
        Assert.Equal("SCN1_MainMenuScene", SceneManager.loadedSceneName);
        Assert.Contains("panel: LevelSelectPanel", state);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Game game = new Game("SCN1_MainMenuScene");
        game.Run("click Quit");
        // Quitting is seen through HasQuit, and the test process keeps running.
        Assert.True(game.HasQuit);
    }
}
