/*
 * Trigger that, when an object tagged Player enters, loads the scene referenced by m_targetScene
 * additively and asynchronously, working out the scene's name from the object's text form.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour 
{
    #region Public Fields

    public Object m_targetScene;

    #endregion

    #region Private Utilities

    /// <summary>
    /// For example, the text "Level1 (UnityEngine.SceneAsset)" gives "Level1". Returns empty when
    /// the object is null or is not a scene asset.
    /// </summary>
    private string GetSceneNameFromObject( Object sceneObject ) 
    {
        if ( sceneObject == null ) 
        {
            return string.Empty;
        }

        const string SceneAssetMarker = " (UnityEngine.SceneAsset)";

        string fullName = sceneObject.ToString();
        if ( !fullName.Contains( SceneAssetMarker ) ) 
        {
            return string.Empty;
        }

        return fullName.Substring( 0, fullName.IndexOf( SceneAssetMarker, System.StringComparison.Ordinal ) );
    }

    #endregion

    #region Events

    void OnTriggerEnter2D( Collider2D collider )  
    {
        if (collider.tag == "Player") 
        {
            string sceneName = GetSceneNameFromObject( m_targetScene );
            // An empty name means the reference was missing or not a scene, so nothing is loaded
            // and an error is logged.
            if ( string.IsNullOrEmpty( sceneName ) ) 
            {
                Debug.LogError( "Could not fetch scene name from Target Scene. Target Scene = " + m_targetScene );
                return;
            }
            // Additive loading keeps the current scene loaded alongside the new one.
            Application.LoadLevelAdditiveAsync( sceneName );
        }
    }

    #endregion
}
