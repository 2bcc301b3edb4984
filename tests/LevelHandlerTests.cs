using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Deaths that reset the level, exits, the main menu and the credits.</summary>
public class LevelHandlerTests : GameTest
{
    private static int Deaths { get { return GameStats.Instance.GetDeaths()[0]; } }

    [Fact]
    public void SpikesPutThePlayerBackCountTheDeathAndResetTheLevel()
    {
        DeadHandsBlock hands = null;
        ExtraJump drink = null;
        Pump pump = null;
        LevelRockabilly level = null;
        Player player = LoadLevel("Level", p =>
        {
            Trigger("Spikes", 200f);
            hands = Trigger("DeadHands", -400f).AddComponent<DeadHandsBlock>();
            drink = Trigger("Alcohol", -300f).AddComponent<ExtraJump>();
            pump = Scenes.Interactable<Pump>("Pump", -200f, null);
            level = new GameObject("Level", typeof(LevelRockabilly)).GetComponent<LevelRockabilly>();
            level.player = p;
            level.skeletonMan1 = Scenes.Interactable<SkeletonMan>("SkeletonMan1", 500f, null);
            level.skeletonMan2 = Scenes.Interactable<SkeletonMan>("SkeletonMan2", 600f, null);
            level.skeletonMan3 = Scenes.Interactable<SkeletonMan>("SkeletonMan3", 700f, null);
        });
        // Before the death, every resettable thing is put out of its starting state by hand: the
        // hands dead, the drink used, the pump toggled and the second SkeletonMan shown. The death
        // must undo all of it.
        Frames(60);
        hands.Death();
        drink.GetComponent<Animator>().SetBool("Activated", true);
        pump.Interact(player);
        level.skeletonMan2.GetComponent<SpriteRenderer>().enabled = true;

        // Walks right into the spikes at 200 for at most 120 frames, and stops on the first
        // counted death so no second death can follow.
        Host.Hold("Right");
        for (int i = 0; i < 120 && Deaths == 0; i++)
            Host.Step();
        Assert.Equal(1, Deaths);
        // The player goes back to the origin, and the on-screen Deaths text shows the new count.
        Assert.Equal(new Vector3(0f, 0f, 0f), player.transform.position);
        Assert.False(hands.IsDead);
        Assert.False(drink.GetComponent<Animator>().GetBool("Activated"));
        Assert.False(pump.IsActive);
        Assert.False(level.skeletonMan2.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("1", GameObject.Find("Deaths").GetComponent<Text>().text);
    }

    [Fact]
    public void ManyHazardsAtOnceCountOneDeath()
    {
        // All three hazards sit at x 0 under the player's start. The loop stops at the first
        // nonzero count, so reading 1 means they were counted once in that frame.
        LoadLevel("Level", p =>
        {
            Trigger("Spikes", 0f);
            Trigger("GreenCream", 0f);
            Trigger("Duck", 0f);
        });
        for (int i = 0; i < 120 && Deaths == 0; i++)
            Host.Step();
        Assert.Equal(1, Deaths);
    }

    [Fact]
    public void FallingOffEitherEdgeAndTheResetButtonKill()
    {
        // With the ground destroyed while the scene is built, the player falls off the bottom
        // within 70 frames.
        Player player = LoadLevel("Level", p => Object.Destroy(GameObject.Find("Ground")));
        Frames(70);
        Assert.Equal(1, Deaths);

        // The player is flipped and gravity reversed, which sends it off the top; that death also
        // puts gravity back to normal. Reset then counts as a third death.
        player.transform.position = new Vector3(0f, 300f, 0f);
        player.transform.localScale = new Vector3(1f, -1f, 1f);
        Runtime.ReverseGravity();
        Frames(45);
        Assert.Equal(2, Deaths);
        Assert.False(Runtime.IsGravityReversed);

        Press("Reset");
        Assert.Equal(3, Deaths);
    }

    [Fact]
    public void StopBlockOnlyPutsThePlayerBack()
    {
        DeadHandsBlock hands = null;
        Player player = LoadLevel("Level", p =>
        {
            // The StopBlock at 120 stops the walk short of it without a death, so the hands killed
            // by hand stay dead because no reset happened.
            Trigger("StopBlock", 120f).AddComponent<StopExitBlock>();
            hands = Trigger("DeadHands", -400f).AddComponent<DeadHandsBlock>();
        });
        Frames(60);
        hands.Death();
        Host.Hold("Right");
        Frames(40);
        Assert.True(player.transform.position.x < 120f);
        Assert.Equal(0, Deaths);
        Assert.True(hands.IsDead);
    }

    [Fact]
    public void ExitLoadsTheNextLevelBySceneSpellingAndSavesItButNotTheEndOfTheDemo()
    {
        // The exit overlaps the player's start, so it fires within one frame. The lower-case name
        // firstblood still loads FirstBlood, which is also saved as CurrentLevel.
        LoadLevel("Beginning", p => Trigger("ExitBlock", 0f, -20f).AddComponent<ExitBlock>().NextLevelName = "firstblood");
        Frames(1);
        Assert.Equal("FirstBlood", Application.loadedLevelName);
        Assert.Equal("FirstBlood", PlayerPrefs.GetString("CurrentLevel", "null"));

        // EndofDemo loads but is not saved, so the saved level stays FirstBlood.
        LoadLevel("Holocaust", p => Trigger("ExitBlock", 0f, -20f).AddComponent<ExitBlock>().NextLevelName = "EndofDemo");
        Frames(1);
        Assert.Equal("EndofDemo", Application.loadedLevelName);
        Assert.Equal("FirstBlood", PlayerPrefs.GetString("CurrentLevel", "null"));

        // Standard error is captured before LoadLevel because the exit fires during its two
        // frames. An exit with no NextLevelName writes the error, and the stream is then put back
        // on the console.
        StringWriter errors = new StringWriter();
        System.Console.SetError(errors);
        LoadLevel("Bar", p => Trigger("ExitBlock", 0f, -20f).AddComponent<ExitBlock>());
        System.Console.SetError(new StreamWriter(System.Console.OpenStandardError()) { AutoFlush = true });
        Assert.Contains("Could not fetch scene name", errors.ToString());
    }

    [Fact]
    public void MainMenuShowsContinueOnlyWithASaveAndAppliesTheSettings()
    {
        Scenes.Register();
        // The settings are saved before the menu loads so it reads them on start. Since no
        // CurrentLevel is saved, there is no Continue button. The SFX volume, never set, comes
        // back as 0.5, and "1024 x 768" becomes the screen's width and height.
        PlayerPrefs.SetFloat("MusicVolume", 0.3f);
        PlayerPrefs.SetString("Resolution", "1024 x 768");
        PlayerPrefs.SetInt("Fullscreen", 1);
        PlayerPrefs.SetInt("Deaths", 4);
        Application.LoadLevel("MainMenu");
        Frames(1);
        Assert.Null(GameObject.Find("Continue Button"));
        Assert.Equal(0.3f, AudioHandler.Instance.MusicVolume);
        Assert.Equal(0.5f, AudioHandler.Instance.SFXVolume);
        AudioSource music = AudioHandler.Instance.GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(4, GameStats.Instance.GetDeaths()[0]);
        Assert.Equal(1024, Screen.width);
        Assert.Equal(768, Screen.height);
        Assert.True(Screen.fullScreen);

        Object.FindObjectsOfType<Menu>()[0].NewGame();
        Frames(1);
        Assert.Equal("Beginning", Application.loadedLevelName);

        // With a saved level, the Continue button appears. Continue and Exit are called in the
        // same frame; after that frame the saved level Bar is loaded and the host has quit.
        PlayerPrefs.SetString("CurrentLevel", "Bar");
        Application.LoadLevel("MainMenu");
        Frames(1);
        Assert.NotNull(GameObject.Find("Continue Button"));
        Menu menu = Object.FindObjectsOfType<Menu>()[0];
        menu.Continue();
        menu.Exit();
        Frames(1);
        Assert.Equal("Bar", Application.loadedLevelName);
        Assert.True(Host.HasQuit);
    }

    [Fact]
    public void CreditsFadeSlideAndSkipThenReturnToTheMenu()
    {
        LevelCredits credits = null;
        // A joystick named "Pad" gives the start prompt, and a list holding only an empty name
        // gives the enter prompt.
        Host.JoystickNames = new[] { "Pad" };
        Host.AddScene("Credits", () =>
        {
            new GameObject("MenuText", typeof(Text));
            GameObject texts = new GameObject("FadeInTexts");
            new GameObject("Thanks", typeof(Text)).transform.SetParent(texts.transform);
            credits = new GameObject("Credits", typeof(LevelCredits)).GetComponent<LevelCredits>();
            credits.front = new GameObject("Front", typeof(BImage)).GetComponent<BImage>();
            credits.middle = new GameObject("Middle", typeof(BImage)).GetComponent<BImage>();
            credits.front.transform.position = new Vector3(-200f, 0f, 0f);
            credits.white = new GameObject("White", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        });
        Application.LoadLevel("Credits");
        Frames(2);
        Text prompt = GameObject.Find("MenuText").GetComponent<Text>();
        Text thanks = GameObject.Find("Thanks").GetComponent<Text>();
        Assert.Equal("Press start for Main Menu", prompt.text);
        // The thanks text starts transparent. After 70 frames the white is clear and the front
        // layer has moved only a little from x -200; after 6600 more frames both texts have fully
        // faded in.
        Assert.Equal(0f, thanks.color.a);
        Frames(70);
        Assert.Equal(0f, credits.white.color.a);
        Assert.InRange(credits.front.transform.position.x, -199.9f, -198f);
        Frames(6600);
        Assert.Equal(1f, thanks.color.a, 3);
        Assert.Equal(1f, prompt.color.a, 3);

        Host.JoystickNames = new[] { "" };
        // Reloading runs the scene recipe again, so credits now points to the new LevelCredits.
        // The first Submit skips to the end state, and the second returns to MainMenu.
        Application.LoadLevel("Credits");
        Frames(3);
        Assert.Equal("Press enter for Main Menu", GameObject.Find("MenuText").GetComponent<Text>().text);
        Press("Submit");
        Assert.Equal(1f, GameObject.Find("Thanks").GetComponent<Text>().color.a);
        Assert.Equal(0f, credits.front.transform.position.x);
        Assert.Equal(0f, credits.white.color.a);
        Press("Submit");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
