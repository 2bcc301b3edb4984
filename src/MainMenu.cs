/*
 * Prepares the main menu on Awake, before the base Menu setup. It shows Continue only when a saved
 * level exists, applies stored volumes, starts the menu music, loads stats and applies the stored
 * screen resolution.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainMenu : Menu
{
    public override void Awake()
    {
        // "null" is the fallback value returned when no CurrentLevel key is stored.
        bool hasSave = PlayerPrefs.GetString("CurrentLevel", "null") != "null";
        GameObject continueBtn = GameObject.Find("Continue Button");
        if (continueBtn != null)
            continueBtn.SetActive(hasSave);

        AudioHandler.Instance.MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
        AudioHandler.Instance.SFXVolume = PlayerPrefs.GetFloat("SFXVolume", 0.5f);
        AudioHandler.Instance.PlayMusic("MainMenu", true);

        GameStats.Instance.LoadStats();

        // The returned state is discarded here.
        InputControl.Instance.GetInputState();

        var resolution = PlayerPrefs.GetString("Resolution", "1280 x 720");
        var fullscreen = PlayerPrefs.GetInt("Fullscreen", 0) == 1;

        // Stored as "width x height": "1280 x 720" splits into "1280 " and " 720", which are
        // trimmed and parsed to 1280 and 720. A value without an 'x' or with non-numeric parts
        // makes the indexing or int.Parse throw.
        var dimensions = resolution.Split('x');
        var width = int.Parse(dimensions[0].Trim());
        var height = int.Parse(dimensions[1].Trim());

        // Keeps the display's current refresh rate.
        Screen.SetResolution(width, height, fullscreen, Screen.currentResolution.refreshRate);

        base.Awake();
    }

    private void HideExitButton()
    {
        GameObject exit = GameObject.Find("Exit Button");
        if (exit != null)
            exit.SetActive(false);
    }

    public void OnButtonFocused(BaseEventData data)
    {
    }
}
