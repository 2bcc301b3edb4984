using UnityEngine;

/// <summary>
/// Moves a character by a step, one axis after the other, stopped by the solid colliders in its
/// way: BoxCollider2D that are not triggers, on layers that collide with the character's. A
/// one-way platform, on the "OneWayPlatform" layer, only stops a character falling onto it.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class CharacterController2D : MonoBehaviour
{
    #region Public Members

    // The distance really moved over the last step's time.
    public Vector3 Velocity;

    #endregion

    #region Private Members

    private const float SKIN_WIDTH = 0.02f;         // The gap under which the character touches a surface

    private BoxCollider2D m_collider;
    private int m_oneWayPlatformLayer;
    private bool m_isDroppingThrough;               // One-way platforms are passed until the character falls a step

    #endregion

    #region Public Accessors

    public bool isGrounded { get; private set; }

    #endregion

    #region MonoBehaviour

    void Awake()
    {
        m_collider = GetComponent<BoxCollider2D>();
        m_oneWayPlatformLayer = LayerMask.NameToLayer("OneWayPlatform");
    }

    #endregion

    #region Public Interfaces

    public void move(Vector3 deltaMovement)
    {
        Vector3 startingPosition = transform.position;

        transform.position += new Vector3(Cast(0, deltaMovement.x), 0f, 0f);
        transform.position += new Vector3(0f, Cast(1, deltaMovement.y), 0f);

        // Grounded when not moving away from gravity with a surface right under, so a stopped
        // fall and a move by zero on the ground both count.
        isGrounded = deltaMovement.y * Down >= 0f && IsSurfaceBelow();
        if (deltaMovement.y * Down > 0f)
        {
            m_isDroppingThrough = false;
        }

        if (Time.deltaTime > 0f)
        {
            Velocity = (transform.position - startingPosition) / Time.deltaTime;
        }
    }

    /// <summary>
    /// Standing on a one-way platform, the character falls through it on its next step.
    /// </summary>
    /// <returns>true if the character drops, false if nothing under it can be dropped through</returns>
    public bool DropFromPlatform()
    {
        // With one-way platforms left out, a grounded character that could now fall stood on one.
        m_isDroppingThrough = true;
        m_isDroppingThrough = isGrounded && !IsSurfaceBelow();
        return m_isDroppingThrough;
    }

    #endregion

    #region Private Utilities

    // The sign of the gravity direction on the y axis.
    private float Down
    {
        get { return Runtime.IsGravityReversed ? 1f : -1f; }
    }

    private bool IsSurfaceBelow()
    {
        return Cast(1, Down * SKIN_WIDTH) * Down < SKIN_WIDTH;
    }

    /// <summary>
    /// How much of a step along one axis (0 for x, 1 for y) the character can take before a solid
    /// collider stops it.
    /// </summary>
    private float Cast(int axis, float step)
    {
        Bounds bounds = m_collider.bounds;
        int otherAxis = 1 - axis;

        foreach (BoxCollider2D solid in FindObjectsOfType<BoxCollider2D>())
        {
            Bounds solidBounds = solid.bounds;
            bool isOneWay = solid.gameObject.layer == m_oneWayPlatformLayer;
            if (solid == m_collider || solid.isTrigger || !solid.enabled
                || Physics2D.GetIgnoreLayerCollision(gameObject.layer, solid.gameObject.layer)
                || (isOneWay && (m_isDroppingThrough || axis == 0 || step * Down <= 0f))
                || solidBounds.max[otherAxis] <= bounds.min[otherAxis] || solidBounds.min[otherAxis] >= bounds.max[otherAxis])
            {
                continue;
            }

            // Only a collider ahead of the character, not one it already overlaps, is in the way.
            if (step > 0f && solidBounds.min[axis] >= bounds.max[axis] - SKIN_WIDTH)
            {
                step = Mathf.Min(step, solidBounds.min[axis] - bounds.max[axis]);
            }
            else if (step < 0f && solidBounds.max[axis] <= bounds.min[axis] + SKIN_WIDTH)
            {
                step = Mathf.Max(step, solidBounds.max[axis] - bounds.min[axis]);
            }
        }
        return step;
    }

    #endregion
}
