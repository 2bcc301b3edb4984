/*
 * MonoBehaviour base offering empty, overridable Start and Update methods.
 */
using UnityEngine;

public class BImage : MonoBehaviour {
    #region MonoBehaviour

	protected virtual void Start () {
	
	}
	
	protected virtual void Update () {
	
	}

    #endregion
}
