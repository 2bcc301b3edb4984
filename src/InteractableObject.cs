using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Something the player can walk up to and use. By default it opens its own lines in the dialogue
/// box, with its portrait on every page.
/// </summary>
public class InteractableObject : MonoBehaviour
{
    #region Public Members

    public List<string> DialogueTexts = new List<string>();
    public string Portrait;

    #endregion

    #region Public Interfaces

    /// <summary>
    /// Called as the player enters this object's trigger; Player shows the interaction mark itself.
    /// </summary>
    public virtual void PlayerEnter()
    {
    }

    /// <summary>
    /// Called as the player leaves this object's trigger; Player hides the interaction mark itself.
    /// </summary>
    public virtual void PlayerExit()
    {
    }

    public virtual void Interact(Player player)
    {
        // The handler clears the list it is given when it closes, so it gets a copy.
        var portraits = Enumerable.Repeat(Portrait, DialogueTexts.Count).ToList();
        DialogueHandler.GetInstance().CreateDialogue(DialogueTexts.ToList(), portraits);
        player.GetController().Velocity = new Vector3(0f, 0f, 0f);
    }

    #endregion
}
