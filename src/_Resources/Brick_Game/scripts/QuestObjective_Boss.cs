/*
 * Kill objective that counts only zombie deaths with defenceType 4, optionally limited to one
 * zombie id. Once at most one kill remains, it moves the remaining target's health display onto
 * the boss bar.
 */
using UnityEngine;

public class QuestObjective_Boss : QuestObjective_Kill {

	public override string GetStatusText ()
	{
		if(target == 1 && zombieId>0)
			return DataManager.Zombies.GetObject(zombieId).Name;
		else
			return base.GetStatusText ();
	}
	
	public override void OnEvent (EventBus.EventType type, object param)
	{
		if(isFinished)
			return;
		
		if(type == EventBus.EventType.ZOMBIE_DIE && param is Zombie)
		{
			Zombie zombie = param as Zombie;
			
			if(zombie.defenceType != 4)
				return;
			if(zombieId == 0 || zombie.id == zombieId)
			{
				counter ++;
				if(counter >= target)
				{
					BattleScene.Instance.SlowAndZoomIn(0.2f, zombie.transform.position, 1.5f, 2.0f);
					isFinished = true;
				}
				
				//拖杀 <=1时 boss 血条变化
				if(target - counter < 1.5f)
				{
					Character[] enemies = BattleScene.Instance.GetEnemies();
					foreach(Character z in enemies)
					{
						if(z.Dying)
						{
							continue;
						}
						if(!(z is Zombie))
						{
							continue;
						}
						else
						{
							if(zombieId!=0 && ((Zombie)z).id!=zombieId)
							{
								continue;
							}
						}
						
						z.lifeBar.transform.parent.gameObject.SetActive(false);
						z.lifeBar = BattleScene.Instance._bossBlood.gameObject;
						BattleScene.Instance._bossBlood.ShowBossBlood();
						z.UpdateLifeBar();	
						break;
					}
				}

			}
		}
	}
}
