using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton that counts deaths, jumps and drinks, keeps them in PlayerPrefs and shows
/// the deaths on the level's death counter.
/// </summary>
public class GameStats : MonoBehaviour
{
    private int m_deaths;
    private int m_levelDeaths;
    private int m_jumps;
    private int m_drinks;

    #region Singleton

    private static GameStats instance = null;
    public static GameStats Instance
    {
        get
        {
            if (instance == null)
            {
                // Adding the component runs Awake, which assigns instance.
                new GameObject("GameStats").AddComponent<GameStats>();
            }
            return instance;
        }
    }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        instance = this;
        LoadStats();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Each level counts its own deaths from zero.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        m_levelDeaths = 0;
        UpdateDeathCounter();
    }

    #endregion

    #region Public Interfaces

    public void LoadStats()
    {
        m_deaths = PlayerPrefs.GetInt("Deaths", 0);
        m_jumps = PlayerPrefs.GetInt("Jumps", 0);
        m_drinks = PlayerPrefs.GetInt("Drinks", 0);
    }

    public void AddDeath()
    {
        m_deaths++;
        m_levelDeaths++;
        PlayerPrefs.SetInt("Deaths", m_deaths);
        UpdateDeathCounter();
    }

    public void AddJump()
    {
        m_jumps++;
        PlayerPrefs.SetInt("Jumps", m_jumps);
    }

    public void AddDrink()
    {
        m_drinks++;
        PlayerPrefs.SetInt("Drinks", m_drinks);
    }

    /// <summary>
    /// [0] every death, [1] the deaths since the current level was loaded.
    /// </summary>
    public int[] GetDeaths()
    {
        return new int[] { m_deaths, m_levelDeaths };
    }

    #endregion

    #region Private Utilities

    /// <summary>
    /// Writes both counts on the level's "DeathImage"; the menus have none.
    /// </summary>
    private void UpdateDeathCounter()
    {
        GameObject deathImage = GameObject.Find("DeathImage");
        if (deathImage != null)
        {
            Text[] texts = deathImage.GetComponentsInChildren<Text>();
            texts[0].text = m_deaths.ToString();
            texts[1].text = m_levelDeaths.ToString();
        }
    }

    #endregion
}
