using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This should be inherited by every level script, as it contains basic functions that are used by every level.
/// </summary>
public class LevelScript : MonoBehaviour
{
    protected Queue<SkeletonMan> m_skeletonManList;
    protected SkeletonMan m_closestSkeletonMan;

    protected virtual void Start()
    {
        SetupSkeletons();
    }

    protected virtual void Update()
    {
    }

    public virtual void ResetLevel()
    {
        SetupSkeletons();
    }

    /// <summary>
    /// Sets an object to also be interactable
    /// </summary>
    protected void SetObjectInteractable(InteractableObject interactableObject, bool state)
    {
        // Interactability is set by layer alone: Triggers to interact, NonCollide to ignore.
        interactableObject.gameObject.layer = (state) ? LayerMask.NameToLayer("Triggers") : LayerMask.NameToLayer("NonCollide");
    }

    /// <summary>
    /// Sets a gameobject as visible or non-visible
    /// </summary>
    protected void SetObjectVisible(InteractableObject interactableObject, bool state)
    {
        interactableObject.GetComponent<SpriteRenderer>().enabled = state;
    }

    /// <summary>
    /// Remove a skeletonMan with a glitchEffect
    /// </summary>
    protected IEnumerator RemoveSkeletonMan(float waitTime, SkeletonMan skeletonMan)
    {
        skeletonMan.StartGlitch();

        yield return new WaitForSeconds(waitTime);

        SetObjectVisible(skeletonMan, false);
        SetObjectInteractable(skeletonMan, false);
    }

    protected void SetupSkeletons()
    {
        m_skeletonManList = new Queue<SkeletonMan>();

        // Only SkeletonMen with SequenceOrder zero or more take part, in ascending order. Negative
        // values are left as the scene set them.
        var orderedSkeletonMan = FindObjectsOfType<SkeletonMan>().OrderBy(s => s.SequenceOrder);
        foreach (SkeletonMan skeletonMan in orderedSkeletonMan.Where(s => s.SequenceOrder >= 0))
        {
            m_skeletonManList.Enqueue(skeletonMan);
            SetObjectVisible(skeletonMan, false);
            SetObjectInteractable(skeletonMan, false);
        }

        if (m_skeletonManList.Count <= 0)
            return;                                 // If there is no SkeletonMan's, there is nothing to do.

        // Only the front of the queue is shown. The rest stay hidden until UpdateSkeletons reaches
        // them.
        m_closestSkeletonMan = m_skeletonManList.Dequeue();
        SetObjectVisible(m_closestSkeletonMan, true);
    }

    protected void UpdateSkeletons(Player player)
    {
        // Within 70 units the current one is removed and the next is shown. When the queue is
        // empty the current one becomes null, which ends the sequence.
        if (m_closestSkeletonMan != null && Vector3.Distance(player.transform.position, m_closestSkeletonMan.transform.position) < 70f)
        {
            if (m_closestSkeletonMan != null)
            {
                StartCoroutine(RemoveSkeletonMan(0.2f, m_closestSkeletonMan));
            }
            if (m_skeletonManList.Count > 0)
            {
                m_closestSkeletonMan = m_skeletonManList.Dequeue();
                SetObjectVisible(m_closestSkeletonMan, true);
                m_closestSkeletonMan.StartGlitch();
            }
            else
            {
                m_closestSkeletonMan = null;
            }
        }
    }
}
