/*
 * Counts zombie-death events, from any zombie or only those matching zombieId, and finishes with a
 * slow zoom on the kill that reaches target.
 */
using UnityEngine;

public class QuestObjective_Kill : QuestObjective
{
	public int zombieId;
	
	public override void OnEvent (EventBus.EventType type, object param)
	{
		if(isFinished)
			return;
		
		if(type == EventBus.EventType.ZOMBIE_DIE && param is Zombie)
		{
			Zombie zombie = param as Zombie;
			
			if(zombieId == 0 || zombie.id == zombieId)
			{
				counter ++;
				if(counter >= target)
				{
					BattleScene.Instance.SlowAndZoomIn(0.2f, zombie.transform.position, 1.5f, 2.0f);
					isFinished = true;
				}
			}
		}
	}
}
