/*
 * Shows one three-tier level group: a level ID splits into a group (ID / 100) and a tier (ID %
 * 100). InitData shows the tier buttons up to the current tier, selects the current one, and
 * rebuilds three recommended-weapon slots with icons and gift markers. While enabled,
 * OnButtonClick listens to group-4 button clicks, swaps m_LevelData to the chosen tier's level and
 * refills the shared QuestUI. Recommended weapons open a gift popup or the shop, and
 * Invoke_AcceptTask spends one TJL ticket before loading the Battle scene.
 */
using UnityEngine;
using System;
using System.Linq;
public class QuestTJLUIControler : MonoBehaviour {

	public Transform[] m_Recommend;

	private LevelData m_LevelData;

	public ShopUIControler m_ShopUIControler;

	public QuestUI _questUI;

	public MainButton[] mbs;

	public GameObject[] m_GiftFlag;

	// Use this for initialization
	public void InitData (LevelData levelData) {
		gameObject.SetActive(true);
		m_LevelData = levelData;

		// The tier is the last two digits clamped to 1..3: Id 205 gives 5, clamped to 3; Id 200
		// gives 0, clamped to 1. A button is shown for each tier up to this one, so tier 2 shows
		// buttons 1 and 2.
		int intTJLId = Mathf.Clamp(m_LevelData.Id % 100, 1, 3);
		mbs[2].gameObject.SetActive(intTJLId > 2);
		mbs[1].gameObject.SetActive(intTJLId > 1);
		mbs[0].gameObject.SetActive(intTJLId > 0);

		OpenNotByClick(intTJLId);

		for(int i = 0; i < 3; i++){
			Transform t = m_Recommend[i];
			// Everything except the child named "bg" is removed. Destroy takes effect after the
			// current frame, so childCount and the indices stay the same during this loop.
			for(int j = 0; j < t.childCount; j++){
				if(!t.GetChild(j).gameObject.name.Equals("bg")){
					GameObject.Destroy(t.GetChild(j).gameObject);
				}
			}

			int weaponId = 0;
			switch(i){
				case 0:
					weaponId = m_LevelData.Recommend1;
					break;
				case 1:
					weaponId = m_LevelData.Recommend2;
					break;
				case 2:
					weaponId = m_LevelData.Recommend3;
					break;
			}
			// Matching goes through GetOriginalID on both sides, so any ID that maps to the same
			// base weapon finds the same gift. The marker shows only while that base weapon is not
			// in WeaponsBuyFlag.
			GiftData giftdata = DataManager.GiftDatas.Objects.Find(o => o.Type == Gift_Types.WUQI &&
				Util.GetOriginalID(o.Gift1ExtraData) == Util.GetOriginalID(weaponId));
			m_GiftFlag[i].SetActive(giftdata != null && !GameRunningData.Instance.WeaponsBuyFlag.
			                        Contains(Util.GetOriginalID(weaponId)));
			WeaponData weaponData = DataManager.Weapons.GetObject(weaponId);
			if(weaponData != null){
				if(!t.gameObject.activeSelf){
					t.gameObject.SetActive(true);
				}
				GameObject g = Instantiate(weaponData.IconPrefab) as GameObject;
				if(g != null && t != null){
					Transform child = g.transform;
					child.parent = t;
					child.localPosition = Vector3.zero;
					child.localRotation = Quaternion.identity;
					// The icon is drawn at half size on the slot's layer, and its sprite depths
					// are raised by 2 so it draws above the slot background.
					child.localScale = Vector3.one * 0.5f;
					g.layer = t.gameObject.layer;

					UI2DSprite[] uisss = g.GetComponentsInChildren<UI2DSprite>();
					foreach(UI2DSprite uidepth in uisss){
						uidepth.depth += 2;
					}
				}
			}else{
				// A recommend ID with no weapon data hides the whole slot.
				t.gameObject.SetActive(false);
			}
		}

		AudioManager.PlaySound(AudioManager.CloseDoorFilePath, 0.1f);
	}

	/// <summary>
	/// The handler is attached only while this panel is enabled, so group-4 clicks are ignored
	/// while it is hidden.
	/// </summary>
	void OnEnable(){
		MainButton.OnGroupButtonClick += OnButtonClick;
	}

	void OnDisable(){
		MainButton.OnGroupButtonClick -= OnButtonClick;
	}

	public void OnButtonClick(int Group, int which){
		// Only group 4 is handled. Buttons 1..3 pick the same-hundred level: Id 205 with which 2
		// gives 202. Any other value leaves tjlid at 0.
		if(Group != 4){
			return;
		}
		int tjlid = 0;
		switch(which){
			case 1:
				tjlid = m_LevelData.Id / 100 * 100 + 1;
				break;
			case 2:
				tjlid = m_LevelData.Id / 100 * 100 + 2;
				break;
			case 3:
				tjlid = m_LevelData.Id / 100 * 100 + 3;
				break;
		}

		// Later recommend clicks and Invoke_AcceptTask use the newly chosen level.
		m_LevelData = DataManager.Levels.GetObject(tjlid);
		_questUI.InitData(m_LevelData);
	}

	/// <summary>
	/// Selects the first group-4 button whose ButtonID equals the tier by marking it startsActive
	/// and calling its OnClick.
	/// </summary>
	private void OpenNotByClick(int flag){
		foreach (MainButton mb in mbs) {
			if (mb.Group == 4 && mb.ButtonID == flag) {
				mb.startsActive = true;
				mb.OnClick();
				break;
			}
		}
	}
	
	public void OnClickRecommendWeapon1(){
		OpenRecommendWeapon(Util.GetOriginalID(m_LevelData.Recommend1));
	}
	public void OnClickRecommendWeapon2(){
		OpenRecommendWeapon(Util.GetOriginalID(m_LevelData.Recommend2));
	}
	public void OnClickRecommendWeapon3(){
		OpenRecommendWeapon(Util.GetOriginalID(m_LevelData.Recommend3));
	}
	
	/// <summary>
	/// An unbought weapon that has a matching gift shows the gift popup and leaves this panel open;
	/// otherwise the shop opens at that weapon and this panel closes.
	/// </summary>
	private void OpenRecommendWeapon(int weaponId){
		AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
		GiftData giftdata = DataManager.GiftDatas.Objects.Find(o => o.Type == Gift_Types.WUQI 
		                                                       && Util.GetOriginalID(o.Gift1ExtraData) == Util.GetOriginalID(weaponId));
		if(giftdata != null &&
		   !GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(weaponId))){
			GiftUIControl.Instance.ShowWUQI(giftdata, 1);
		}else{
			m_ShopUIControler.InvokeOpenShopToWeapon(weaponId);
			gameObject.SetActive(false);
		}
	}
	
	public void Invoke_QuestClose(){
		gameObject.SetActive(false);
	}
	
	public void Invoke_AcceptTask(){
		// Each start costs one ticket. With none left, the FUB gift is shown and the level is not
		// started.
		if(GameRunningData.Instance.TJLSize > 0){
			GameRunningData.Instance.TJLSize--;
		}else{
			GiftUIControl.Instance.ShowFUB();
			return;
		}

		MapUIControler.m_pIns.RefreshTJLSize();

		AudioManager.Instance.StopMusic();
		// Run state is set before the scene load: the level to play, a LastResult of true, and
		// both buy IDs reset to -2.
		GameRunningData.Instance.LevelId = m_LevelData.Id;
		CollectInfoManager.LevelStart(new string[] {GameRunningData.Instance.LevelId.ToString()});
		GameRunningData.Instance.LastResult = true;
		GameRunningData.Instance.BuyWeaponID = -2;
		GameRunningData.Instance.BuyHeroID = -2;
		Loading.Instance.ApplicationLoadLevel("Battle");
		
	}

	public void RefreshTJLSize(){
		_questUI.RefreshTJLSize();
	}
}
