using UnityEngine;

public class Powerup : MonoBehaviour {

	/// <summary>
	/// Is the powerup currently activated
	/// </summary>
	protected bool	m_activated = false;

	// Use this for initialization
	void Start () {
		m_activated = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Callback when a player walks into the powerup
	/// </summary>
	protected virtual void Activate()
	{
		// Subclasses override this for their effect; the player tag check on trigger enter is the
		// only caller here.
		m_activated = true;
	}

	/// <summary>
	/// Resets the player to their original state
	/// </summary>
	public virtual void Deactivate()
	{
		m_activated = false;
	}

	/// <summary>
	/// Resets the powerup for the level
	/// </summary>
	public virtual void ResetPowerup()
	{
		Deactivate();
	}

	void OnTriggerEnter2D(Collider2D coll) 
	{
		if (coll.gameObject.CompareTag ("Player") ) {
			Activate();
		}
	}
}
