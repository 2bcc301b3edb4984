/*
 * Sets the Animator's Closed flag from ClosedOnStart when the scene starts; nothing else here
 * changes it.
 */
using UnityEngine;

public class Door : MonoBehaviour {


    #region Public Members

    public bool ClosedOnStart;

    #endregion

    #region MonoBehaviour

    Animator m_animator;

    void Start () {
       m_animator = GetComponent<Animator>();

        m_animator.SetBool( "Closed", ClosedOnStart );

    }
	
	void Update () {
	
	}

    #endregion
}
