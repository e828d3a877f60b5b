/*
 * Controls the regular quest panel, reachable through the static m_pIns set in Awake. InitData
 * passes the level to QuestUI for the details, rebuilds three recommended-weapon slots with icons
 * and gift markers, and picks a random tip. A recommended-weapon click shows a gift popup for an
 * unbought weapon that has a gift, or opens the shop. Invoke_AcceptTask records the start, sets
 * run state and loads Battle without using a ticket, and RefreshDaojv updates the medical and
 * grenade counts.
 */
using UnityEngine;
using System;
using System.Linq;
public class QuestUIControler : MonoBehaviour {

	public static QuestUIControler m_pIns;

	public Transform[] m_Recommend;

	public GameObject[] m_GiftFlag;

	private LevelData m_LevelData;

	public ShopUIControler m_ShopUIControler;

	public QuestUI _questUI;

	public UILabel _MedicalCount;
	public UILabel _GrenadesCount;

	public UILabel m_Tips;

	void Awake(){
		// The most recent Awake sets the static reference, so it points to whichever instance woke
		// last.
		m_pIns = this;
	}

	// Use this for initialization
	public void InitData (LevelData levelData) {
		gameObject.SetActive(true);

		m_LevelData = levelData;
		// The shared QuestUI is filled first; the recommend slots below depend only on
		// m_LevelData.
		_questUI.InitData (m_LevelData);

		for(int i = 0; i < 3; i++){
			Transform t = m_Recommend[i];
			// Only the "bg" child survives. Destroy is deferred to the end of the frame, so the
			// loop's indices stay the same.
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
			GiftData giftdata = DataManager.GiftDatas.Objects.Find(o => o.Type == Gift_Types.WUQI 
			                                                       && Util.GetOriginalID(o.Gift1ExtraData) == Util.GetOriginalID(weaponId));
			// The marker shows when a weapon gift exists for the same base ID (compared through
			// GetOriginalID) and that base weapon is not bought yet.
			m_GiftFlag[i].SetActive(giftdata != null && !GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(weaponId)));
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
					// Icons are drawn at half size on the slot's layer, with sprite depths raised
					// by 2 to sit above the background.
					child.localScale = Vector3.one * 0.5f;
					g.layer = t.gameObject.layer;

					UI2DSprite[] uisss = g.GetComponentsInChildren<UI2DSprite>();
					foreach(UI2DSprite uidepth in uisss){
						uidepth.depth += 2;
					}
				}
			}else{
				t.gameObject.SetActive(false);
			}
		}

		// Random.Range with ints excludes the upper bound, so any tip index from 0 to Length - 1
		// can be picked. The prefix is wrapped in NGUI colour markup.
		m_Tips.text = "[edc02f]TIPS:[-]" + GlobalText.TipsText[UnityEngine.Random.Range(0, GlobalText.TipsText.Length)];
			
		AudioManager.PlaySound(AudioManager.CloseDoorFilePath, 0.1f);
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
	/// An unbought weapon that has a gift shows the gift popup and keeps this panel open; otherwise
	/// the shop opens at the weapon and this panel closes.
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
		// EffectiveUser is reported only when the level Id is not zero.
		if (m_LevelData.Id != 0) {
			CollectInfoManager.EffectiveUser(new string[]{});
		}
		AudioManager.Instance.StopMusic();
		GameRunningData.Instance.LevelId = m_LevelData.Id;
		CollectInfoManager.LevelStart(new string[] {GameRunningData.Instance.LevelId.ToString()});
		GameRunningData.Instance.LastResult = true;
		// Both buy IDs are reset to -2 before Battle loads.
		GameRunningData.Instance.BuyWeaponID = -2;
		GameRunningData.Instance.BuyHeroID = -2;
		Loading.Instance.ApplicationLoadLevel("Battle");

	}

	public void RefreshDaojv(){
		_MedicalCount.text = GameRunningData.Instance.MedicalCount + "";
		_GrenadesCount.text = GameRunningData.Instance.GrenadesCount + "";
	}
}
