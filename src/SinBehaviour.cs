/*
 * Moves the object each frame along sine-shaped offsets in x and y, forcing z to 0, while On is
 * true.
 */
using UnityEngine;

public class SinBehaviour : MonoBehaviour {
    #region Public Members

    public float PeriodX;
    public float AmplitudeX;
    public float PeriodY = 1f;
    public float AmplitudeY = 1f;
    public bool On = true;

    #endregion

    #region Private Members

    private float time;

    #endregion

    #region MonoBehaviour

	void Start () {
	
	}
	
	void Update () {
        if (On)
        {
            time += Time.deltaTime;
            // Each frame adds sin(time/period)*amplitude/period times timeScale; period 1 and
            // amplitude 1 at time 1.57 add about 1 unit.
            transform.localPosition = new Vector3(
                transform.localPosition.x + Mathf.Sin(Divide(time, PeriodX)) * Divide(AmplitudeX, PeriodX) * Time.timeScale,
                transform.localPosition.y + Mathf.Sin(Divide(time, PeriodY)) * Divide(AmplitudeY, PeriodY) * Time.timeScale,
                0f);
        }
	}

    #endregion

    #region Private Utilities

    private float Divide(float numerator, float denominator)
    {
        // A zero period yields 0, so the default PeriodX of 0 leaves x unchanged.
        if (denominator == 0f)
        {
            return 0f;
        }
        return numerator / denominator;
    }

    #endregion
}
