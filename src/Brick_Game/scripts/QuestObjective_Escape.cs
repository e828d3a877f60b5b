/*
 * Escape objective whose progress is the hero's x position, clamped at zero, finishing once it
 * reaches target. A go prompt repeats every ten seconds, and again on the next frame whenever the
 * hero moves back. The plane is shown within ten units of target.
 */
using UnityEngine;

public class QuestObjective_Escape : QuestObjective
{
	private Hero hero;
	private float lastCounter;
	private float coolDown;
	private float coolDownTemp;

	void Start()
	{
		hero = GameObject.FindObjectOfType<Hero>();
		coolDown = 10;
		coolDownTemp = 0;
	}

	void Update () 
	{
		if(isFinished)
			return;
		
		if(coolDownTemp>0)
		{
			coolDownTemp-=Time.deltaTime;
		}
		else
		{
			BattleScene.Instance.battleGo.ShowGo();
			coolDownTemp = coolDown;
		}
		
		counter = hero.transform.position.x;
		
		if(counter<0)
			counter = 0;
			
		if(counter<lastCounter)
		{
			coolDownTemp = 0;
		}

		//设置激光 z 的距离
		if(counter>=target-10)
			BattleScene.Instance.ShowPlane(target);
		isFinished = (counter >= target);
		lastCounter = counter;

	}
}
