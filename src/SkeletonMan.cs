using UnityEngine;

/// <summary>
/// The figure that the level scripts show, move on and talk through.
/// </summary>
public class SkeletonMan : InteractableObject
{
    #region Public Members

    // Level scripts show the SkeletonMen with 0 or more one at a time in this order.
    public int SequenceOrder;

    #endregion

    #region Public Interfaces

    /// <summary>
    /// Plays the glitch that the level scripts show as one appears or vanishes.
    /// </summary>
    public void StartGlitch()
    {
        GetComponent<Animator>().SetTrigger("Glitch");
    }

    #endregion
}
