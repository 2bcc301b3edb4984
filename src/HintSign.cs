using UnityEngine;

/// <summary>
/// A sign that the player reads; its lines and portrait are set in the scene.
/// </summary>
public class HintSign : InteractableObject {

}
