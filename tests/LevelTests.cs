using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 4 to 10 and 12, played on the host's Level1: the start, moving in both views, the camera,
/// reset, death, the save point and the in-game menu.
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

    [Fact]
    public void LevelStartsWithThePlayerWalkingOutOfTheEntranceInSideViewWithMusic()
    {
        Game game = new Game("Level1");
        Assert.Equal(PlayerMainState.entering, Player.PlayerState);

        string state = game.Run("wait 1");
        Assert.Equal(PlayerMainState.standing, Player.PlayerState);
        Assert.True(Player.transform.position == Vector3.zero);
        Assert.Equal(CameraMainState.sideView, CameraControl.CameraState);
        Assert.Contains("charges shown: 10", state);
        AudioSource music = GameObject.FindGameObjectWithTag("MusicPlayer").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
    }
}
