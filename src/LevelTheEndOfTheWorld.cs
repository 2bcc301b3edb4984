/*
 * Replaces the hint sign with an interactable, glitching skeleton the first time the death count
 * at index 1 is above zero. Start does not call base.Start, so no skeleton queue is built.
 */
using UnityEngine;

public class LevelTheEndOfTheWorld : LevelScript
{
    public SkeletonMan skeletonMan1;
    public HintSign hintSign1;

    private bool m_hasDied;

    protected override void Start()
    {
        SetObjectVisible(skeletonMan1, false);
        SetObjectInteractable(skeletonMan1, false);
        m_hasDied = false;
    }

    protected override void Update()
    {
        // m_hasDied limits the swap to once; there is no ResetLevel override here to clear it.
        if (!m_hasDied && CheckIfPlayerHasDied())
        {
            m_hasDied = true;
            ReplaceHintSign();
        }
    }

    private bool CheckIfPlayerHasDied()
    {
        var deaths = GameStats.Instance.GetDeaths();

        return deaths[1] > 0;
    }

    private void ReplaceHintSign()
    {
        SetObjectVisible(hintSign1, false);
        SetObjectInteractable(hintSign1, false);
        SetObjectVisible(skeletonMan1, true);
        SetObjectInteractable(skeletonMan1, true);
        skeletonMan1.StartGlitch();
    }
}
