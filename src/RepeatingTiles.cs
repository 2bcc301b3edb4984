using UnityEngine;

public class RepeatingTiles : MonoBehaviour {

	public float ScaleX = 0.03f;
	public float ScaleY = 0.03f;

	public string SortingLayer;
	public int SortingOrder = 0;

	// Use this for initialization
	void Start () {
		// The texture repeats in proportion to scale: a scale of 100 with ScaleX 0.03 tiles it 3
		// times.
		transform.GetComponent<Renderer>().material.mainTextureScale = new Vector2 (transform.localScale.x * ScaleX, transform.localScale.y * ScaleY);

		transform.GetComponent<Renderer>().sortingLayerName = SortingLayer;
		transform.GetComponent<Renderer>().sortingOrder = SortingOrder;
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnDrawGizmos() {
		transform.GetComponent<Renderer>().sortingLayerName = SortingLayer;
		transform.GetComponent<Renderer>().sortingOrder = SortingOrder;

		// While editing, this sets the shared material, so every object using it shows the last
		// tiling written; in play it is the object's own copy from Start.
		transform.GetComponent<Renderer>().sharedMaterial.mainTextureScale = new Vector2 (transform.localScale.x * ScaleX, transform.localScale.y * ScaleY);
	}
}
