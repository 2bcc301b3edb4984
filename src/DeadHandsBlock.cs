using UnityEngine;

public class DeadHandsBlock : Block 
{
    #region public accessors/ modifiers
    
    public bool IsDead { get; set; }
    
    #endregion

    #region public variables
    
    public bool killOnPumpActivation = false;
    
    #endregion
   
    #region MonoBehaviour

    /// <summary>
    /// This runs every physics step while overlapping, so Death repeats for as long as the object
    /// stays inside.
    /// </summary>
    void OnTriggerStay2D( Collider2D other ) 
    {
        // Make sure to specifically track collisions with Cream
        if( other.name.Contains( "GreenCream" ) ) 
        {
            Death();
        }
    }

    #endregion

    #region Public Methods

    public void Death() 
    {
        IsDead = true;
        // Death and ResetBlock must switch between the same pair of layers, NonCollide and Triggers.
        this.gameObject.layer = LayerMask.NameToLayer("NonCollide");
        m_animator.SetBool( "Dead", true );
    }

    public override void ResetBlock ()
    {
        // m_animator comes from Block.Start, so this fails before Start has run.
        m_animator.SetBool("Dead", false);
        IsDead = false;
        this.gameObject.layer = LayerMask.NameToLayer("Triggers");
        base.ResetBlock();
    }
    #endregion
}
