/*
 * Tests the player's movement by loading a level, pressing or holding named inputs for set frame
 * counts through the GameTest host, and then checking velocity, position, scale and the saved jump
 * count. Each test passes LoadLevel a setup callback that adds blocks, triggers or layers before
 * play starts. The boss-level test steps the camera in tenth-of-a-second ticks while pinning the
 * player to it, and records each change in scrolling speed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Running, jumping, landing, gravity and the boss level's scrolling camera.</summary>
public class MovementTests : GameTest
{
    /// <summary>
    /// Reads the jump counter stored in PlayerPrefs, or 0 when none is stored, so tests count jumps
    /// by what was saved.
    /// </summary>
    private static int Jumps { get { return PlayerPrefs.GetInt("Jumps", 0); } }

    [Fact]
    public void RunningSpeedsUpFasterOnTheGroundAndTurnsThePlayer()
    {
        Player player = LoadLevel("Level", p => { });
        CharacterController2D controller = player.GetController();
        // Six frames of input right after loading, before the settling frames, measure airborne
        // acceleration; the same six frames once grounded must reach a higher speed.
        Press("Right", 6);
        float airSpeed = controller.Velocity.x;
        Frames(60);
        Press("Right", 6);
        Assert.True(controller.Velocity.x > airSpeed);
        Press("Right", 60);
        // After sixty more frames of holding right, the speed must have levelled off between 240
        // and 250.
        Assert.InRange(controller.Velocity.x, 240f, 250f);
        Assert.True(player.transform.localScale.x > 0f);

        // A half-strength left axis must reverse the velocity and make localScale.x negative,
        // which is how the facing is checked.
        Host.Hold("Horizontal", -0.5f);
        Frames(30);
        Assert.True(controller.Velocity.x < 0f && player.transform.localScale.x < 0f);
        // At -0.2 the velocity must fall to between -1 and 0, so an axis this weak does not keep
        // the player running.
        Host.Hold("Horizontal", -0.2f);
        Frames(30);
        Assert.InRange(controller.Velocity.x, -1f, 0f);
    }

    [Fact]
    public void HeldJumpGoesHigherThanATap()
    {
        Player player = LoadLevel("Level", p => { });
        Frames(60);
        // Both peaks start far below any reachable height, so the first Max takes the real
        // position.
        float[] peaks = { -1000f, -1000f };
        for (int held = 0; held < 2; held++)
        {
            Host.Hold("Jump");
            for (int i = 0; i < 90; i++)
            {
                Host.Step();
                // With held at 0 the jump is released on the first stepped frame, which is a tap;
                // with held at 1 it is released after 15 frames.
                if (i == held * 15)
                    Host.Release("Jump");
                peaks[held] = Mathf.Max(peaks[held], player.transform.position.y);
            }
        }
        // The held jump must peak more than 10 units above the tap.
        Assert.True(peaks[1] > peaks[0] + 10f);
    }

    [Fact]
    public void OneAirJumpThenOneMoreAfterADrinkAndLandingRefills()
    {
        // The trigger block named Alcohol at x=-300 is the drink the player is moved onto later.
        Player player = LoadLevel("Level", p => Scenes.Block("Alcohol", -300f, 0f, 20f, 20f).AddComponent<Animator>());
        GameObject.Find("Alcohol").GetComponent<BoxCollider2D>().isTrigger = true;
        Frames(60);
        // Three quick presses give a ground jump and one air jump; the third press is refused, so
        // the counter stays at 2.
        for (int press = 0; press < 3; press++)
        {
            Press("Jump", 3);
            Frames(2);
        }
        Assert.Equal(2, Jumps);
        Frames(120);
        Assert.True(player.GetController().isGrounded);
        // After landing, two presses use the ground and air jumps (counter 4); touching the drink
        // grants one more, so the fifth press counts and the player rises.
        Press("Jump", 3);
        Frames(2);
        Press("Jump", 3);
        Frames(2);
        player.transform.position = new Vector3(-300f, 0f, 0f);
        Press("Jump", 3);
        Assert.Equal(5, Jumps);
        Assert.True(player.GetController().Velocity.y > 0f);
    }

    [Fact]
    public void DownWithJumpDropsThroughAOneWayPlatform()
    {
        // The ledge is on the OneWayPlatform layer, so the player settles on it at y=-66.
        Player player = LoadLevel("Level", p => Scenes.Block("Ledge", 0f, -100f, 200f, 20f).layer = LayerMask.NameToLayer("OneWayPlatform"));
        Frames(60);
        Assert.Equal(-66f, player.transform.position.y, 1);
        Host.Hold("Down");
        // Jump pressed while Down is held drops the player to the ground at -176 without counting
        // a jump.
        Press("Jump");
        Host.Release("Down");
        Frames(60);
        Assert.Equal(-176f, player.transform.position.y, 1);
        Assert.Equal(0, Jumps);
    }

    [Fact]
    public void FallingLandsOnTheGroundAndWallsStopTheRun()
    {
        // The wall must stop the run at x=74, short of the wall block placed at x=100.
        Player player = LoadLevel("Level", p => Scenes.Block("Wall", 100f, -150f, 20f, 100f));
        Frames(60);
        Assert.Equal(-176f, player.transform.position.y, 1);
        Assert.True(player.GetComponent<Animator>().GetBool("Grounded"));
        Press("Right", 60);
        Assert.Equal(74f, player.transform.position.x, 1);
    }

    [Fact]
    public void GravityReversalFlipsThePlayerOntoTheCeilingUntilDeath()
    {
        Player player = LoadLevel("Level", p =>
        {
            Scenes.Block("Ceiling", 0f, 220f, 1800f, 40f);
            // The falling player passes through this trigger, which reverses gravity and carries
            // the player up to the underside of the ceiling at y=176, grounded and upside down.
            Scenes.Block("GravityReversal", 0f, -100f, 20f, 20f).AddComponent<SpriteRenderer>();
            GameObject.Find("GravityReversal").AddComponent<GravityReversal>().GetComponent<BoxCollider2D>().isTrigger = true;
        });
        Frames(150);
        Assert.True(Runtime.IsGravityReversed);
        Assert.True(player.transform.localScale.y < 0f);
        Assert.Equal(176f, player.transform.position.y, 1);
        Assert.True(player.GetController().isGrounded);
        // Reset puts gravity and the y scale back to normal.
        Press("Reset");
        Assert.False(Runtime.IsGravityReversed);
        Assert.True(player.transform.localScale.y > 0f);

        // A player that starts with negative y scale must also end on the ceiling without touching
        // any reversal trigger.
        player = LoadLevel("Upside", p =>
        {
            Scenes.Block("Ceiling", 0f, 220f, 1800f, 40f);
            p.transform.localScale = new Vector3(1f, -1f, 1f);
        });
        Frames(60);
        Assert.Equal(176f, player.transform.position.y, 1);
    }

    [Fact]
    public void BossLevelCameraScrollsThroughTheCheckpointsAndWaitsAgainAfterADeath()
    {
        BossLevel boss = LoadBossLevel();
        Player player = boss.player;
        CameraController2D camera = boss.mainCamera.GetComponent<CameraController2D>();
        Frames(60);
        Assert.False(camera.IsScrolling);

        List<Vector3> speeds = new List<Vector3>();
        // Moving the player to x=100 starts the scroll that was idle until now.
        player.transform.position = new Vector3(100f, -176f, 0f);
        for (int i = 0; i < 1000; i++)
        {
            Host.Step(0.1f);
            Vector3 speed = new Vector3(camera.ScrollingSpeedX, camera.ScrollingSpeedY, 0f);
            // Only changes are recorded, so the list holds the sequence of distinct speeds: up 45,
            // right 250, up 40, right 65, then stop.
            if (speeds.Count == 0 || !speeds[speeds.Count - 1].Equals(speed))
                speeds.Add(speed);
            // Keeps the player at the camera's x and y, with the +10 offset putting the player at
            // z=0, so the scroll never leaves the player behind.
            player.transform.position = boss.mainCamera.transform.position + new Vector3(0f, 0f, 10f);
        }
        Assert.Equal(new[] { new Vector3(0f, 45f, 0f), new Vector3(250f, 0f, 0f), new Vector3(0f, 40f, 0f), new Vector3(65f, 0f, 0f), Vector3.zero }, speeds);
        Assert.True(boss.mainCamera.transform.position.x >= 2560f && boss.mainCamera.transform.position.y >= 2160f);

        // After a death the camera must return to (0,0,-10) and stay still until the player moves
        // it on again.
        Press("Reset");
        Frames(60);
        Assert.False(camera.IsScrolling);
        Assert.Equal(new Vector3(0f, 0f, -10f), boss.mainCamera.transform.position);
    }
}
