using UnityEngine;

/// <summary>
/// Base of the game's menus: the handlers that its buttons call.
/// </summary>
public class Menu : MonoBehaviour
{
    #region Public Members

    // The level that a new game starts at.
    public string FirstLevelName;

    #endregion

    #region MonoBehaviour

    public virtual void Awake()
    {
    }

    #endregion

    #region Button Handlers

    /// <summary>
    /// Resumes at the level that the last exit saved.
    /// </summary>
    public void Continue()
    {
        AudioHandler.Instance.PlaySound("MenuSelect");
        Application.LoadLevel(PlayerPrefs.GetString("CurrentLevel", "null"));
    }

    public void NewGame()
    {
        AudioHandler.Instance.PlaySound("MenuSelect");
        Application.LoadLevel(LevelHandler.GetOriginalName(FirstLevelName));
    }

    public void Exit()
    {
        AudioHandler.Instance.PlaySound("MenuSelect");
        Application.Quit();
    }

    #endregion
}
