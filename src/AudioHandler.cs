/*
 * Persistent music and sound-effect player shared across scenes as a singleton. Awake keeps the
 * first instance, loads saved volumes and builds two name-to-clip tables, each with a "Null" entry
 * used as the fallback for unknown names. On each scene load, four named scenes get a looping
 * track of their own, while any other scene starts a random non-looping track from three, and
 * Update starts another whenever that one finishes. The shared m_startLoopNewMusic flag keeps
 * consecutive other scenes from restarting a random track that is already playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioHandler : MonoBehaviour
{
    private AudioSource m_musicSource;
    private Dictionary<string, AudioClip> m_musicLibrary;
    private Dictionary<string, AudioClip> m_soundLibrary;
    /// <summary>
    /// True when the next scene outside the four named ones should start a new random track; named
    /// scenes set it and StartRandomMusic clears it.
    /// </summary>
    private bool m_startLoopNewMusic = true;
    public float MusicVolume = 0.5f;
    public float SFXVolume = 0.5f;

    #region Singleton

    private static AudioHandler instance = null;
    public static AudioHandler Instance
    {
        get
        {
            if (instance == null)
            {
                // Loading the prefab runs its Awake, which assigns instance before it is returned
                // here.
                Instantiate(Resources.Load<GameObject>("Prefabs/AudioHandler"));
            }
            return instance;
        }
    }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        // Any later copy destroys itself so the first instance stays the only one.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        // Volumes come from PlayerPrefs, defaulting to 0.5 when no value was saved.
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
        SFXVolume = PlayerPrefs.GetFloat("SFXVolume", 0.5f);

        m_musicLibrary = new Dictionary<string, AudioClip>
        {
            {"Null", Resources.Load<AudioClip>("Music/Electro Cabello")},
            {"MainMenu", Resources.Load<AudioClip>("Music/Electro Cabello")},
            {"Bar", Resources.Load<AudioClip>("Music/Hyperfun")},
            {"Holocaust", Resources.Load<AudioClip>("Music/Vanes")},
            {"Resolution", Resources.Load<AudioClip>("Music/Unrelenting")},
            {"Loop1", Resources.Load<AudioClip>("Music/Phantom from Space")},
            {"Loop2", Resources.Load<AudioClip>("Music/Neo Western")},
            {"Loop3", Resources.Load<AudioClip>("Music/Universal")}
        };

        m_soundLibrary = new Dictionary<string, AudioClip>
        {
            {"Null", Resources.Load<AudioClip>("SFX/jump")},
            {"Jump", Resources.Load<AudioClip>("SFX/jump")},
            {"DoubleJump", Resources.Load<AudioClip>("SFX/jumpDouble")},
            {"DrunkJump", Resources.Load<AudioClip>("SFX/jumpDrunk")},
            {"Alcohol1", Resources.Load<AudioClip>("SFX/powerupAlcohol")},
            {"Alcohol2", Resources.Load<AudioClip>("SFX/powerupAlcohol2")},
            {"Death", Resources.Load<AudioClip>("SFX/death")},
            {"FallingBlockTouch", Resources.Load<AudioClip>("SFX/touchFallingBlock")},
            {"FallingBlockFalling", Resources.Load<AudioClip>("SFX/fallingFallingBlock")},
            {"Pump", Resources.Load<AudioClip>("SFX/pump")},
            {"Thump", Resources.Load<AudioClip>("SFX/thump")},
            {"Dialogue", Resources.Load<AudioClip>("SFX/dialogue")},
            {"MenuMove", Resources.Load<AudioClip>("SFX/menu_move")},
            {"MenuSelect", Resources.Load<AudioClip>("SFX/menu_select")},
            {"MenuBack", Resources.Load<AudioClip>("SFX/menu_back")}
        };
        m_musicSource = GetComponent<AudioSource>();

        // Keeps this object and its music source alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    private void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == "MainMenu")
        {
            m_musicSource.clip = GetMusicClip("MainMenu");
            m_musicSource.volume = MusicVolume;
            m_musicSource.loop = true;
            m_musicSource.Play();
            m_startLoopNewMusic = true;
        }
        else if(Application.loadedLevelName == "Bar")
        {
            m_musicSource.clip = GetMusicClip("Bar");
            m_musicSource.volume = MusicVolume;
            m_musicSource.loop = true;
            m_musicSource.Play();
            m_startLoopNewMusic = true;
        }
        else if (Application.loadedLevelName == "Holocaust")
        {
            m_musicSource.clip = GetMusicClip("Holocaust");
            m_musicSource.volume = MusicVolume;
            m_musicSource.loop = true;
            m_musicSource.Play();
            m_startLoopNewMusic = true;
        }
        else if (Application.loadedLevelName == "Resolution")
        {
            m_musicSource.clip = GetMusicClip("Resolution");
            m_musicSource.volume = MusicVolume;
            m_musicSource.loop = true;
            m_musicSource.Play();
            m_startLoopNewMusic = true;
        }
        else if (m_startLoopNewMusic)
        {
            StartRandomMusic();
        }
    }

    private void StartRandomMusic()
    {
        List<string> musicLoopTracks = new List<string>(){ "Loop1", "Loop2", "Loop3" };
        // Random.Range with int arguments excludes the upper bound, so the index is 0, 1 or 2.
        AudioClip currentClip = GetMusicClip(musicLoopTracks[Random.Range(0, musicLoopTracks.Count)]);

        m_musicSource.clip = currentClip;
        m_musicSource.volume = MusicVolume;
        // Not looping, so the track ends and Update picks the next random one.
        m_musicSource.loop = false;
        m_musicSource.Play();
        m_startLoopNewMusic = false;
    }

    private void Update()
    {
        // Outside the four named scenes a stopped source means the random track ended, so another
        // is chosen; the named scenes loop and are left alone.
        if (!m_musicSource.isPlaying
            && Application.loadedLevelName != "MainMenu" 
            && Application.loadedLevelName != "Bar"
            && Application.loadedLevelName != "Holocaust"
            && Application.loadedLevelName != "Resolution")
        {
            StartRandomMusic();
        }
    }

    #endregion

    /// <summary>
    /// Applies MusicVolume to the playing source after it has been changed.
    /// </summary>
    public void UpdateMusicVolume()
    {
        m_musicSource.volume = MusicVolume;
    }

    /// <summary>
    /// Unknown names fall back to the "Null" music clip; m_startLoopNewMusic is left as it was.
    /// </summary>
    public void PlayMusic(string music, bool loop)
    {
        m_musicSource.clip = GetMusicClip(music);
        m_musicSource.volume = MusicVolume;
        m_musicSource.loop = loop;
        m_musicSource.Play();
    }

    public void PlaySound(string sound)
    {
        // Time.timeScale is forced to 1 during the call and then restored to its prior value, for
        // example 0 while paused.
        float tempTimeScale = Time.timeScale;
        Time.timeScale = 1;
        AudioSource.PlayClipAtPoint(GetSoundClip(sound), gameObject.transform.position, SFXVolume);
        Time.timeScale = tempTimeScale;
    }

    public void PlaySound(string sound, Vector3 position)
    {
        float tempTimeScale = Time.timeScale;
        Time.timeScale = 1;
        AudioSource.PlayClipAtPoint(GetSoundClip(sound), position, SFXVolume);
        Time.timeScale = tempTimeScale;
    }

    /// <summary>
    /// Unknown keys return the "Null" entry instead of throwing.
    /// </summary>
    private AudioClip GetSoundClip(string key)
    {
        AudioClip retVal;
        if (!m_soundLibrary.TryGetValue(key, out retVal))
            retVal = m_soundLibrary["Null"];
        return retVal;
    }
    private AudioClip GetMusicClip(string key)
    {
        AudioClip retVal;
        if (!m_musicLibrary.TryGetValue(key, out retVal))
            retVal = m_musicLibrary["Null"];
        return retVal;
    }
}
