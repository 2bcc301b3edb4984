/*
 * Tests single components, mostly on bare GameObjects: music and one-shot sounds, dialogue pages,
 * level titles and timed texts, pausing, camera shake, start-up animator values, tile scaling,
 * real-time animations and waits, and a trigger that loads a scene additively. Each test builds or
 * loads what it needs, advances frames through GameTest and checks component state. Several tests
 * set Time.timeScale to 0 to show which behaviours keep running in real time while the game is
 * paused.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs of the first commit's classes that need none of the missing ones.</summary>
public class ScriptTests : GameTest
{
    [Fact]
    public void MusicLoopsTheMenuTrackChainsRandomTracksAndSoundsPlayWhilePaused()
    {
        // Registers three one-second clips as music resources so the level's random track choice
        // and its chaining can be checked.
        foreach (string track in new[] { "Phantom from Space", "Neo Western", "Universal" })
            Host.AddResource("Music/" + track, new AudioClip { name = track, length = 1f });
        AudioSource music = AudioHandler.Instance.GetComponent<AudioSource>();
        // The main menu must play its own track on loop.
        Application.LoadLevel("MainMenu");
        Frames(1);
        Assert.Equal("Electro Cabello", music.clip.name);
        Assert.True(music.loop);

        // In a level the track must not loop; it must be one of the registered clips, and
        // sixty-one frames later music must still be playing, so a finished clip is followed by
        // another.
        Application.LoadLevel("Forest");
        Frames(1);
        AudioClip first = music.clip;
        Assert.True(music.isPlaying && !music.loop);
        Assert.Contains(first.name, new[] { "Phantom from Space", "Neo Western", "Universal" });
        Frames(61);
        Assert.True(music.isPlaying);

        // With time stopped, PlaySound must still create a one-shot source at the SFX volume, and
        // it must leave timeScale at 0.
        Time.timeScale = 0f;
        AudioHandler.Instance.SFXVolume = 0.3f;
        AudioHandler.Instance.PlaySound("Death");
        AudioSource sound = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        Assert.Equal("death", sound.clip.name);
        Assert.Equal(0.3f, sound.volume);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void DialogueOpensTurnsPagesAndClosesWithItsCallback()
    {
        new GameObject("Canvas", typeof(RectTransform));
        DialogueHandler handler = new GameObject("Dialogue", typeof(DialogueHandler)).GetComponent<DialogueHandler>();
        Frames(1);
        bool closed = false;
        List<string> texts = new List<string> { "One", "Two" };
        // Texts and portrait names pair up by index, and the callback runs once the dialogue has
        // closed.
        handler.CreateDialogue(texts, new List<string> { "SkeletonMan", "Sign-Outdoor" }, () => closed = true);
        GameObject frame = GameObject.Find("DialogFrame(Clone)");
        Image portrait = frame.transform.FindChild("DialogPortrait").GetComponent<Image>();
        Assert.Equal("One", frame.GetComponentInChildren<Text>().text);
        Assert.Equal("SkeletonMan", portrait.sprite.name);

        Frames(10);
        // Ten frames on, with this second call made while the first dialogue is open, the second
        // page of the first dialogue must show and the new text must not replace it.
        handler.CreateDialogue(new List<string> { "Other" }, new List<string> { "SkeletonMan" });
        Assert.Equal("Two", frame.GetComponentInChildren<Text>().text);
        Assert.Equal("Sign-Outdoor", portrait.sprite.name);

        // NextPage on the last page begins closing; the dialogue counts as open until a few frames
        // pass.
        handler.NextPage();
        Assert.True(handler.IsDialogueOpen);
        Frames(5);
        Assert.False(handler.IsDialogueOpen);
        Assert.True(closed);
        // The caller's list is emptied, so pages are taken out of the very list passed in, and the
        // frame is destroyed.
        Assert.Empty(texts);
        Assert.Null(GameObject.Find("DialogFrame(Clone)"));
    }

    [Fact]
    public void LevelTitleFadesInStaysAndFadesOutUnlessPaused()
    {
        LoadLevel("Forest", player => { });
        CanvasGroup title = GameObject.Find("LevelChangeTitle").GetComponent<CanvasGroup>();
        Assert.Equal("Forest", title.GetComponent<Text>().text);
        // Fourteen frames in, the title must be fully visible; it must still be at 69 frames and
        // gone by 94.
        Frames(14);
        Assert.Equal(1f, title.alpha);
        Frames(55);
        Assert.Equal(1f, title.alpha);
        Frames(25);
        Assert.Equal(0f, title.alpha);

        // After SetLevelChangeText(true) the title must be back at full alpha forty frames later;
        // the text added without a duration stays, while the one given 0.5 must be gone.
        TextHandler.GetInstance().SetLevelChangeText(true);
        TextHandler.GetInstance().AddText("Stays", Vector3.zero);
        TextHandler.GetInstance().AddText("Goes", 0.5f, Vector3.zero);
        Frames(40);
        Assert.Equal(1f, title.alpha);
        string[] texts = GameObject.Find("Canvas").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        Assert.Contains("Stays", texts);
        Assert.DoesNotContain("Goes", texts);
    }

    [Fact]
    public void PauseStopsTimeAndShowsTheMenuAndResumingAllowsTheNextPauseLater()
    {
        LoadLevel("Forest", player => { });
        CanvasGroup menu = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<CanvasGroup>();
        Press("Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, menu.alpha);
        Press("Pause");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, menu.alpha);
        // A press straight after resuming is ignored; after six frames a press pauses again.
        Press("Pause");
        Assert.Equal(1f, Time.timeScale);
        Frames(6);
        Press("Pause");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void CameraShakesWithoutPilingUpAndRestores()
    {
        MainCamera camera = new GameObject("Main Camera", typeof(MainCamera)).GetComponent<MainCamera>();
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Frames(1);
        // Shake offsets the camera within 0 to 4 on both axes; Shake(0,0) returns it to the exact
        // start, so a new shake starts from the original position rather than adding to the last
        // offset.
        camera.Shake(4f, 4f);
        Vector3 shaken = camera.transform.position;
        Assert.InRange(shaken.x, 0f, 4f);
        Assert.InRange(shaken.y, 0f, 4f);
        camera.Shake(0f, 0f);
        Assert.Equal(new Vector3(0f, 0f, -10f), camera.transform.position);
        camera.transform.position = new Vector3(50f, 50f, -10f);
        // Restore goes back to (0,0,-10) even though the camera was moved to (50,50), so it
        // restores the stored position rather than the current one.
        camera.Restore();
        Assert.Equal(new Vector3(0f, 0f, -10f), camera.transform.position);
    }

    [Fact]
    public void DoorsAndStarsSetTheirAnimatorsOnStart()
    {
        // ClosedOnStart is set before the first frame so the door's start-up code reads it.
        new GameObject("Door", typeof(Animator), typeof(Door)).GetComponent<Door>().ClosedOnStart = true;
        new GameObject("Star", typeof(Animator), typeof(Star));
        Frames(1);
        Assert.True(GameObject.Find("Door").GetComponent<Animator>().GetBool("Closed"));
        Assert.InRange(GameObject.Find("Star").GetComponent<Animator>().GetFloat("Speed"), 0f, 1f);
    }

    [Fact]
    public void SinBehaviourDriftsOnlyAlongAxesWithAPeriod()
    {
        SinBehaviour sin = new GameObject("Sin", typeof(SinBehaviour)).GetComponent<SinBehaviour>();
        sin.AmplitudeX = 5f;
        Frames(30);
        Assert.Equal(0f, sin.transform.localPosition.x);
        Assert.True(sin.transform.localPosition.y > 0f);
    }

    [Fact]
    public void RepeatingTilesTileInProportionToScale()
    {
        GameObject tiles = new GameObject("Tiles", typeof(SpriteRenderer));
        // The texture scale is 0.03 per unit of object scale: 100 gives 3, 50 gives 1.5, and the
        // other object's scale of 1 gives 0.03. The two differ although they began with the same
        // material, so each must end up with its own.
        tiles.transform.localScale = new Vector3(100f, 50f, 1f);
        RepeatingTiles repeating = tiles.AddComponent<RepeatingTiles>();
        repeating.SortingLayer = "Background";
        GameObject other = new GameObject("Other Tiles", typeof(SpriteRenderer), typeof(RepeatingTiles));
        other.GetComponent<Renderer>().sharedMaterial = tiles.GetComponent<Renderer>().sharedMaterial;
        Frames(1);
        Renderer renderer = tiles.GetComponent<Renderer>();
        Assert.Equal(3f, renderer.sharedMaterial.mainTextureScale.x, 3);
        Assert.Equal(1.5f, renderer.sharedMaterial.mainTextureScale.y, 3);
        Assert.Equal(0.03f, other.GetComponent<Renderer>().sharedMaterial.mainTextureScale.x, 3);
        Assert.Equal("Background", renderer.sortingLayerName);
    }

    [Fact]
    public void AnimationsAndWaitsRunOnRealTimeWhilePaused()
    {
        GameObject door = new GameObject("Door", typeof(Animation), typeof(BImage));
        Animation animation = door.GetComponent<Animation>();
        animation.AddClip(new AnimationClip { length = 0.5f }, "Open");
        bool animated = false, waited = false;
        // With time stopped, a 0.5-second clip must be 0.6 to 0.7 through after twenty frames and
        // finished after forty, along with the real-time wait.
        Time.timeScale = 0f;
        door.GetComponent<BImage>().StartCoroutine(animation.Play("Open", false, () => animated = true));
        door.GetComponent<BImage>().StartCoroutine(WaitThen(0.5f, () => waited = true));
        Frames(20);
        Assert.InRange(animation["Open"].normalizedTime, 0.6f, 0.7f);
        Assert.False(animated || waited);
        Frames(20);
        Assert.True(animated && waited);
    }

    /// <summary>
    /// Waits the given real time, then runs the callback; used beside the animation to time both
    /// together.
    /// </summary>
    private static IEnumerator WaitThen(float delay, System.Action then)
    {
        yield return CoroutineUtilities.WaitForRealTime(delay);
        then();
    }

    [Fact]
    public void ChangeSceneLoadsItsSceneAdditivelyWhenThePlayerEnters()
    {
        // Registers a scene named Bar whose loading creates a Bar Counter object, so its arrival
        // can be seen.
        Host.AddScene("Bar", () => new GameObject("Bar Counter"));
        Application.LoadLevel("Street");
        Frames(1);
        GameObject door = Scenes.Block("Door", 0f, 0f, 10f, 10f);
        door.GetComponent<BoxCollider2D>().isTrigger = true;
        door.AddComponent<ChangeScene>().m_targetScene = new SceneAsset { name = "Bar" };
        Frames(3);
        Assert.Null(GameObject.Find("Bar Counter"));
        // Nothing loads until a collider tagged Player enters the door; then Bar must load while
        // the door stays and the loaded level is still Street.
        Scenes.Block("Player", 0f, 0f, 10f, 10f).tag = "Player";
        Frames(3);
        Assert.NotNull(GameObject.Find("Bar Counter"));
        Assert.NotNull(GameObject.Find("Door"));
        Assert.Equal("Street", Application.loadedLevelName);
    }
}
