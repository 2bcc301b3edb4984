using UnityEngine;

/// <summary>
/// A pump that the player switches on and off. The ducks follow it, and using it kills the dead
/// hands that are set to die on it.
/// </summary>
public class Pump : InteractableObject
{
    #region Public Members

    public bool ActiveOnStart;

    #endregion

    #region Public Accessors

    public bool IsActive { get; private set; }

    #endregion

    #region MonoBehaviour

    void Start()
    {
        ResetPump();
    }

    #endregion

    #region Public Interfaces

    public override void Interact(Player player)
    {
        // A disabled pump, as the boss level's is once its ending starts, does nothing.
        if (!enabled)
        {
            return;
        }

        AudioHandler.Instance.PlaySound("Pump");
        SetState(!IsActive);

        foreach (DeadHandsBlock deadHands in FindObjectsOfType<DeadHandsBlock>())
        {
            if (deadHands.killOnPumpActivation)
            {
                deadHands.Death();
            }
        }
    }

    /// <summary>
    /// Puts the pump, and the ducks with it, back to its starting state.
    /// </summary>
    public void ResetPump()
    {
        SetState(ActiveOnStart);
    }

    #endregion

    #region Private Utilities

    private void SetState(bool active)
    {
        IsActive = active;
        GetComponent<Animator>().SetBool("Activated", active);

        foreach (DuckBlock duck in FindObjectsOfType<DuckBlock>())
        {
            if (active)
            {
                duck.Activate();
            }
            else
            {
                duck.Deactivate();
            }
        }
    }

    #endregion
}
