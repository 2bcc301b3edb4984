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
}
