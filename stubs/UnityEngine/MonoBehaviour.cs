// Stand-in for the Unity engine, written from this project's calls: behaviours and their
// coroutines. The host's player loop (Host.Step) sends the messages and resumes the coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        /// <summary>The routine runs to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Coroutine.s_running.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.s_running.RemoveAll(c => c.m_owner == this && c.m_root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutine.s_running.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            Coroutine.s_running.RemoveAll(c => c.m_owner == this);
        }
    }

    public sealed class Coroutine
    {
        internal static List<Coroutine> s_running = new List<Coroutine>();
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private int m_resumeFrame;
        private float m_resumeTime;
        private bool m_atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_root = routine;
            m_stack.Push(routine);
        }

        /// <summary>
        /// Null or a number waits a frame, WaitForSeconds waits scaled time, WaitForEndOfFrame
        /// waits for the end of the frame; a nested routine runs until it ends.
        /// </summary>
        internal bool IsDue(bool endOfFrame)
        {
            return m_atEndOfFrame == endOfFrame && Time.frameCount >= m_resumeFrame && Time.time >= m_resumeTime;
        }

        internal void Advance()
        {
            while (m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                if (!top.MoveNext())
                {
                    m_stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    m_stack.Push((IEnumerator)top.Current);
                    continue;
                }
                m_atEndOfFrame = top.Current is WaitForEndOfFrame;
                m_resumeFrame = m_atEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                WaitForSeconds wait = top.Current as WaitForSeconds;
                m_resumeTime = wait != null ? Time.time + wait.m_seconds : 0f;
                return;
            }
            s_running.Remove(this);
        }

        /// <summary>Resumes every routine that is due; those of destroyed or inactive objects end.</summary>
        internal static void ResumeAll(bool endOfFrame)
        {
            foreach (Coroutine coroutine in s_running.ToArray())
            {
                if (!s_running.Contains(coroutine) || !coroutine.IsDue(endOfFrame))
                    continue;
                if (coroutine.m_owner == null || !coroutine.m_owner.gameObject.activeInHierarchy)
                    s_running.Remove(coroutine);
                else
                    coroutine.Advance();
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }
}
