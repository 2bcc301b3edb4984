/*
 * Each frame, LevelScript.UpdateSkeletons removes the current sequenced skeleton once the player
 * is within 70 units and shows the next.
 */
using UnityEngine;

public class LevelFreeFalling : LevelScript
{
    public Player player;

    protected override void Start()
    {
        ResetLevel();
        base.Start();
    }

    public override void ResetLevel()
    {
        base.ResetLevel();
    }

    protected override void Update()
    {
        UpdateSkeletons(player);

        base.Update();
    }
}
