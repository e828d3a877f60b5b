/*
 * Finishes after target seconds of accumulated frame time.
 */
using UnityEngine;

public class QuestObjective_Survive : QuestObjective
{
	void Update () 
	{
		if(isFinished)
			return;
		
		counter += Time.deltaTime;
		
		if(counter >= target)
			isFinished = true;
	}
}
