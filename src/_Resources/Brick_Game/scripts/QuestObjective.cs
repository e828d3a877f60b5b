/*
 * Base quest objective; default status is target minus counter, truncated and floored at zero,
 * e.g. 10 and 3.6 give 6.
 */
using UnityEngine;

public abstract class QuestObjective : MonoBehaviour {
	public float target;
	public float counter;
	public bool isFinished = false;
	public string statusTextFormat;
	
	public virtual string GetStatusText()
	{
		return Mathf.Max(0 , (int)(target - counter)).ToString();
	}
	
	public virtual void OnEvent(EventBus.EventType type, object param)
	{
	}
}
