/*
 * Runs a level with three timed events. One skeleton is swapped for a hint sign after the pump
 * check fires, a second skeleton appears once the gravity reversal's sprite is hidden, and the
 * exit is shown only while the dead-hands block's animator reports Dead. Neither Start nor
 * ResetLevel calls its base version, so LevelScript's skeleton queue is never built and the
 * skeletons are toggled by hand. Two flags make the dialogue and the second spawn happen once per
 * reset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Level731 : LevelScript
{
    public ExitBlock exitBlock;
    public DeadHandsBlock deadHandsBlock;
    public SkeletonMan skeletonMan1;
    public SkeletonMan skeletonMan2;
    public GravityReversal gravityReversal1;
    public HintSign hintSign1;
    public Pump pump1;
    public Player player;

    private bool m_pumpUsed;
    private bool m_gravityDrunk;

    protected override void Start()
    {
        ResetLevel();
    }

    public override void ResetLevel()
    {
        SetObjectVisible(skeletonMan1, true);
        SetObjectInteractable(skeletonMan1, true);
        skeletonMan1.StartGlitch();
        exitBlock.gameObject.SetActive(false);

        SetObjectVisible(hintSign1, false);
        SetObjectInteractable(hintSign1, false);
        SetObjectVisible(skeletonMan2, false);
        SetObjectInteractable(skeletonMan2, false);

        m_pumpUsed = false;
        m_gravityDrunk = false;
    }

    protected override void Update()
    {
        // Re-evaluated every frame, so the exit follows the Dead flag both on and off.
        if (deadHandsBlock.GetComponent<Animator>().GetBool("Dead"))
        {
            exitBlock.gameObject.SetActive(true);
        }
        else
        {
            exitBlock.gameObject.SetActive(false);
        }

        // Fires once per reset, on the first frame the pump's Activated flag reads false.
        if (!m_pumpUsed && !pump1.GetComponent<Animator>().GetBool("Activated"))
        {
            StartCoroutine(TalkToPlayerAfterPumpUse(0.2f));
            m_pumpUsed = true;
        }

        // A disabled sprite on the gravity reversal is taken as the signal to spawn the second
        // skeleton.
        if (!m_gravityDrunk && !gravityReversal1.GetComponent<SpriteRenderer>().enabled)
        {
            SpawnSkeletonMan();
            m_gravityDrunk = true;
        }

        base.Update();
    }

    private IEnumerator TalkToPlayerAfterPumpUse(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        var dialogText = new List<string>() {
            "Good job.",
        };

        Dialogue(dialogText);

        // Started right after the dialogue is created, not after it closes.
        StartCoroutine(ReplaceSkeletonMan());
    }

    private void SpawnSkeletonMan()
    {
        skeletonMan2.StartGlitch();
        SetObjectVisible(skeletonMan2, true);
        SetObjectInteractable(skeletonMan2, true);
    }

    private IEnumerator ReplaceSkeletonMan()
    {
        SetObjectVisible(hintSign1, true);
        SetObjectInteractable(hintSign1, true);
        // Glitches first and hides 0.2 s later, the same pattern as LevelScript.RemoveSkeletonMan,
        // but with the hint sign shown at the start.
        skeletonMan1.StartGlitch();

        yield return new WaitForSeconds(0.2f);

        SetObjectVisible(skeletonMan1, false);
        SetObjectInteractable(skeletonMan1, false);

    }

    private void Dialogue(List<string> dialogText)
    {
        var portraits = Enumerable.Repeat("SkeletonMan", dialogText.Count).ToList();
        DialogueHandler.GetInstance().CreateDialogue(dialogText.ToList(), portraits, DialogueClosed);
        player.GetController().Velocity = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Empty callback: CreateDialogue takes a close handler, and this level needs no action on
    /// close.
    /// </summary>
    private void DialogueClosed()
    {
    }
}
