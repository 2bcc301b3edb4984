using UnityEngine;

/// <summary>
/// Scrolls the camera it sits on at a set speed while scrolling is on.
/// </summary>
public class CameraController2D : MonoBehaviour
{
    #region Public Members

    public bool IsScrolling;
    public float ScrollingSpeedX;
    public float ScrollingSpeedY;

    #endregion

    #region MonoBehaviour

    void Update()
    {
        if (IsScrolling)
        {
            transform.position += new Vector3(ScrollingSpeedX, ScrollingSpeedY, 0f) * Time.deltaTime;
        }
    }

    #endregion
}
