/*
 * A FishCreature whose AddFishDataToCurrentGame does nothing, so this creature adds no fish data
 * to the current game.
 */
using UnityEngine;

public class ObstacleBurstSink : FishCreature
{
    protected override void AddFishDataToCurrentGame()
	{
    }
}
