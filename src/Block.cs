/*
 * Base for level blocks: Start records the starting position and Animator for subclasses, and
 * ResetBlock is an empty overridable hook.
 */
using UnityEngine;

public class Block : MonoBehaviour {

    #region MonoBehaviour

    protected Vector3 m_startingPosition;
    protected Animator m_animator;

	protected virtual void Start () {
        m_startingPosition = transform.position;
        m_animator = GetComponent<Animator>();
	}
	
	protected virtual void Update () {
	
	}

    #endregion

    #region Public Interfaces

    public virtual void ResetBlock () {

    }

    #endregion
}
