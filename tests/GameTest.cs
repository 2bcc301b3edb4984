using System;
using UnityEngine;
using Xunit;

// The stand-in engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine, with the example's prefabs and no save.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Runtime.ResetGravity(false);
        Runtime.IsEnding = false;
        Player.IsReplayActive = false;
        Scenes.AddPrefabs();
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Step();
    }

    /// <summary>Loads a scene made of the level basics and what build adds, and starts it.</summary>
    protected static Player LoadLevel(string name, Action<Player> build)
    {
        Player player = null;
        Host.AddScene(name, () => build(player = Scenes.BuildLevelBasics()));
        Application.LoadLevel(name);
        Frames(2);
        return player;
    }

    /// <summary>Holds a button for a number of frames, then lets it go for a frame.</summary>
    protected static void Press(string button, int frames = 1)
    {
        Host.Hold(button);
        Frames(frames);
        Host.Release(button);
        Frames(1);
    }

    /// <summary>A trigger with an Animator, standing on the ground at x unless y is given.</summary>
    protected static GameObject Trigger(string name, float x, float y = -188f)
    {
        GameObject trigger = Scenes.Block(name, x, y, 40f, 24f);
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        trigger.layer = LayerMask.NameToLayer("Triggers");
        trigger.AddComponent<Animator>();
        return trigger;
    }

    /// <summary>The boss level, its ending pump beside the player and a SkeletonMan at x 100.</summary>
    protected static BossLevel LoadBossLevel()
    {
        BossLevel boss = null;
        LoadLevel("Boss", p =>
        {
            boss = new GameObject("Level", typeof(BossLevel)).GetComponent<BossLevel>();
            boss.player = p;
            boss.mainCamera = GameObject.Find("Main Camera").GetComponent<MainCamera>();
            boss.endingPump = Scenes.Interactable<Pump>("Pump", 30f, null);
            boss.credits = Trigger("Credits", 900f).AddComponent<ExitBlock>();
            boss.credits.gameObject.AddComponent<SpriteRenderer>();
            boss.boss = Scenes.Interactable<SkeletonMan>("Boss", 900f, null);
            boss.boss.SequenceOrder = -1;
            boss.explosion = new GameObject("Explosion", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            boss.explosion.color = new Color(1f, 1f, 1f, 0f);
            boss.explosionCircle = new GameObject("Circle");
            Scenes.Interactable<SkeletonMan>("SkeletonMan", 100f, null);
        });
        return boss;
    }
}
