// The scenes and prefabs that the start needs, built in code as Unity would load them from the
// project's assets: the prefabs that the code loads, the main menu and the first level. Art and
// sound are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly string[] SceneNames = { "MainMenu", "Beginning", "FirstBlood" };

    // What each main menu button calls, as its OnClick is set in the scene.
    public static readonly Dictionary<string, Action<Menu>> Buttons = new Dictionary<string, Action<Menu>>
    {
        { "Continue Button", menu => menu.Continue() },
        { "New Game Button", menu => menu.NewGame() },
        { "Exit Button", menu => menu.Exit() },
    };

    public static void Register()
    {
        AddPrefabs();
        Host.AddScene("MainMenu", BuildMainMenu);
        Host.AddScene("Beginning", BuildBeginning);
    }

    public static void AddPrefabs()
    {
        Host.AddPrefab("Prefabs/AudioHandler", () =>
        {
            GameObject handler = new GameObject("AudioHandler", typeof(AudioSource));
            handler.AddComponent<AudioHandler>();
            return handler;
        });
        Host.AddPrefab("Prefabs/DialogFrame", () =>
        {
            GameObject frame = new GameObject("DialogFrame", typeof(RectTransform));
            Child(frame, new GameObject("Text", typeof(RectTransform), typeof(Text)));
            Child(frame, new GameObject("DialogPortrait", typeof(RectTransform), typeof(Image)));
            return frame;
        });
        Host.AddPrefab("Prefabs/ParticleEffectHandler", () =>
        {
            GameObject handler = new GameObject("ParticleEffectHandler", typeof(ParticleEffectHandler));
            foreach (string effect in new[] { "Jump Effect", "Death Effect", "Boss Effect" })
                Child(handler, new GameObject(effect, typeof(ParticleSystem)));
            return handler;
        });
        Host.AddResource("Textures/Characters/portraits_atlas", new Sprite { name = "SkeletonMan" }, new Sprite { name = "Sign-Outdoor" });
    }

    public static void BuildMainMenu()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        foreach (string button in Buttons.Keys)
            Child(canvas, new GameObject(button, typeof(RectTransform), typeof(Image)));
        new GameObject("MainMenu", typeof(MainMenu)).GetComponent<MainMenu>().FirstLevelName = "Beginning";
        new GameObject("SceneNames", typeof(ReadSceneNames)).GetComponent<ReadSceneNames>().scenes = SceneNames;
    }

    /// <summary>
    /// The first level: the player falls onto the ground, where the SkeletonMan greets it; a sign
    /// stands to the left, spikes and the exit to the right.
    /// </summary>
    public static void BuildBeginning()
    {
        Player player = BuildLevelBasics();
        SkeletonMan skeletonMan = Interactable<SkeletonMan>("SkeletonMan", 80f, "SkeletonMan", "Go right. Jump the spikes.");
        skeletonMan.SequenceOrder = -1;
        HintSign hintSign = Interactable<HintSign>("HintSign", -60f, "Sign-Outdoor", "Exit: this way ->");
        Block("Spikes", 300f, -188f, 40f, 24f).AddComponent<Spikes>().GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject exit = Block("ExitBlock", 600f, -168f, 32f, 64f);
        exit.AddComponent<ExitBlock>().NextLevelName = "FirstBlood";
        exit.GetComponent<BoxCollider2D>().isTrigger = true;

        LevelBeginning level = new GameObject("Level", typeof(LevelBeginning)).GetComponent<LevelBeginning>();
        level.player = player;
        level.mainCamera = GameObject.Find("Main Camera").GetComponent<MainCamera>();
        level.skeletonMan1 = skeletonMan;
        level.hintSign1 = hintSign;
    }

    /// <summary>
    /// What every level holds: camera, canvas and its UI, the dialogue and text handlers, the
    /// player at (0, 0) and the ground under it, with its top at y -200.
    /// </summary>
    public static Player BuildLevelBasics()
    {
        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(MainCamera), typeof(CameraController2D));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.GetComponent<Camera>().orthographicSize = 360f;

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        GameObject deathImage = Child(canvas, new GameObject("DeathImage", typeof(RectTransform), typeof(Image)));
        Child(deathImage, new GameObject("Deaths", typeof(RectTransform), typeof(Text)));
        Child(deathImage, new GameObject("LevelDeaths", typeof(RectTransform), typeof(Text)));
        GameObject pauseMenu = Child(canvas, new GameObject("PauseMenu", typeof(RectTransform), typeof(CanvasGroup)));
        pauseMenu.tag = "PauseMenu";
        pauseMenu.GetComponent<CanvasGroup>().alpha = 0f;
        Child(canvas, new GameObject("LevelChangeTitle", typeof(RectTransform), typeof(Text), typeof(CanvasGroup)));
        Child(canvas, new GameObject("LevelChangeBackground", typeof(RectTransform), typeof(Image)));
        new GameObject("DialogueHandler", typeof(DialogueHandler));
        new GameObject("TextHandler", typeof(TextHandler));
        new GameObject("SceneNames", typeof(ReadSceneNames)).GetComponent<ReadSceneNames>().scenes = SceneNames;

        GameObject player = Block("Player", 0f, 0f, 32f, 48f);
        player.tag = "Player";
        Child(player, new GameObject("InteractionMark", typeof(SpriteRenderer)));
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<SpriteRenderer>();
        Player playerScript = player.AddComponent<Player>();
        playerScript.MaxSpeed = 250f;
        playerScript.MaxFallSpeed = 700f;
        playerScript.SpeedAccelerationOnGround = 60f;
        playerScript.SpeedAccelerationInAir = 30f;

        Block("Ground", 0f, -220f, 1800f, 40f);
        return playerScript;
    }

    /// <summary>An object with a box collider of the given size, centred at (x, y).</summary>
    public static GameObject Block(string name, float x, float y, float width, float height)
    {
        GameObject block = new GameObject(name, typeof(BoxCollider2D));
        block.transform.position = new Vector3(x, y, 0f);
        block.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        return block;
    }

    /// <summary>Something to talk to or read, standing on the ground at x.</summary>
    public static T Interactable<T>(string name, float x, string portrait, params string[] lines) where T : InteractableObject
    {
        GameObject gameObject = Block(name, x, -176f, 64f, 48f);
        gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        gameObject.layer = LayerMask.NameToLayer("Triggers");
        gameObject.AddComponent<SpriteRenderer>();
        gameObject.AddComponent<Animator>();
        T interactable = gameObject.AddComponent<T>();
        interactable.Portrait = portrait;
        interactable.DialogueTexts.AddRange(lines);
        return interactable;
    }

    private static GameObject Child(GameObject parent, GameObject child)
    {
        child.transform.SetParent(parent.transform);
        return child;
    }
}
