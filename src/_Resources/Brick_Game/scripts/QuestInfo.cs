/*
 * Shows objective progress on one label. Start picks a format string from each objective's type,
 * and Update reformats the label with status text about every half second.
 */
using UnityEngine;

public class QuestInfo : MonoBehaviour {
	private Quest _quest;
	public UILabel _labels;
	string StatusText;

	float TempTime = 0;
	float DelayTime = 0.5f;

	// Use this for initialization
	void Start () {
		_quest = BattleScene.Instance.quest;
		for(int i=0;i<_quest.objectives.Length;i++)
		{
			StatusText = "{0}";
			if(i<_quest.objectives.Length)
			{
				QuestObjective objective = _quest.objectives[i];
				if(objective is QuestObjective_Escape)
				{
					StatusText = GlobalText.TargetEscape;
				}
				else if(objective is QuestObjective_Survive)
				{
					StatusText = GlobalText.TargetSurvive;
				}
				else if(objective is QuestObjective_Boss)
				{
					// A Boss objective with target 1 and a specific zombie id gets its own format,
					// matching GetStatusText, which then returns that zombie's name.
					if(((QuestObjective_Boss)objective).target==1 && ((QuestObjective_Boss)objective).zombieId>0)
						StatusText = GlobalText.TargetTJL;
					else
						StatusText = GlobalText.TargetBoss;
				}
				else if(objective is QuestObjective_Kill)
				{
					StatusText = GlobalText.TargetKill;
				}
			}

			_labels.text = string.Format(StatusText,_quest.objectives[i].GetStatusText());
		}
	}
	
	// Update is called once per frame
	void Update () {
		// TempTime accumulates frame time; once it passes DelayTime the text refreshes and the
		// timer restarts at zero.
		if(TempTime>DelayTime)
		{
			for(int i=0;i<_quest.objectives.Length;i++)
			{
				_labels.text = string.Format(StatusText,_quest.objectives[i].GetStatusText());
			}

			TempTime = 0;
		}
		else
			TempTime+=Time.deltaTime;
	}
}
