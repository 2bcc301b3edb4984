/*
 * Block that, when the Player enters its trigger, loads the level given by NextLevelName and saves
 * it as the CurrentLevel preference.
 */
using UnityEngine;

public class ExitBlock : Block {

    public string NextLevelName;

    #region MonoBehaviour
    void OnTriggerEnter2D( Collider2D collider ) 
    {
        if( collider != null && collider.tag == "Player" ) 
        {
            LoadNextLevel();
        }
    }

    void LoadNextLevel()
    {
        if ( string.IsNullOrEmpty( NextLevelName ) )
        {
            Debug.LogError( "Could not fetch scene name from Target Scene. Target Scene = " + NextLevelName );
        }
        
        Application.LoadLevel( LevelHandler.GetOriginalName(NextLevelName) );
		// The "EndofDemo" level is not saved, so the saved level stays the last one reached.
		if( NextLevelName != "EndofDemo")
        PlayerPrefs.SetString( "CurrentLevel" , LevelHandler.GetOriginalName(NextLevelName));
    }
    #endregion
}
