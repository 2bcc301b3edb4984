/*
 * Hides the level's skeleton with a glitch once the pump is no longer active. The sprite check
 * stops new removals after RemoveSkeletonMan disables the sprite.
 */
using UnityEngine;

public class LevelDuck : LevelScript
{
    public Player player;
    public SkeletonMan skeletonMan1;
    public Pump pump1;

    protected override void Start()
    {
        ResetLevel();
        base.Start();
    }

    public override void ResetLevel()
    {
        skeletonMan1.GetComponent<SpriteRenderer>().enabled = true;
        // Visible but not interactable.
        SetObjectInteractable(skeletonMan1, false);

        base.ResetLevel();
    }

    protected override void Update()
    {
        if (!pump1.IsActive && skeletonMan1.GetComponent<SpriteRenderer>().enabled)
        {
            StartCoroutine(RemoveSkeletonMan(0.02f, skeletonMan1));
        }

        base.Update();
    }
}
