/*
 * Checks scene effects frame by frame through Game, plus two objects built directly: MovementOrbit
 * from plain node arrays, and MaterialFactory. Most tests load Level1, wait out the one-second
 * entrance, then sample positions, angles, line points or colours between commands, reaching
 * objects through Scenes. The wheel test reads numbers from the state text. The gizmo test runs a
 * scene-view pass with the gizmos command and matches strings in the format that Gizmos writes.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

/// <summary>
/// The enemy's patrol, the hazards' motion, the charges glow, the post-processing materials, the
/// example wheel and the gizmos.
/// </summary>
public class EffectsTests
{
    [Fact]
    public void TheEnemyPausesAtEachNodeMovesAtItsSpeedLoopsAndRestartsOnReset()
    {
        Game game = new Game("Level1");
        Transform enemy = GameObject.FindGameObjectWithTag("Enemy").transform;
        // The enemy is still on its first node at x = 2 at 0.4 s and about halfway to x = 4 at 0.8
        // s. It reaches 4 at 1.3 s and is halfway back at 1.96 s.
        game.Run("wait 0.4");
        Assert.True(enemy.position == new Vector3(2f, 0f, -1f));

        game.Run("wait 0.4");
        Assert.InRange(enemy.position.x, 2.9f, 3.1f);
        game.Run("wait 0.5");
        Assert.True(enemy.position == new Vector3(4f, 0f, -1f));
        game.Run("wait 0.66");
        Assert.InRange(enemy.position.x, 2.9f, 3.1f);

        // Reset and one frame put the enemy back on its first node.
        game.Run("press r");
        game.Run("wait 0.02");
        Assert.True(enemy.position == new Vector3(2f, 0f, -1f));
    }

    [Fact]
    public void AnInactiveNodeStaysInTheEnemysOrbit()
    {
        Game game = new Game("Level1");
        EnemyController enemy = GameObject.FindGameObjectWithTag("Enemy").GetComponent<EnemyController>();
        // The second node is deactivated before the orbit is rebuilt by PrepareLevel and
        // EnterLevel. The enemy still reaches (4, 0, -1) at 1.3 s as with every node active, so
        // the node stays a stop on the path.
        enemy.nodeCollectionManager.GetComponentsInChildren<NodeController>()[1].gameObject.SetActive(false);
        enemy.PrepareLevel();
        enemy.EnterLevel();
        game.Run("wait 1.3");
        Assert.True(enemy.transform.position == new Vector3(4f, 0f, -1f));
    }

    [Fact]
    public void AnOrbitInReverseTravelsBackAndNodeZeroWithNoPauseGivesAPosition()
    {
        Vector3[] nodes = { Vector3.zero, new Vector3(3f, 0f, 0f), new Vector3(0f, 4f, 0f) };
        MovementOrbit reverse = new MovementOrbit(1f, nodes, 0, new float[3], true, true);
        // With the last flag true, each call with 1 moves one unit from node 0 toward the last
        // node, (0, 4, 0), rather than node 1: first (0, 1, 0), then (0, 2, 0).
        Assert.True(reverse.GetCurrentPosition(1f) == new Vector3(0f, 1f, 0f));
        Assert.True(reverse.GetCurrentPosition(1f) == new Vector3(0f, 2f, 0f));

        MovementOrbit forward = new MovementOrbit(1f, nodes, 0, new float[3], true, false);
        Assert.True(forward.GetCurrentPosition(0f) == Vector3.zero);
        // 12 is the length of the closed loop through the three nodes, 3 + 5 + 4, so a call with
        // 12 ends a full lap back on node 0.
        Assert.True(forward.GetCurrentPosition(12f) == Vector3.zero);
    }

    [Fact]
    public void SawSpinsLightningBeamsReshapeDetectorLineFollowsAndSignFacesTheCamera()
    {
        Game game = new Game("Level1");
        game.Run("wait 1");
        // The expected angle is half a turn per second of game time, wrapped to 0 to 360 and
        // compared to one decimal place.
        Assert.Equal((Time.time * 360f * 0.5f) % 360f, Scenes.saw.GetComponent<SawController>().rotatingGameObject.transform.localEulerAngles.y, 1);

        LineRenderer[] beams = Scenes.lightningCube.GetComponentsInChildren<LineRenderer>();
        // Eight beams are parented to the cube and centred on it, with four points each. The first
        // point is the centre. The largest axis offset of the others is 0.2, 0.35 and 0.5, which
        // puts them on cubes of those half widths.
        Assert.Equal(8, beams.Length);
        Vector3 centre = beams[0].transform.position;
        Assert.True(centre == Scenes.lightningCube.transform.position && beams[0].transform.parent == Scenes.lightningCube.transform);
        Assert.Equal(4, beams[0].positionCount);
        Assert.True(beams[0].GetPosition(0) == centre);
        float[] halfWidths = { 0.2f, 0.35f, 0.5f };
        for (int i = 1; i < 4; i++)
        {
            Vector3 offset = beams[0].GetPosition(i) - centre;
            Assert.Equal(halfWidths[i - 1], Math.Max(Math.Abs(offset.x), Math.Max(Math.Abs(offset.y), Math.Abs(offset.z))), 3);
        }
        Vector3 point = beams[0].GetPosition(3);
        game.Run("wait 0.2");
        // The last point has moved after 0.2 s, so the beams are reshaped over time.
        Assert.True(point != beams[0].GetPosition(3));

        Scenes.detector.g2.transform.position = new Vector3(7f, 5f, 1f);
        game.Run("wait 0.02");
        // After moving the second object to (7, 5, 1) and running one frame, the line's x and z
        // follow it, and its upper end stops 0.1 below y = 5.
        Assert.True(Scenes.detector.lr.GetPosition(0) == new Vector3(7f, 2.1f, 1f) && Scenes.detector.lr.GetPosition(1) == new Vector3(7f, 4.9f, 1f));

        foreach (string command in new[] { "wait 0.02", "press c", "wait 1.2" })
        {
            game.Run(command);
            Vector3 toCamera = (Camera.main.transform.position - Scenes.sign.transform.position).normalized;
            // The sign's forward must be within 0.001 of the direction to the camera after a
            // frame, at the start of a camera switch, and after the 1.2 s transition.
            Assert.True(Vector3.Distance(Scenes.sign.transform.forward, toCamera) < 1e-3f);
        }
    }

    [Fact]
    public void BlinkingTextAlphaGoesUpAndDownBetweenZeroAndOne()
    {
        Game game = new Game("SCN1_MainMenuScene");
        float lowest = 1f;
        float highest = 0f;
        // 80 waits of 0.02 s is 1.6 s. The alpha must dip below 0.05 and rise above 0.95 within
        // that time.
        for (int i = 0; i < 80; i++)
        {
            game.Run("wait 0.02");
            lowest = Math.Min(lowest, Scenes.blinkingText.color.a);
            highest = Math.Max(highest, Scenes.blinkingText.color.a);
        }
        Assert.InRange(lowest, 0f, 0.05f);
        Assert.InRange(highest, 0.95f, 1f);
    }

    [Fact]
    public void EachChargesChangeFlashesTheGlowWhichFadesToZero()
    {
        Game game = new Game("Level1");
        game.Run("wait 1");
        ChargesDisplayController charges = GameObject.FindGameObjectWithTag("ChargesDisplayController").GetComponent<ChargesDisplayController>();
        Assert.Equal(0f, charges.chargesDisplayGlow.color.a);

        // A camera switch changes the charges. The glow is between 0.6 and 0.67 after 0.04 s,
        // between 0.2 and 0.4 at 0.44 s, and exactly 0 by 0.84 s.
        game.Run("press c");
        game.Run("wait 0.04");
        Assert.InRange(charges.chargesDisplayGlow.color.a, 0.6f, 0.67f);
        game.Run("wait 0.4");
        Assert.InRange(charges.chargesDisplayGlow.color.a, 0.2f, 0.4f);
        game.Run("wait 0.4");
        Assert.Equal(0f, charges.chargesDisplayGlow.color.a);
    }

    [Fact]
    public void MaterialFactoryGivesOneNamedMaterialPerShaderRefusesUnknownOnesAndDisposesThem()
    {
        MaterialFactory factory = new MaterialFactory();
        Material material = factory.Get("Unlit/Color");
        // The same shader name returns the same instance, named with a prefix and flagged
        // DontSave. An unknown shader throws ArgumentException.
        Assert.Same(material, factory.Get("Unlit/Color"));
        Assert.Equal("PostFX - Color", material.name);
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/No Such Shader"));

        factory.Dispose();
        // After Dispose the material compares equal to null, as a destroyed engine Object does,
        // and the next Get builds a new instance.
        Assert.True(material == null);
        Assert.NotSame(material, factory.Get("Unlit/Color"));
    }

    [Fact]
    public void HoldingUpOrDownSpinsTheWheelAndItsMotionAmountFollowsClamped()
    {
        Game game = new Game("ExampleWheel");
        string state = game.Run("hold 10 up");
        Assert.Equal(-4f, Scenes.wheel.angularVelocity.x, 3);
        // -4 maps to 0.040, so the amount is -0.01 times the x velocity. -100 would give 1.0 but
        // reads 0.250, the clamp, and the reversed spin reads the negative limit.
        Assert.Contains("_MotionAmount 0.040", state);

        state = game.Run("hold 300 up");
        Assert.Equal(-100f, Scenes.wheel.angularVelocity.x, 3);
        Assert.Contains("_MotionAmount 0.250", state);

        state = game.Run("hold 500 down");
        Assert.True(Scenes.wheel.angularVelocity.x > 0f);
        Assert.Contains("_MotionAmount -0.250", state);
    }

    [Fact]
    public void ASceneViewPassDrawsTheTriggerBoxesAndTheJumpMarker()
    {
        Game game = new Game("Level1");
        game.Run("wait 1");
        // The expected strings are a yellow one-unit box at (6, 0.5, 0), a translucent red 16 by 1
        // by 6 box below the level, and a blue line from (0, 1, 0) to (0, 1, -2) ending in a small
        // red cube.
        string drawn = game.Run("gizmos");
        Assert.Contains("cube (6.00, 0.50, 0.00) size (1.00, 1.00, 1.00) RGBA(1.00, 1.00, 0.00, 0.75)", drawn);
        Assert.Contains("cube (2.00, -3.50, 0.00) size (16.00, 1.00, 6.00) RGBA(1.00, 0.00, 0.00, 0.25)", drawn);
        Assert.Contains("line (0.00, 1.00, 0.00) to (0.00, 1.00, -2.00) RGBA(0.00, 0.00, 1.00, 1.00)", drawn);
        Assert.Contains("cube (0.00, 1.00, -2.00) size (0.20, 0.20, 0.20) RGBA(1.00, 0.00, 0.00, 1.00)", drawn);
    }
}
