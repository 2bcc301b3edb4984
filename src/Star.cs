using UnityEngine;

public class Star : MonoBehaviour
{
	// Use this for initialization
	protected virtual void Start ()
	{
		// Each star gets a random animation speed from 0 to 1, so stars do not pulse together.
		GetComponent<Animator>().SetFloat("Speed", Random.Range(0, 1f));
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
	
	}
}
