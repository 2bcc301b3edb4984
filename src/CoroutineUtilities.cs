/*
 * Coroutine helper that waits delay seconds of real time, ignoring Time.timeScale, yielding once
 * per frame.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtilities 
{
	public static IEnumerator WaitForRealTime(float delay)
    {
         while(true)
         {
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                 yield return 0;
            }
            break;
         }
    }
}
