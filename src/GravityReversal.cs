using UnityEngine;

/// <summary>
/// A drink that turns gravity around; Player does the effect by this object's name. It is drunk
/// once and comes back when the level resets.
/// </summary>
public class GravityReversal : Powerup
{
    #region Inherited Functionality

    protected override void Activate()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        this.gameObject.layer = LayerMask.NameToLayer("NonCollide");
        base.Activate();
    }

    public override void Deactivate()
    {
        GetComponent<SpriteRenderer>().enabled = true;
        this.gameObject.layer = LayerMask.NameToLayer("Triggers");
        base.Deactivate();
    }

    #endregion
}
