/*
 * Checks KeyboardInput: single frames run through Application.RunFrame for the clear-key
 * properties, which hold only for the one key held alone, and Game for the keys text.
 */
using UnityEngine;
using Xunit;

// The stand-in keeps global state (the loaded scene, time, input), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class KeyboardInputTests
{
    [Fact]
    public void OneKeyHeldAloneIsClear()
    {
        Application.RunFrame(0.02f, KeyCode.LeftArrow);

        Assert.True(KeyboardInput.ClearLeftArrowKey);
        Assert.False(KeyboardInput.ClearRightArrowKey);
    }

    [Fact]
    public void TwoKeysHeldTogetherAreNotClear()
    {
        Application.RunFrame(0.02f, KeyCode.LeftArrow, KeyCode.Space);

        Assert.False(KeyboardInput.ClearLeftArrowKey);
        Assert.False(KeyboardInput.ClearJumpKey);
    }

    [Fact]
    public void KeysAsTextShowTheKeysHeldInTheFrame()
    {
        Game game = new Game("SCN1_MainMenuScene");
        // Capital letters mark the keys held in the frame: left and space show L and J, up and c
        // show U and C.
        Assert.Contains("keys: udLrJc", game.Run("hold 1 left space"));
        Assert.Contains("keys: UdlrjC", game.Run("hold 1 up c"));
    }
}
