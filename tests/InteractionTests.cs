using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Talking, the level scripts, pumps, powerups and blocks.</summary>
public class InteractionTests : GameTest
{
    /// <summary>
    /// Reads the text of the open dialog, or gives null when there is none. The searched name ends
    /// in "(Clone)" because the stub's Instantiate names each copy after its prefab plus that
    /// suffix. Find skips destroyed and inactive objects, so a frame that is gone or switched off
    /// reads as null.
    /// </summary>
    private static string Dialogue
    {
        get
        {
            GameObject frame = GameObject.Find("DialogFrame(Clone)");
            return frame == null ? null : frame.GetComponentInChildren<Text>().text;
        }
    }

    /// <summary>
    /// A component counts as shown when the SpriteRenderer on its own object is enabled; an object
    /// without one throws here instead of reading as hidden.
    /// </summary>
    private static bool Shown(Component component) { return component.GetComponent<SpriteRenderer>().enabled; }

    /// <summary>
    /// Being on the Triggers layer is what the tests below use to tell whether an object has been
    /// switched off after use.
    /// </summary>
    private static bool Interactable(Component component) { return component.gameObject.layer == LayerMask.NameToLayer("Triggers"); }

    /// <summary>
    /// Holds the button toward x and steps until the player reaches or passes it. The walk gives up
    /// after 300 frames, so a blocked or killed player cannot hang the test, and 30 more frames let
    /// the player come to rest. From x 0 toward 60, Right is held while x stays below 60.
    /// </summary>
    private static void WalkTo(Player player, float x)
    {
        string button = x > player.transform.position.x ? "Right" : "Left";
        Host.Hold(button);
        for (int i = 0; i < 300 && (button == "Right" ? player.transform.position.x < x : player.transform.position.x > x); i++)
            Host.Step();
        Host.Release(button);
        Frames(30);
    }

    [Fact]
    public void TalkingShowsTheMarkOpensTheLinesTurnsPagesAndHoldsThePlayer()
    {
        // The sign is moved to the NonCollide layer, so near it neither the talk mark nor a dialog
        // should appear, unlike near the SkeletonMan at 100.
        HintSign sign = null;
        Player player = LoadLevel("Level", p =>
        {
            Scenes.Interactable<SkeletonMan>("SkeletonMan", 100f, "SkeletonMan", "Hello.", "Bye.");
            sign = Scenes.Interactable<HintSign>("Sign", -200f, "Sign-Outdoor", "Read me.");
            sign.gameObject.layer = LayerMask.NameToLayer("NonCollide");
        });
        // The second renderer found is the talk mark, because the search lists the player's own
        // object before its children.
        SpriteRenderer mark = player.GetComponentsInChildren<SpriteRenderer>()[1];
        Frames(60);
        Assert.False(mark.enabled);
        WalkTo(player, 60f);
        Assert.True(mark.enabled);
        Press("Interact");
        Assert.Equal("Hello.", Dialogue);
        float x = player.transform.position.x;
        // Holding Right for 20 frames while a dialog is open must leave x unchanged, because
        // talking holds the player in place.
        Press("Right", 20);
        Assert.Equal(x, player.transform.position.x);
        // Jump turns to the second page, and Cancel then closes the dialog; the frames after each
        // press give the change time to take effect.
        Press("Jump");
        Assert.Equal("Bye.", Dialogue);
        Frames(10);
        Press("Cancel");
        Frames(5);
        Assert.Null(Dialogue);

        WalkTo(player, -200f);
        Assert.False(mark.enabled);
        Press("Interact");
        Assert.Null(Dialogue);
    }

    [Fact]
    public void BeginningWakesThePlayerAfterTheSkeletonMansWordsAndTheSignWarnsTheOtherWay()
    {
        // Loads the scenes that Scenes.Register adds instead of a built level, so the actors are
        // found by type.
        Scenes.Register();
        Application.LoadLevel("Beginning");
        Frames(2);
        Player player = Object.FindObjectsOfType<Player>()[0];
        SkeletonMan man = Object.FindObjectsOfType<SkeletonMan>()[0];
        HintSign sign = Object.FindObjectsOfType<HintSign>()[0];
        Animator animator = player.GetComponent<Animator>();
        // Holding Left for 40 frames must not move the player, who starts unconscious on the
        // ground at x 0.
        Press("Left", 40);
        Assert.True(animator.GetBool("Unconcious") && animator.GetBool("Grounded"));
        Assert.Equal(0f, player.transform.position.x);
        Assert.True(Shown(man) && !Shown(sign));
        // After 70 more frames the SkeletonMan speaks without being asked, and the expected text
        // keeps its rich-text colour tag as written.
        Frames(70);
        Assert.Equal("Nice to see <color=#800000ff>you</color> again!", Dialogue);
        // Two pages, each a Jump followed by a pause, end the talk. Twenty frames later the player
        // is awake, the man is gone and the sign, now talkable, has taken his place.
        Press("Jump");
        Frames(10);
        Press("Jump");
        Frames(20);
        Assert.False(animator.GetBool("Unconcious"));
        Assert.True(Shown(sign) && Interactable(sign) && !Shown(man));
        // Walking left to x -593 brings up the sign's warning without any Interact press.
        WalkTo(player, -593f);
        Assert.Equal("The other way!", Dialogue);
    }

    [Fact]
    public void FirstBloodAndRockabillyMoveOnToTheNextSkeletonMan()
    {
        LevelFirstBlood firstBlood = null;
        Player player = LoadLevel("FirstBlood", p =>
        {
            p.transform.position = new Vector3(-200f, 0f, 0f);
            firstBlood = new GameObject("Level", typeof(LevelFirstBlood)).GetComponent<LevelFirstBlood>();
            firstBlood.player = p;
            firstBlood.skeletonMan1 = Scenes.Interactable<SkeletonMan>("SkeletonMan1", 300f, null);
            firstBlood.skeletonMan2 = Scenes.Interactable<SkeletonMan>("SkeletonMan2", 400f, null);
        });
        // With the player starting at x -200, only the first SkeletonMan shows until the player
        // walks to x -47, which hands over to the second.
        Frames(60);
        Assert.True(Shown(firstBlood.skeletonMan1) && !Shown(firstBlood.skeletonMan2));
        WalkTo(player, -47f);
        Assert.True(!Shown(firstBlood.skeletonMan1) && Shown(firstBlood.skeletonMan2));

        LevelRockabilly rockabilly = null;
        player = LoadLevel("Rockabilly", p =>
        {
            rockabilly = new GameObject("Level", typeof(LevelRockabilly)).GetComponent<LevelRockabilly>();
            rockabilly.player = p;
            rockabilly.skeletonMan1 = Scenes.Interactable<SkeletonMan>("SkeletonMan1", 150f, null);
            rockabilly.skeletonMan2 = Scenes.Interactable<SkeletonMan>("SkeletonMan2", 300f, null);
            rockabilly.skeletonMan3 = Scenes.Interactable<SkeletonMan>("SkeletonMan3", 450f, null);
        });
        // Rockabilly works the same way with three men, moving on after walks to x 100 and then x
        // 240.
        Frames(60);
        WalkTo(player, 100f);
        Assert.True(!Shown(rockabilly.skeletonMan1) && Shown(rockabilly.skeletonMan2) && !Shown(rockabilly.skeletonMan3));
        WalkTo(player, 240f);
        Assert.True(!Shown(rockabilly.skeletonMan2) && Shown(rockabilly.skeletonMan3));
    }

    [Fact]
    public void SkeletonMenShowOneAtATimeInSequenceOrder()
    {
        SkeletonMan[] men = new SkeletonMan[4];
        Player player = LoadLevel("FreeFalling", p =>
        {
            // Men at 300, 150, 450 and 600 get orders 1, 0, -1 and 2.
            float[] places = { 300f, 150f, 450f, 600f };
            int[] orders = { 1, 0, -1, 2 };
            for (int i = 0; i < 4; i++)
            {
                men[i] = Scenes.Interactable<SkeletonMan>("SkeletonMan" + i, places[i], null);
                men[i].SequenceOrder = orders[i];
            }
            new GameObject("Level", typeof(LevelFreeFalling)).GetComponent<LevelFreeFalling>().player = p;
        });
        Frames(60);
        // At the start, the order-0 man at 150 and the order -1 man at 450 show. Walking to 100
        // moves on to order 1, and walking to 250 moves on to order 2, while the order -1 man
        // stays shown throughout.
        Assert.Equal(new[] { false, true, true, false }, men.Select(Shown));
        WalkTo(player, 100f);
        Assert.Equal(new[] { true, false, true, false }, men.Select(Shown));
        WalkTo(player, 250f);
        Assert.Equal(new[] { false, false, true, true }, men.Select(Shown));
    }

    [Fact]
    public void TheEndOfTheWorldSwapsTheSignForTheSkeletonManAfterTheFirstDeath()
    {
        LevelTheEndOfTheWorld level = null;
        LoadLevel("TheEndOfTheWorld", p =>
        {
            level = new GameObject("Level", typeof(LevelTheEndOfTheWorld)).GetComponent<LevelTheEndOfTheWorld>();
            level.skeletonMan1 = Scenes.Interactable<SkeletonMan>("SkeletonMan", 150f, null);
            level.hintSign1 = Scenes.Interactable<HintSign>("Sign", 150f, null);
        });
        Frames(60);
        Assert.True(Shown(level.hintSign1) && !Shown(level.skeletonMan1));
        // Reset counts as a death. Afterwards the sign at 150 must be hidden and off the Triggers
        // layer, and the SkeletonMan at the same spot shown and talkable.
        Press("Reset");
        Assert.True(!Shown(level.hintSign1) && !Interactable(level.hintSign1));
        Assert.True(Shown(level.skeletonMan1) && Interactable(level.skeletonMan1));
    }

    [Fact]
    public void LevelDucksKillUntilThePumpStopsThemAndADeathBringsThemBack()
    {
        LevelDuck level = null;
        DuckBlock duck = null;
        Player player = LoadLevel("Duck", p =>
        {
            duck = Trigger("Duck", 150f).AddComponent<DuckBlock>();
            level = new GameObject("Level", typeof(LevelDuck)).GetComponent<LevelDuck>();
            level.player = p;
            level.skeletonMan1 = Scenes.Interactable<SkeletonMan>("SkeletonMan", 300f, null);
            level.pump1 = Scenes.Interactable<Pump>("Pump", -100f, null);
            level.pump1.ActiveOnStart = true;
        });
        Frames(60);
        // Walking into the duck at 150 kills the player. The count is read here, not assumed to be
        // one, because WalkTo goes on holding Right until its cap if the player never gets past
        // 140; the later check compares against this exact number.
        WalkTo(player, 140f);
        int deaths = GameStats.Instance.GetDeaths()[0];
        Assert.True(deaths > 0);
        WalkTo(player, -80f);
        // Using the pump at -100 turns it off, takes the duck off the Triggers layer and hides the
        // SkeletonMan. Walking through 150 afterwards must cost no further death.
        Press("Interact");
        Frames(5);
        Assert.True(!level.pump1.IsActive && !Interactable(duck) && !Shown(level.skeletonMan1));
        WalkTo(player, 200f);
        Assert.Equal(deaths, GameStats.Instance.GetDeaths()[0]);
        // Reset brings back the active pump, the duck with its Activated flag and the shown
        // SkeletonMan.
        Press("Reset");
        Assert.True(level.pump1.IsActive && Interactable(duck) && duck.GetComponent<Animator>().GetBool("Activated"));
        Assert.True(Shown(level.skeletonMan1));
    }

    [Fact]
    public void Level731HandsShockUntilThePumpKillsThemThenTheExitShows()
    {
        Level731 level = null;
        Player player = LoadLevel("731", p =>
        {
            level = new GameObject("Level", typeof(Level731)).GetComponent<Level731>();
            level.player = p;
            level.deadHandsBlock = Trigger("DeadHands", 150f).AddComponent<DeadHandsBlock>();
            level.deadHandsBlock.killOnPumpActivation = true;
            level.pump1 = Scenes.Interactable<Pump>("Pump", -100f, null);
            level.pump1.ActiveOnStart = true;
            level.exitBlock = Scenes.Block("Exit", 900f, 0f, 10f, 10f).AddComponent<ExitBlock>();
            level.skeletonMan1 = Scenes.Interactable<SkeletonMan>("SkeletonMan1", 300f, null);
            level.skeletonMan2 = Scenes.Interactable<SkeletonMan>("SkeletonMan2", 400f, null);
            level.hintSign1 = Scenes.Interactable<HintSign>("Sign", 500f, null);
            level.gravityReversal1 = Trigger("GravityReversal", -400f).AddComponent<GravityReversal>();
            level.gravityReversal1.gameObject.AddComponent<SpriteRenderer>();
        });
        Frames(60);
        Assert.True(!level.exitBlock.gameObject.activeSelf && Shown(level.skeletonMan1) && !Shown(level.hintSign1));
        // Walking into the hands at 150 shocks the player: the Shocked float rises and the
        // player's AudioSource is at half volume.
        WalkTo(player, 150f);
        Assert.True(player.GetComponent<Animator>().GetFloat("Shocked") > 0f);
        Assert.Equal(0.5f, player.GetComponent<AudioSource>().volume);

        // With killOnPumpActivation set, using the pump kills the hands within 30 frames. That
        // shows the exit, brings up the "Good job." line and swaps the first SkeletonMan for the
        // sign.
        WalkTo(player, -80f);
        Press("Interact");
        Frames(30);
        Assert.True(level.deadHandsBlock.IsDead && level.exitBlock.gameObject.activeSelf);
        Assert.Equal("Good job.", Dialogue);
        Assert.True(Shown(level.hintSign1) && !Shown(level.skeletonMan1));

        // Putting the player straight onto the gravity reversal skips the walk and shows the
        // second SkeletonMan. After a jump, Reset puts the exit away again and shows the reversal.
        player.transform.position = level.gravityReversal1.transform.position;
        Frames(5);
        Assert.True(Shown(level.skeletonMan2));
        Press("Jump");
        Frames(10);
        Press("Reset");
        Assert.True(!level.exitBlock.gameObject.activeSelf && Shown(level.gravityReversal1));
    }

    [Fact]
    public void BossLevelEndsWithTheClosingWordsAndTheExplosion()
    {
        // Each track is added as a resource under Music/ with a 100-second clip, so that loading
        // it by that path finds a clip.
        foreach (string track in new[] { "Phantom from Space", "Neo Western", "Universal" })
            Host.AddResource("Music/" + track, new AudioClip { length = 100f });
        BossLevel boss = LoadBossLevel();
        Player player = boss.player;
        // The boss's opening line is up as soon as the level has loaded. Two pages and an Interact
        // then turn the boss green and bring the music to zero volume.
        Assert.Equal("Life is running away from you.", Dialogue);
        Frames(60);
        for (int page = 0; page < 2; page++)
        {
            Press("Jump");
            Frames(10);
        }
        Press("Interact");
        Assert.Equal(new Color(0f, 1f, 0f, 1f), boss.boss.GetComponent<SpriteRenderer>().color);
        Assert.Equal(0f, AudioHandler.Instance.GetComponent<AudioSource>().volume);
        // Holding Left for 20 frames still leaves the player at x 0 to one decimal place, so the
        // player is held after the Interact.
        Press("Left", 20);
        Assert.Equal(0f, player.transform.position.x, 1);
        Frames(50);
        Assert.Equal(". . .", Dialogue);
        for (int page = 0; page < 2; page++)
        {
            Press("Jump");
            Frames(10);
        }
        // 300 frames after the closing words: the explosion is opaque, its circle is scaled past
        // 2000, the player is unconscious and the Boss Effect particle system holds more than 100
        // particles. 300 more frames put the player on the credits, where Interact starts the
        // ending pump.
        Frames(300);
        Assert.Equal(1f, boss.explosion.color.a, 1);
        Assert.True(boss.explosionCircle.transform.localScale.x > 2000f);
        Assert.True(player.GetComponent<Animator>().GetBool("Unconcious"));
        Assert.True(GameObject.Find("Boss Effect").GetComponent<ParticleSystem>().particleCount > 100);
        Frames(300);
        Assert.Equal(player.transform.position, boss.credits.transform.position);
        Press("Interact");
        Assert.True(boss.endingPump.IsActive);
    }

    [Fact]
    public void PowerupsComeBackInTimeOrOnAResetAndGreenCreamKillsDeadHands()
    {
        ExtraJump drink = null;
        DeadHandsBlock hands = null;
        Player player = LoadLevel("Level", p =>
        {
            drink = Trigger("Alcohol", 100f).AddComponent<ExtraJump>();
            hands = Trigger("DeadHands", -300f).AddComponent<DeadHandsBlock>();
            // The green cream block overlaps the hands at -300, so they are already dead after 60
            // frames.
            Scenes.Block("GreenCream", -300f, -188f, 10f, 10f).GetComponent<BoxCollider2D>().isTrigger = true;
        });
        Frames(60);
        Assert.True(hands.IsDead);
        WalkTo(player, 100f);
        Assert.True(drink.GetComponent<Animator>().GetBool("Activated") && !Interactable(drink));
        // Staying away from the drink for 150 frames lets it come back on its own.
        WalkTo(player, 300f);
        Frames(150);
        Assert.True(!drink.GetComponent<Animator>().GetBool("Activated") && Interactable(drink));
        // The drink is taken again, and the cream is destroyed before Reset. Reset must then
        // return the drink at once and bring the hands back to life, since no cream is left to
        // kill them.
        WalkTo(player, 100f);
        Object.Destroy(GameObject.Find("GreenCream"));
        Press("Reset");
        Assert.True(!drink.GetComponent<Animator>().GetBool("Activated") && Interactable(drink));
        Assert.False(hands.IsDead);
    }
}
