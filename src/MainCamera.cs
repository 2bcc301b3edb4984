/*
 * Applies and clears small random camera offsets for shake effects.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour
{
    private Vector3 ShakeOffset;

    private void Start()
    {
        ShakeOffset = new Vector3(0f, 0f, 0f);
    }

    private void Update()
    {
    }

    public void Shake(float x, float y)
    {
        // The previous offset is removed before a new one is added, so shakes do not drift.
        // Offsets are never negative: Shake(4, 4) puts the camera 0 to 4 units right of and above
        // its base.
        transform.position -= ShakeOffset;
        ShakeOffset = new Vector3(
        Random.Range(0f, x),
        Random.Range(0f, y),
        0);

        transform.position += ShakeOffset;
    }

    public void Restore()
    {
        // Resets to a fixed position, not to where the camera was before shaking.
        transform.position = new Vector3(0f, 0f, -10f);
        ShakeOffset = new Vector3(0f, 0f, 0f);
    }
}
