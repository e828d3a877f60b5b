/*
 * Fills the quest detail panel for one level: gold and gem rewards with a collected marker, hero
 * and weapon fragment previews, objective text, a random street thumbnail, an optional boss
 * preview, score targets and the TJL ticket count. Tjl levels take the first reward row for their
 * ID. Other levels use the Score 0 row for gold and gem and the Score 3 row for fragments. A boss
 * preview is scheduled through Invoke outside the Battle scene and read later from bossZombieData
 * by AddBoss. Both quest panel controllers in this program call InitData.
 */
using UnityEngine;
using System;

public class QuestUI : MonoBehaviour {

	public UILabel m_GoldText;
	public UILabel m_GemText;
	public UILabel m_Title;
	public UILabel m_Quest_Objective_Target;
	public Transform m_ThumbParent;

	public Transform m_BossParent;

	private LevelData m_LevelData;

	public UILabel m_HP;
	public UILabel m_HIT;
	public UILabel m_TIME;
	public UILabel m_TJLSize;
	public UILabel m_TJLTargetTip;

	public Transform WeaponFragment;
	public Transform HeroFragment;

	// Use this for initialization
	public void InitData (LevelData levelData) {
		m_LevelData = levelData;

		LevelRewardData lrd = null;
		// Tjl levels match on level ID alone; other levels also need Score 0.
		if(m_LevelData.Type == DataTables.LevelDataType.Tjl){
			lrd = DataManager.LevelRewads.Objects.Find(r => r.LevelId == m_LevelData.Id);
		}else{
			lrd = DataManager.LevelRewads.Objects.Find(r => r.LevelId == m_LevelData.Id && r.Score == 0);
		}
		
		m_GoldText.text = lrd.Gold.ToString();
		m_GemText.text = lrd.Gem.ToString();
		if(m_LevelData.Type == DataTables.LevelDataType.Quest){
			// A Quest level counts its gem reward as collected once CurrLevel has reached its Id;
			// other levels count it when the Id is in TJLScore.
			m_GemText.transform.FindChild("ISGET").gameObject.SetActive(m_LevelData.Id <= GameRunningData.Instance.CurrLevel);
		}else{
			if(GameRunningData.Instance.TJLScore.Contains(m_LevelData.Id)){
				m_GemText.transform.FindChild("ISGET").gameObject.SetActive(true);
			}else{
				m_GemText.transform.FindChild("ISGET").gameObject.SetActive(false);
			}
		}


		LevelRewardData lrd1 = null;
		if (m_LevelData.Type == DataTables.LevelDataType.Tjl) {
			lrd1 = DataManager.LevelRewads.Objects.Find (r => r.LevelId == m_LevelData.Id);
		} else {
			// For non-Tjl levels the fragment previews come from the Score 3 row, not the Score 0
			// row used for gold and gem.
			lrd1 = DataManager.LevelRewads.Objects.Find (r => r.LevelId == m_LevelData.Id && r.Score == 3);
		}

		Transform HeroFragmentRoot = HeroFragment.FindChild ("Root");
		HeroFragmentRoot.DestroyAllChild ();
		// A zero LootHeroFragment means no hero fragment. Otherwise GetFragmentBaseID gives the
		// hero whose head prefab is shown.
		if (lrd1.LootHeroFragment == 0) {
			HeroFragment.gameObject.SetActive (false);
		} else {
			HeroFragment.gameObject.SetActive (true);
			HeroFragment.FindChild ("Text").GetComponent<UILabel>().text = GlobalText.FragmentGET1;
			HeroFragment.FindChild("DNA").gameObject.SetActive(true);
			HeroFragment.FindChild("Lock").gameObject.SetActive(false);

			HeroData headerData = DataManager.Heroes.GetObject(FragmentUtils.GetFragmentBaseID (lrd1.LootHeroFragment));
			Transform head = (Instantiate (headerData.HeadPrefab) as GameObject).transform;
			HeroFragmentRoot.AttachChild (head);

			UI2DSprite[] uis = head.GetComponentsInChildren<UI2DSprite>();
			foreach(UI2DSprite ui in uis){
				// Depths are raised by 4 so the head draws above the fragment frame.
				ui.depth += 4;
			}
		}
		
		Transform weaponFragmentRoot = WeaponFragment.FindChild ("Root");
		weaponFragmentRoot.DestroyAllChild ();
		// A zero LootWeaponFragment hides the weapon fragment box; otherwise the base weapon's
		// icon is shown.
		if (lrd1.LootWeaponFragment == 0) {
			WeaponFragment.gameObject.SetActive (false);
		} else {
			WeaponFragment.gameObject.SetActive (true);
			WeaponFragment.FindChild ("Text").GetComponent<UILabel>().text = GlobalText.FragmentGET1;
			WeaponFragment.FindChild("Lock").gameObject.SetActive(false);
			WeaponFragment.FindChild("Sprite").SetChildActive(FragmentUtils.GetWhichFragment (lrd1.LootWeaponFragment).ToString ());
			
			WeaponData weaponData = DataManager.Weapons.GetObject(FragmentUtils.GetFragmentBaseID (lrd1.LootWeaponFragment));
			Transform wea = (Instantiate (weaponData.IconPrefab) as GameObject).transform;
			weaponFragmentRoot.AttachChild (wea);
			
			UI2DSprite[] uis = wea.GetComponentsInChildren<UI2DSprite>();
			foreach(UI2DSprite ui in uis){
				ui.depth += 4;
			}
		}
		
		// This starting value is overwritten by TryGetValue below, which sets t to "{0}" again
		// when no template exists for the objective type, so only the parameter is shown.
		string t = "{0}";
		string TargetName = m_LevelData.QuestObjectiveType;
		string TargetParam = m_LevelData.QuestObjectiveTarget.ToString ();
		// A Boss objective reads QuestObjectiveParam as a zombie ID (0 if it does not parse). A
		// known zombie supplies its name, an unknown one the literal "Boss". Other objective types
		// keep QuestObjectiveTarget as the parameter.
		if (TargetName.Equals ("Boss")) {
			int bossId = 0;
			int.TryParse(m_LevelData.QuestObjectiveParam, out bossId);
			bossZombieData = DataManager.Zombies.GetObject(bossId);
			if(bossZombieData != null){
				TargetParam = bossZombieData.Name;

				if(!Application.loadedLevelName.Equals("Battle")){
					// CancelInvoke first means repeated InitData calls within the one-second delay
					// leave only one pending AddBoss.
					CancelInvoke("AddBoss");
					Invoke("AddBoss", 1);
				}
			}else{
				TargetParam = "Boss";
			}

		} else {
			if(m_BossParent != null){
				m_BossParent.gameObject.SetActive(false);
			}
			bossZombieData = null;
		}


		if (!GlobalText.QuestText.TryGetValue (TargetName, out t)) {
			t = "{0}";
		}
		if (m_Quest_Objective_Target != null) {
			m_Quest_Objective_Target.text = string.Format (t, TargetParam);
		}
		if (m_Title != null) {
			m_Title.text = m_LevelData.StreetName;
		}
		if (m_ThumbParent != null) {
			m_ThumbParent.DestroyAllChild ();
		}
		if (m_BossParent != null) {
			// The boss parent is emptied here, before the delayed AddBoss runs, so the preview is
			// added to a cleared parent.
			m_BossParent.DestroyAllChild ();
		}
		// The thumbnail is Thumb1 or Thumb2 with even odds: StreetId 4 can give
		// "Prefab/Scene/4/Thumb2".
		string path = "Prefab/Scene/" + m_LevelData.StreetId + 
				(UnityEngine.Random.value >= 0.5f?"/Thumb1":"/Thumb2");
		GameObject thumbPerfab = Resources.Load<GameObject> (path);
		if (thumbPerfab != null && m_ThumbParent != null) {
			GameObject go = Instantiate (thumbPerfab) as GameObject;
			if (go != null && m_ThumbParent != null) {
				Transform child = go.transform;
				child.parent = m_ThumbParent;
				child.localPosition = Vector3.zero;
				child.localRotation = Quaternion.identity;
				child.localScale = Vector3.one;
				go.layer = m_ThumbParent.gameObject.layer;
				go.GetComponent<UI2DSprite> ().depth = 2;
			}
		}

		if(m_HP != null){
			m_HP.text = Util.ToPercentage(m_LevelData.ScoreLife);
		}
		if(m_HIT != null){
			m_HIT.text = Util.ToPercentage(m_LevelData.ScoreHitRate);
		}
		if(m_TIME != null){
			m_TIME.text = Util.ToTimeMinutes(m_LevelData.ScoreTime);
		}

		// The ticket label is refreshed on every InitData, and the controllers can call
		// RefreshTJLSize alone after the count changes.
		RefreshTJLSize();

		if(m_TJLTargetTip != null){
			m_TJLTargetTip.text = m_LevelData.MissionTips;
		}
	}

	public void RefreshTJLSize(){
		if(m_TJLSize != null){
			m_TJLSize.text = "x" + GameRunningData.Instance.TJLSize;
		}
	}

	/// <summary>
	/// Uses bossZombieData as it is when the call runs, so a later InitData for a non-boss level
	/// sets it to null and the pending spawn adds nothing. The model is drawn at 0.2 of its prefab
	/// scale on the UI sorting layer at order 21.
	/// </summary>
	public void AddBoss(){
		if(bossZombieData != null && m_BossParent != null){
			m_BossParent.gameObject.SetActive(true);

			GameObject zombie = Instantiate (Resources.Load(bossZombieData.PrefabPath)) as GameObject ;
			Transform child = zombie.transform;
			child.parent = m_BossParent;
			child.localRotation = Quaternion.identity;
			child.localScale = child.localScale * 0.2f;
			child.localPosition = Vector3.zero;
			zombie.SetActive (true);
			
			SpriteRenderer[] srenders = zombie.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sr in srenders){
				sr.sortingLayerName = "UI";
				sr.sortingOrder = 21;
			}
		}
	}

	/// <summary>
	/// Set by InitData and read by the delayed AddBoss.
	/// </summary>
	private ZombieData bossZombieData;
}
