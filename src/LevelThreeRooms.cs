/*
 * Each frame, LevelScript.UpdateSkeletons removes the nearest sequenced skeleton within 70 units
 * and reveals the next one in the queue.
 */
using UnityEngine;

public class LevelThreeRooms : LevelScript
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
