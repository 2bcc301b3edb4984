using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Handler for spawning "world" text
/// </summary>
public class TextHandler : MonoBehaviour {

	/// <summary>
	/// Singleton instance field
	/// </summary>
	private static TextHandler instance = null;
	
	/// <summary>
	/// Canvas to spawn text as a child of
	/// </summary>
	private static GameObject canvas = null;

	/// <summary>
	/// Font to use for spawned text
	/// </summary>
	private static Font font = null;

	/// <summary>
	/// The level change title's running fade, stopped when the title is paused or unpaused
	/// </summary>
	private Coroutine m_fadeCoroutine = null;

	/// <summary>
	/// Instance getter, returns singleton instance of script
	/// </summary>
	/// <returns>
	/// The instance.
	/// </returns>
	public static TextHandler GetInstance()
	{
		return instance;
	}

	// Get assets to use when creating text
	void Start() {
		// The instance is set in Start, so a call to GetInstance before this returns null.
		instance = this;
		font = Resources.Load<Font>("Fonts/VCR_OSD_MONO_1.001");
		canvas = GameObject.Find("Canvas");
	}

	/// <summary>
	/// Add indefinite text to the game world
	/// </summary>
	/// <param name="textMessage">Text to show in world</param>
	/// <param name="position">World coordinates of text (text will be centered on position)</param>
	public GameObject AddText(string textMessage, Vector3 position)
	{
		// Create a text object with a text component using our font
		GameObject textObject = new GameObject();
		textObject.layer = LayerMask.NameToLayer("UI");
		// Text lives on the Canvas in screen space, so its position below is the world point
		// turned into screen pixels with the main camera.
		textObject.transform.SetParent (canvas.transform);
		Text tObject = textObject.AddComponent<Text>();
		tObject.text = textMessage;
		tObject.font = font;
	

		textObject.transform.position = Camera.main.WorldToScreenPoint (position);
		return textObject;
	}

	/// <summary>
	/// Add text to the world measured in seconds
	/// </summary>
	/// <param name="textMessage">Text to display</param>
	/// <param name="time">Time (Seconds) to display text</param>
	/// <param name="position">World-coordinates to spawn text</param>
	public GameObject AddText(string textMessage, float time, Vector3 position)
	{
		// Create text object as above
		GameObject textObject = new GameObject();
		textObject.layer = LayerMask.NameToLayer("UI");
		textObject.transform.SetParent (canvas.transform);
		Text tObject = textObject.AddComponent<Text>();
		tObject.text = textMessage;
		tObject.font = font;
		tObject.transform.position = Camera.main.WorldToScreenPoint (position);

		// Begin destroying text (used to get around coroutines not supporting default parameters)
		StartCoroutine ( ClearText( time, textObject) );
		return textObject;
	}
	
	/// <summary>
	/// Private coroutine for clearing a text after a given amount of time
	/// </summary>
	/// <returns>
	/// The text coroutine
	/// </returns>
	/// <param name='waitTime'>
	/// Wait time in seconds
	/// </param>
	private IEnumerator ClearText( float waitTime, GameObject textObject )
	{
		yield return new WaitForSeconds (waitTime);
		Destroy ( textObject );
	}

	/// <summary>
	/// MonoBehaviour method for detecting when a level is loaded
	/// </summary>
	/// <param name="level">Level index</param>
	void OnLevelWasLoaded( int level )
	{
		// Canvas objects belong to each scene, so the reference is looked up again after every
		// load.
		canvas = GameObject.Find ("Canvas");
		m_fadeCoroutine = StartCoroutine( FadeInText() );
	}

	/// <summary>
	///  Fade in a text
	/// </summary>
	/// <returns>coroutine</returns>
	public IEnumerator FadeInText()
	{
		// Get ur text objects
		GameObject title 	= GameObject.Find ("LevelChangeTitle");
		GameObject titleBg 	= GameObject.Find ("LevelChangeBackground");

		float fadeDuration = 0.2f;

		// If we found the text obje
		if( title != null && titleBg != null )
		{
			// Set the text to the scene name
			title.GetComponent<Text>().text = Application.loadedLevelName;

			// We need to do this funky thing with coroutines. To do a fade we just need to incrementally 
			// increase the transparency of the text till we are done
			float fadeTime = 0.0f;
			// Going up to 1.1 makes sure at least one frame reaches full alpha; with a
			// fadeDuration of 0.2 this lasts about 0.22 s.
			while (fadeTime <= 1.1f) {
				// Set the transparency to the current fade
				title.GetComponent<CanvasGroup>().alpha = Mathf.Lerp (0f, 1f, fadeTime);
				Image bgImg = titleBg.GetComponent<Image> ();
				bgImg.color = new Color (bgImg.color.r, bgImg.color.g, bgImg.color.b, Mathf.Lerp (0f, 0.5f, fadeTime));

				// wait for the next frame
				yield return null;
				// Increase `t` with respect to real time.  Here, we would use Mathf.Clap to clamp it to 1, if we needed
				// to be sure it never went over 1.
				fadeTime += Time.deltaTime / fadeDuration;
			}

			// The title stays on screen 1 s before fading out; pausing stops this chain.
			yield return new WaitForSeconds( 1.0f );

			// Start the fade out
			m_fadeCoroutine = StartCoroutine( FadeOutText() );
		}
	}

	/// <summary>
	/// Pauses or unpauses the level change title
	/// </summary>
	/// <param name="show">Bool that signifies whether it will be showed or not</param>
	public void SetLevelChangeText( bool show )
	{
		// Get the title
		GameObject title 	= GameObject.Find ("LevelChangeTitle");
		GameObject titleBg 	= GameObject.Find ("LevelChangeBackground");

		// Make sure the title is good
		title.GetComponent<Text>().text = Application.loadedLevelName;

		// Set it to transparent or visisble depending on our wants
		title.GetComponent<CanvasGroup>().alpha = ( show ? 1 : 0 );
		Image bgImg = titleBg.GetComponent<Image> ();
		bgImg.color = new Color (bgImg.color.r, bgImg.color.g, bgImg.color.b, ( show ? 0.5f : 0.0f));

		// This stops the title's fade if it is still running, so the alpha set here stays as it is;
		// timed texts are still cleared.
		if( m_fadeCoroutine != null )
			StopCoroutine( m_fadeCoroutine );
	}

	/// <summary>
	/// Fades out the level change text
	/// </summary>
	/// <returns></returns>
	public IEnumerator FadeOutText()
	{
		// Get the text of the title
		GameObject title 	= GameObject.Find ("LevelChangeTitle");
		GameObject titleBg 	= GameObject.Find ("LevelChangeBackground");

		float fadeDuration = 0.2f;

		// We need to do this funky thing with coroutines. To do a fade we just need to incrementally 
		// increase the transparency of the text till we are done
		float fadeTime = 0.0f;
		while (fadeTime <= 1.1f) {
			// Set the transparency
			title.GetComponent<CanvasGroup>().alpha = Mathf.Lerp (1f, 0f, fadeTime);
			titleBg.GetComponent<Image> ().color = new Color (titleBg.GetComponent <Image> ().color.r, titleBg.GetComponent <Image> ().color.g, titleBg.GetComponent <Image> ().color.b, Mathf.Lerp (0.5f, 0f, fadeTime));

			// wait for next farme
			yield return null;
			// Increase `t` with respect to real time.  Here, we would use Mathf.Clap to clamp it to 1, if we needed
			// to be sure it never went over 1.
			fadeTime += Time.deltaTime / fadeDuration;
		}
	}

}
