/*
 * Tests stats stored in PlayerPrefs and shown on the death counter, the particle effects for jumps
 * and deaths, and recorded key input replayed in a reloaded level while a dialogue is open. Each
 * test loads a level and advances frames through GameTest.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Saved stats and the death counter, particle effects and key replays.</summary>
public class StatsTests : GameTest
{
    [Fact]
    public void StatsAreSavedAndShownOnTheDeathCounter()
    {
        // Deaths starts at 5, AddDeath makes 6 and the Reset death makes 7; the jump and drink
        // counts each reach 1.
        PlayerPrefs.SetInt("Deaths", 5);
        GameStats.Instance.AddDeath();
        Player player = LoadLevel("Level", p => { });
        Text[] texts = GameObject.Find("DeathImage").GetComponentsInChildren<Text>();
        // A custom colour on the second text shows that fading changes only the alpha.
        texts[1].color = new Color(1f, 0f, 0f, 1f);
        GameStats.Instance.AddJump();
        GameStats.Instance.AddDrink();
        Press("Reset");
        Assert.Equal(7, PlayerPrefs.GetInt("Deaths", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Jumps", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Drinks", 0));
        Assert.Equal(new[] { "7", "1" }, new[] { texts[0].text, texts[1].text });

        // Moving the player to (-600,300) must halve the counter's alpha while each text keeps its
        // own colour.
        player.transform.position = new Vector3(-600f, 300f, 0f);
        Frames(1);
        Assert.Equal(0.5f, GameObject.Find("DeathImage").GetComponent<Image>().color.a);
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), texts[1].color);
        Assert.Equal(new Color(1f, 1f, 1f, 0.5f), texts[0].color);

        PlayerPrefs.SetInt("Deaths", 2);
        // LoadStats rereads PlayerPrefs, so the first entry of GetDeaths follows the stored value
        // of 2.
        GameStats.Instance.LoadStats();
        Assert.Equal(2, GameStats.Instance.GetDeaths()[0]);
    }

    [Fact]
    public void JumpsAndDeathsEmitTheirEffectsWhereTheyHappen()
    {
        Player player = LoadLevel("Level", p => { });
        Frames(60);
        Press("Jump");
        Transform effect = GameObject.Find("Jump Effect").transform;
        // The jump effect must appear at the player's feet, 10 units below y=-176, and emit 10
        // particles.
        Assert.Equal(new Vector3(0f, -186f, 0f), effect.position);
        Assert.Equal(10, effect.GetComponent<ParticleSystem>().particleCount);
        // Kill(null) must emit nothing, while a kill with a GameObject emits 7 particles at the
        // player's position.
        player.Kill(null);
        Frames(1);
        ParticleSystem death = GameObject.Find("Death Effect").GetComponent<ParticleSystem>();
        Assert.Equal(0, death.particleCount);
        player.transform.position = new Vector3(50f, 0f, 0f);
        player.Kill(player.gameObject);
        Assert.Equal(7, death.particleCount);
        Assert.Equal(new Vector3(50f, 0f, 0f), death.transform.position);
    }

    [Fact]
    public void KeysHeldWhileRecordingMoveThePlayerOnReplayDuringADialogue()
    {
        LoadLevel("Level", p => { });
        Frames(30);
        // D is held from frame 30 to 60 of this run, which is what the replay run repeats.
        Host.Hold(KeyCode.D);
        Frames(30);
        Host.Release(KeyCode.D);
        Frames(30);

        // In replay, the recorded key must move the player even while a dialogue is open: still at
        // x=0 after 25 frames, past 50 later on, and stopped once the key's release is replayed.
        Player.IsReplayActive = true;
        Player player = LoadLevel("Level", p => { });
        DialogueHandler.GetInstance().CreateDialogue(new System.Collections.Generic.List<string> { "Wait." }, new System.Collections.Generic.List<string> { "SkeletonMan" });
        Frames(25);
        Assert.Equal(0f, player.transform.position.x);
        Frames(35);
        Assert.True(player.transform.position.x > 50f);
        Frames(60);
        Assert.Equal(0f, player.GetController().Velocity.x, 1);
    }
}
