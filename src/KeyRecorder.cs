using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Records which movement keys are held against the time since the level started, and plays a
/// recording back at the same times.
/// </summary>
public static class KeyRecorder
{
    #region Private Members

    private static readonly KeyCode[] RecordedKeys = { KeyCode.A, KeyCode.D, KeyCode.Space };

    private static List<float> m_times = new List<float>();     // When each sample was taken
    private static List<bool[]> m_samples = new List<bool[]>(); // Which of RecordedKeys were held then
    private static int m_replayIndex = -1;                      // The sample that replays now

    #endregion

    #region Public Accessors

    public static bool IsRecording { get; private set; }
    public static bool IsReplaying { get; private set; }

    #endregion

    #region Public Interfaces

    public static void StartRecording()
    {
        m_times.Clear();
        m_samples.Clear();
        IsRecording = true;
        IsReplaying = false;
    }

    /// <summary>
    /// Replays the last recording from its start.
    /// </summary>
    public static void StartReplaying()
    {
        m_replayIndex = -1;
        IsReplaying = true;
        IsRecording = false;
    }

    public static void Update(float startingTime)
    {
        float time = Time.time - startingTime;
        if (IsRecording)
        {
            m_times.Add(time);
            m_samples.Add(RecordedKeys.Select(Input.GetKey).ToArray());
        }
        else if (IsReplaying)
        {
            while (m_replayIndex + 1 < m_times.Count && m_times[m_replayIndex + 1] <= time)
            {
                m_replayIndex++;
            }
        }
    }

    /// <summary>
    /// Whether the replay holds the key now; false when nothing replays.
    /// </summary>
    public static bool IsKeySimulatedDown(KeyCode key)
    {
        return IsReplaying && m_replayIndex >= 0 && m_samples[m_replayIndex][System.Array.IndexOf(RecordedKeys, key)];
    }

    #endregion
}
