/*
 * Powerup that, on activation, sets the Animator's Activated flag, stops colliding and starts a
 * three-second timer after which Deactivate restores its layer and animation. ResetPowerup cancels
 * a pending timer.
 */
using UnityEngine;
using System.Collections;

public class ExtraJump : Powerup {

    #region Public Members

    // This script determines the activation/ deactivation of powerup objects.

    #endregion

    #region Private Members

    private Animator m_animator;
    private IEnumerator m_respawnCoroutine;

    #endregion

    // MonoBehaviour

    #region MonoBehaviour

    // Use this for initialization
    void Start()
    {
        m_animator = GetComponent<Animator>();
        // Created here so ResetPowerup has a coroutine to stop even before the first activation.
        m_respawnCoroutine = Respawn(3.0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion

    

    // Inherited Functionality

    #region Inherited Functionality

    protected override void Activate()
    {
        // Only an inactive powerup restarts the timer; base.Activate runs either way.
        if ( !m_activated )
        {
            m_animator.SetBool( "Activated" , true );
            m_respawnCoroutine = Respawn( 3.0f );
            StartCoroutine( m_respawnCoroutine );
            this.gameObject.layer = LayerMask.NameToLayer( "NonCollide" );
        }
        base.Activate();
    }

    public override void Deactivate()
    {
        this.gameObject.layer = LayerMask.NameToLayer("Triggers");
        m_animator.SetBool("Activated", false);
        base.Deactivate();
    }

    public override void ResetPowerup()
    {
        // Stops the last timer started, so an old Respawn does not later call Deactivate.
        StopCoroutine( m_respawnCoroutine );
        base.ResetPowerup();
    }
    #endregion

    // Utilities

    #region Utilities

    IEnumerator Respawn(float waitTime)
    {
        yield return new WaitForSeconds( waitTime );
        Deactivate();
    }
    #endregion
}
