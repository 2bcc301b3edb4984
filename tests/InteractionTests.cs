using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Talking, the level scripts, pumps, powerups and blocks.</summary>
public class InteractionTests : GameTest
{
    private static string Dialogue
    {
        get
        {
            GameObject frame = GameObject.Find("DialogFrame(Clone)");
            return frame == null ? null : frame.GetComponentInChildren<Text>().text;
        }
    }

    private static bool Shown(Component component) { return component.GetComponent<SpriteRenderer>().enabled; }

    private static bool Interactable(Component component) { return component.gameObject.layer == LayerMask.NameToLayer("Triggers"); }

    private static T Trigger<T>(string name, float x) where T : Component
    {
        GameObject gameObject = Scenes.Block(name, x, -188f, 40f, 24f);
        gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        gameObject.layer = LayerMask.NameToLayer("Triggers");
        gameObject.AddComponent<Animator>();
        return gameObject.AddComponent<T>();
    }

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
        HintSign sign = null;
        Player player = LoadLevel("Level", p =>
        {
            Scenes.Interactable<SkeletonMan>("SkeletonMan", 100f, "SkeletonMan", "Hello.", "Bye.");
            sign = Scenes.Interactable<HintSign>("Sign", -200f, "Sign-Outdoor", "Read me.");
            sign.gameObject.layer = LayerMask.NameToLayer("NonCollide");
        });
        SpriteRenderer mark = player.GetComponentsInChildren<SpriteRenderer>()[1];
        Frames(60);
        Assert.False(mark.enabled);
        WalkTo(player, 60f);
        Assert.True(mark.enabled);
        Press("Interact");
        Assert.Equal("Hello.", Dialogue);
        float x = player.transform.position.x;
        Press("Right", 20);
        Assert.Equal(x, player.transform.position.x);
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
        Scenes.Register();
        Application.LoadLevel("Beginning");
        Frames(2);
        Player player = Object.FindObjectsOfType<Player>()[0];
        SkeletonMan man = Object.FindObjectsOfType<SkeletonMan>()[0];
        HintSign sign = Object.FindObjectsOfType<HintSign>()[0];
        Animator animator = player.GetComponent<Animator>();
        Press("Left", 40);
        Assert.True(animator.GetBool("Unconcious") && animator.GetBool("Grounded"));
        Assert.Equal(0f, player.transform.position.x);
        Assert.True(Shown(man) && !Shown(sign));
        Frames(70);
        Assert.Equal("Nice to see <color=#800000ff>you</color> again!", Dialogue);
        Press("Jump");
        Frames(10);
        Press("Jump");
        Frames(20);
        Assert.False(animator.GetBool("Unconcious"));
        Assert.True(Shown(sign) && Interactable(sign) && !Shown(man));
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
        Press("Reset");
        Assert.True(!Shown(level.hintSign1) && !Interactable(level.hintSign1));
        Assert.True(Shown(level.skeletonMan1) && Interactable(level.skeletonMan1));
    }
}
