/*
 * Finishes when every objective is finished and runs onFinish exactly once. With no objectives
 * assigned, it collects those on the same object at start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Quest : MonoBehaviour {
	public QuestObjective[] objectives;
	public bool isFinished = false;
	
	public List<EventDelegate> onFinish = new List<EventDelegate>();
	
	void Start()
	{
		if(objectives == null || objectives.Length == 0)
		{
			objectives = GetComponents<QuestObjective>();
		}
	}
	
	void Update()
	{
		if(isFinished)
			return;
		
		foreach(QuestObjective objective in objectives)
		{
			if(!objective.isFinished)
				return;
		}
		
		isFinished = true;
		EventDelegate.Execute(onFinish);
	}
}
