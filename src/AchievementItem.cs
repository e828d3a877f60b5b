/*
 * Fills and handles one row of the medal screen. InitData stores the entry and its panel, then
 * RefreshUI fills the labels. When Progress holds the -100 marker that MedalControler sets for
 * finished entries, RefreshUI shows the claim button instead of the counter. OnReceive records the
 * claim in the panel's received list, pays the reward and raises MedalUIControler.RefreshFlag so
 * the list is rebuilt.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{

	public AchievementData _achievementData;
	public GameObject _ReceiveButton;
	public GameObject _ProgressGameObject;
	public GameObject _Price;
	public UILabel _Explain;
	public UILabel _Title;
	public MedalPanel _type;

	public void InitData (AchievementData _achData, MedalPanel type)
	{
		_type = type;
		_achievementData = _achData;
		RefreshUI ();
	}


	private void RefreshUI ()
	{
		int _level = _achievementData.Progress;
		int _levelGoal = _achievementData.Target;

		// The description may hold a {0} slot that takes the target; with Target 50, "Kill {0}"
		// becomes "Kill 50".
		if (_achievementData.Explain.Contains("{0}"))
        {
            _Explain.text = string.Format(_achievementData.Explain, _levelGoal);
        }
        else
        {
            _Explain.text = _achievementData.Explain;
        }      
		
		_Title.text = _achievementData.Name;
		_ReceiveButton.SetActive (_level == -100);
		_ProgressGameObject.SetActive (_level != -100);
		// The collider size and center differ between the claimable layout and the in-progress
		// layout.
		if (_level == -100) {
			GetComponent<BoxCollider2D> ().size = new Vector2 (620, 110);
            GetComponent<BoxCollider2D>().center = new Vector2(-15, 0);
		} else {
			GetComponent<BoxCollider2D> ().size = new Vector2 (770, 110);
		    GetComponent<BoxCollider2D>().center = new Vector2(75, 0);
		}

				
		

		if (_level != -100) {
			// Children are matched by name, so the prefab must keep children named Target and
			// Text; Progress 30 with Target 50 shows 30 and /50.
			for (int i=0; i<_ProgressGameObject.transform.childCount; i++) {
				Transform child = _ProgressGameObject.transform.GetChild (i);
				
				if (child.name.Equals ("Target")) {
					child.GetComponent<UILabel> ().text = "/" + _levelGoal;
				}
				
				if (child.name.Equals ("Text")) {
					child.GetComponent<UILabel> ().text = _level.ToString ();
				}
				
				
			}
		}

		for (int i=0; i<_Price.transform.childCount; i++) {
			Transform child = _Price.transform.GetChild (i);
			
			if (child.name.Equals ("Gold")) {
				// A reward of 0 hides its label, so an entry paying both gold and gems shows both
				// labels.
				child.gameObject.SetActive((_achievementData.RewardGold > 0 ? true : false));
				child.GetComponent<UILabel> ().text = _achievementData.RewardGold.ToString ();
			}
			
			if (child.name.Equals ("Gem")) {
				child.gameObject.SetActive((_achievementData.RewardGems > 0 ? true : false));
				child.GetComponent<UILabel> ().text = _achievementData.RewardGems.ToString ();	
			}
				
		}
	}
	
	public void OnReceive ()
	{
		switch (_type) {
		case MedalPanel.ACHIEVEMENT:
			// Recording the id makes GetAllAchievementDataShouldShow skip this entry in every
			// later build of the list.
			GameRunningData.Instance.ReceivedAchievement.Add (_achievementData.Id);
			break;
		case MedalPanel.DAILY:
                GameRunningData.Instance.ReceivedDaily.Add (_achievementData.Id);
            break;
        }
        // Gold takes precedence: gems are granted only when RewardGold is 0, so an entry paying
        // both gives only the gold.
        if (_achievementData.RewardGold > 0)
        {
            AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f);
            Util.GetItem(Item_Type.Gold, 0, _achievementData.RewardGold, true);
        }
        else
        {
			AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
            Util.GetItem(Item_Type.Gem, 0, _achievementData.RewardGems, true);

        }
		MedalUIControler.m_pIns.RefreshGoldAndGem ();
        MedalUIControler.RefreshFlag = true;
    }
    
}
