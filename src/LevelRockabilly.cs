/*
 * Chains three skeletons: coming within 70 units of a visible one removes it and reveals the next,
 * and the third stays once shown.
 */
using UnityEngine;

public class LevelRockabilly : LevelScript
{
    public Player player;
    public SkeletonMan skeletonMan1;
    public SkeletonMan skeletonMan2;
    public SkeletonMan skeletonMan3;

    protected override void Start()
    {
        ResetLevel();
        base.Start();
    }

    public override void ResetLevel()
    {
        skeletonMan1.GetComponent<SpriteRenderer>().enabled = true;
        skeletonMan2.GetComponent<SpriteRenderer>().enabled = false;
        skeletonMan3.GetComponent<SpriteRenderer>().enabled = false;
        // If these skeletons have a SequenceOrder of 0 or more, the SetupSkeletons call inside
        // base.ResetLevel overrides the sprite states set just above.
        base.ResetLevel();
    }

    protected override void Update()
    {
        if (checkIfClose(player.transform, skeletonMan1.transform))
        {
            StartCoroutine(RemoveSkeletonMan(0.2f, skeletonMan1));
            skeletonMan2.GetComponent<SpriteRenderer>().enabled = true;
            skeletonMan2.StartGlitch();
        }
        if (checkIfClose(player.transform, skeletonMan2.transform))
        {
            StartCoroutine(RemoveSkeletonMan(0.2f, skeletonMan2));
            skeletonMan3.GetComponent<SpriteRenderer>().enabled = true;
            skeletonMan3.StartGlitch();
        }

        base.Update();
    }

    /// <summary>
    /// Requires the other sprite to be enabled, so hidden skeletons never count as close. The
    /// parameter named player is used only for its position.
    /// </summary>
    private bool checkIfClose(Transform player, Transform other)
    {
        if (Vector3.Distance(player.transform.position, other.position) < 70f && other.GetComponent<SpriteRenderer>().enabled)
            return true;
        return false;
    }
}
