/*
 * Switches a block between an active state (animator flag on, Triggers layer) and an inactive one
 * (flag off, NonCollide layer).
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class DuckBlock : Block
{
    void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    public void Activate()
    {
        m_animator.SetBool("Activated", true);
        gameObject.layer = LayerMask.NameToLayer("Triggers");
    }

    public void Deactivate()
    {
        m_animator.SetBool("Activated", false);
        gameObject.layer = LayerMask.NameToLayer("NonCollide");
    }

    public override void ResetBlock()
    {
        // Resetting restores the animator's activated flag, then runs the base reset.
        m_animator.SetBool("Activated", true);
        base.ResetBlock();
    }
}
