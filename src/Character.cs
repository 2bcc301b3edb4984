/*
 * Base movement for 2D characters moved through a CharacterController2D. Each FixedUpdate builds
 * m_movement in order: vertical speed from the controller's velocity plus jump and gravity, then
 * horizontal speed eased toward its target, then facing, and finally passes it to move scaled by
 * the frame time. Input enters only through m_normalizedHorizontalSpeed and jumpVel, which this
 * class reads but never sets; Start must run first so m_controller is set.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController2D))]
public class Character : MonoBehaviour {
    #region Public Members

    public float MaxSpeed;
    public float MaxFallSpeed;
    public float SpeedAccelerationOnGround;
    public float SpeedAccelerationInAir;

    #endregion

    #region Protected Members

    protected const float MaxJumpTime = 0.25f;
    protected const float JumpLaunchVelocity = 3000.0f;
    protected const float JumpControlPower = 1.0f;

    #endregion

    #region Getters/Setters
    public CharacterController2D GetController()
    {
        return m_controller;
    }

    
    #endregion

    #region Protected Utilities

    protected CharacterController2D m_controller;

    protected float m_normalizedHorizontalSpeed;
    protected bool m_isFacingRight;
    protected float jumpVel = 0;
    protected bool isJumping = false;
    protected bool wasJumping = false;
    protected float jumpTime = 0;

    protected Vector3 m_movement;

    #endregion

    #region MonoBehaviour

    // Use this for initialization
    protected virtual void Start () {
        m_controller = GetComponent<CharacterController2D>();
        // Facing follows the sign of the x scale, so a sprite placed mirrored starts facing left.
        m_isFacingRight = transform.localScale.x > 0.0f;
	    m_movement = Vector3.zero;
	}
	
	// Update is called once per frame
	protected virtual void Update () {
	}

    protected virtual void FixedUpdate()
    {
        UpdateVerticalMovement();
        UpdateHorizontalMovement();
        UpdateFacing();

        m_controller.move( ( m_movement ) * Time.deltaTime );
    }

    #endregion

    #region Protected Methods

    protected void Flip()
    {
        transform.localScale = new Vector3( -transform.localScale.x , transform.localScale.y , transform.localScale.z );
        m_isFacingRight = transform.localScale.x > 0f;
    }

    protected void UpdateHorizontalMovement()
    {
        float speedAcceleration = m_controller.isGrounded ? SpeedAccelerationOnGround : SpeedAccelerationInAir;
        // Lerps from current speed toward the target with factor deltaTime*0.2*acceleration,
        // clamped to 1; 0.02 s and acceleration 10 give 0.04, closing 4% of the gap each step.
        m_movement.x = Mathf.Lerp(m_controller.Velocity.x, m_normalizedHorizontalSpeed * MaxSpeed, Time.deltaTime * 4f / 20f * speedAcceleration );
    }

    protected void UpdateVerticalMovement()
    {
        m_movement.y = m_controller.Velocity.y;
        // Jump velocity and gravity are both negated when gravity is reversed, then the total is
        // clamped to plus or minus MaxFallSpeed.
        m_movement.y += jumpVel * Time.deltaTime * (Runtime.IsGravityReversed ? -1 : 1);
        m_movement.y += Runtime.Gravity * Time.deltaTime * (Runtime.IsGravityReversed ? -1 : 1);
        m_movement.y = Mathf.Clamp( m_movement.y, -MaxFallSpeed, MaxFallSpeed );
    }

    protected void UpdateFacing()
    {
        if(m_isFacingRight && m_normalizedHorizontalSpeed < 0)
        {
            Flip();
        }
        else if (!m_isFacingRight && m_normalizedHorizontalSpeed > 0)
        {
            Flip();
        }
    }

    #endregion
}
