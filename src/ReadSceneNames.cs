/*
 * Component with no logic that stores a public array of scene name strings for other code to read.
 */
using UnityEngine;

public class ReadSceneNames : MonoBehaviour {
	public string[] scenes;
}
