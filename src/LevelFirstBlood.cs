/*
 * Swaps two skeletons once the player passes x = -48. The first glitches away, and the second,
 * interactable since reset, becomes visible.
 */
using UnityEngine;

public class LevelFirstBlood : LevelScript
{
    public SkeletonMan skeletonMan1;
    public SkeletonMan skeletonMan2;
    public Player player;

    private bool trigger1;

    protected override void Start()
    {
        ResetLevel();
        base.Start();
    }

    public override void ResetLevel()
    {
        SetObjectVisible(skeletonMan1, true);
        SetObjectInteractable(skeletonMan1, false);
        skeletonMan1.StartGlitch();
        SetObjectVisible(skeletonMan2, false);
        // Hidden yet already interactable, so the trigger only needs to make it visible.
        SetObjectInteractable(skeletonMan2, true);

        trigger1 = false;

        base.ResetLevel();
    }

    protected override void Update()
    {
        base.Update();
        if (player.transform.position.x > -48 && !trigger1)
        {
            StartCoroutine(RemoveSkeletonMan(0.2f, skeletonMan1));
            SetObjectVisible(skeletonMan2, true);
            skeletonMan2.StartGlitch();
            // Keeps the swap to one time per reset.
            trigger1 = true;
        }
    }
}
