using UnityEngine;

/// <summary>
/// Resets the current level after a death and finds the scene that a level name stands for.
/// </summary>
public static class LevelHandler
{
    /// <summary>
    /// Puts the level's blocks, powerups and pumps back, then its level script, which shows and
    /// hides its own objects.
    /// </summary>
    public static void ResetCurrentLevel()
    {
        foreach (Block block in Object.FindObjectsOfType<Block>())
        {
            block.ResetBlock();
        }
        foreach (Powerup powerup in Object.FindObjectsOfType<Powerup>())
        {
            powerup.ResetPowerup();
        }
        foreach (Pump pump in Object.FindObjectsOfType<Pump>())
        {
            pump.ResetPump();
        }
        foreach (LevelScript levelScript in Object.FindObjectsOfType<LevelScript>())
        {
            levelScript.ResetLevel();
        }
    }

    /// <summary>
    /// The scene's own spelling of a level name, from the scene list that ReadSceneNames holds;
    /// a name that is not there comes back as given.
    /// </summary>
    public static string GetOriginalName(string levelName)
    {
        foreach (ReadSceneNames sceneNames in Object.FindObjectsOfType<ReadSceneNames>())
        {
            foreach (string scene in sceneNames.scenes)
            {
                if (string.Equals(scene, levelName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return scene;
                }
            }
        }
        return levelName;
    }
}
