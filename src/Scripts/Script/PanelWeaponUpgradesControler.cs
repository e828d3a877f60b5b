/*
 * Drives the weapon upgrade panel. InitData loads the chosen weapon, its next upgrade record and
 * the last weapon in its upgrade chain, then RefreshButton and RefreshParameter fill the stat
 * bars, price labels and icon slots. OnUpgradeClick spends gold or gems for one step, while
 * OnOneKeyFullClick starts a store purchase whose success callback jumps straight to the last
 * weapon. Both paths update the saved upgrade map in GameRunningData, notify PanelWeaponControler,
 * play the level-up animations and call InitData again with the new weapon id, so the panel moves
 * on to that weapon.
 */
using UnityEngine;

public class PanelWeaponUpgradesControler : MonoBehaviour {

	public static PanelWeaponUpgradesControler m_pIns;

	public UI2DSprite m_rateText;
	public UI2DSprite m_rangeText;
	public UI2DSprite m_attackText;
	public UILabel m_OverallText;

	public UI2DSprite f_rateText;
	public UI2DSprite f_rangeText;
	public UI2DSprite f_attackText;
	public UILabel F_OverallText;

	public UILabel m_nameText;

	#region 升级前武器
	public Transform from;
	#endregion

	#region 升级后武器
	public Transform to;
	#endregion

	public WeaponLevel m_fromLevel;

	public WeaponLevel m_toLevel;

	public Transform m_one;

	public WeaponLevel m_FullLevel;

	public GameObject ammoLim;

	public UILabel m_Gold;
	public UILabel m_Gem;

	public UILabel m_OneKeyText;
	public GameObject m_Button_Upgrade;
	public GameObject f_Button_Upgrade;

	/// <summary>
	/// 升级前武器专用
	/// </summary>
	public WeaponData FromWeaponData;

	/// <summary>
	/// 升级后武器专用
	/// </summary>
	public WeaponData ToWeaponData;

	/// <summary>
	/// Last weapon reached by following ToId links from the shown weapon; it is the same weapon as
	/// FromWeaponData when no upgrade record exists.
	/// </summary>
	public WeaponData FullWeaponData;
	/// <summary>
	/// Upgrade record for the shown weapon. It is null when the weapon ends its chain, which hides
	/// the upgrade buttons and the from slot.
	/// </summary>
	WeaponUpgrades weaponUpgrades;


	public Animation Level_Up1;
	public Animation Level_Up2;
	public Animation Level_Up3;

	int m_Rate;
	int m_Crit;
	int m_Attack;

	void Awake()
	{
		// Keeps the latest awakened instance so other panels and callbacks can reach it.
		m_pIns = this;
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable()
	{
		// Each time the panel opens the level-up effects start hidden; they are turned on only
		// after an upgrade succeeds.
		Level_Up1.gameObject.SetActive(false);
		Level_Up2.gameObject.SetActive(false);
		Level_Up3.gameObject.SetActive(false);
	}

	/// <summary>
	/// 打开界面调用
	/// </summary>
	/// <param name="FromWeaponId">武器数据</param>
	public void InitData(int FromWeaponId)
	{
		gameObject.SetActive(true);
		weaponUpgrades=DataManager.WeaponUpgrades.GetObject(FromWeaponId);
		FromWeaponData=DataManager.Weapons.GetObject(FromWeaponId);

		WeaponUpgrades weaponupgrade = weaponUpgrades;

		int weaponid = FromWeaponId;

		// Follows ToId links until no upgrade record is found. For a chain 1 to 2 to 3 with no
		// record for 3, weaponid becomes 2, then 3, then the lookup for 3 returns null and the
		// loop stops with 3. If the first lookup was null the loop is skipped and weaponid stays
		// the starting id.
		while(weaponupgrade != null)
		{
			weaponupgrade = DataManager.WeaponUpgrades.GetObject(weaponid);

			if (weaponupgrade != null)
			{
				weaponid = weaponupgrade.ToId;
			}
			
		}

		FullWeaponData =  DataManager.Weapons.GetObject(weaponid);

		if(weaponUpgrades != null)
			ToWeaponData=DataManager.Weapons.GetObject(weaponUpgrades.ToId);
		else
			ToWeaponData=null;

		// Both refresh methods read weaponUpgrades, FromWeaponData and FullWeaponData, so they
		// must run after the lookups above.
		RefreshButton();
		RefreshParameter();
	}


	void RefreshParameter()
	{
		// Bars are filled as stat divided by 120; a DisplayRate of 60 gives a fill of 0.5. The
		// current weapon fills the m_ bars and the last weapon fills the f_ bars.
		StartCoroutine(PanelWeaponControler.m_pIns.TweenFillAmount(m_rateText, FromWeaponData.DisplayRate / 120.0f, 0.3f));
		StartCoroutine(PanelWeaponControler.m_pIns.TweenFillAmount(m_rangeText, FromWeaponData.DisplayRange / 120.0f, 0.3f));
		StartCoroutine(PanelWeaponControler.m_pIns.TweenFillAmount(m_attackText, FromWeaponData.DisplayAttack / 120.0f, 0.3f));
		m_OverallText.text=FromWeaponData.DisplayOverall.ToString();

		StartCoroutine(PanelWeaponControler.m_pIns.TweenFillAmount(f_rateText, FullWeaponData.DisplayRate / 120.0f, 0.3f));
		StartCoroutine(PanelWeaponControler.m_pIns.TweenFillAmount(f_rangeText, FullWeaponData.DisplayRange / 120.0f, 0.3f));
		StartCoroutine(PanelWeaponControler.m_pIns.TweenFillAmount(f_attackText, FullWeaponData.DisplayAttack / 120.0f, 0.3f));
		F_OverallText.text = FullWeaponData.DisplayOverall.ToString();

		m_nameText.text=FromWeaponData.Name;

		// The ammo limit marker is shown unless AmmoCapacity is -1.
		ammoLim.SetActive(FromWeaponData.AmmoCapacity != -1);

		if (weaponUpgrades!=null) {
			//如果有下一把武器控制显示前后武器模型
			from.transform.parent.gameObject.SetActive(true);
			// With a next weapon, the to slot is moved to x 103 so the from slot fits beside it.
			to.parent.localPosition=new Vector3(103,to.parent.localPosition.y,0);
			// Gold takes precedence: the gem price is shown only when gold is 0, and neither label
			// when both are 0.
			if (weaponUpgrades.Gold>0) {
				m_Gold.text=weaponUpgrades.Gold.ToString();
				m_Gold.gameObject.SetActive(true);
				m_Gem.gameObject.SetActive(false);
			}else if(weaponUpgrades.Gems>0){
				m_Gem.text=weaponUpgrades.Gems.ToString();
				m_Gold.gameObject.SetActive(false);
				m_Gem.gameObject.SetActive(true);
			}else{
				m_Gold.gameObject.SetActive(false);
				m_Gem.gameObject.SetActive(false);
			}
			// The Tips child shows the shortfall message and the Sprite child holds the button
			// caption.
			UILabel Text = m_Button_Upgrade.transform.FindChild("Tips").GetComponent<UILabel>();
			UILabel Sprite = m_Button_Upgrade.transform.FindChild("Sprite").GetComponent<UILabel>();
			Text.color = GlobalText.UpgradeColor;
			if(Util.CanBuy(weaponUpgrades.Gold, weaponUpgrades.Gems))
			{
				Text.text = string.Empty;
				Sprite.text = GlobalText.ShengJi;
			}
			else
			{
				// When the price cannot be paid, the shortfall message uses gold if bd.Gold is
				// above 0, otherwise gems.
				BuyData bd = Util.GetBuyDataByGoldOrGem( weaponUpgrades.Gold, weaponUpgrades.Gems,false);
				if(bd.Gold > 0)
				{
					Text.text = string.Format(GlobalText.Not_Enough_Golds, bd.Price, bd.Gold);
				}
				else
				{
					Text.text = string.Format(GlobalText.Not_Enough_Gems, bd.Price, bd.Gem);
				}
				Sprite.text = GlobalText.GouMaiShengji;
			}
			m_OneKeyText.color = GlobalText.UpgradeColor;
			m_OneKeyText.text = GlobalText.OneKeyText;
			f_Button_Upgrade.GetComponentInChildren<UILabel>().text = GlobalText.OneKey;

			// All three slots are cleared before new icons are made, so reopening or upgrading
			// does not stack icons.
			from.DestroyAllChild();
			to.DestroyAllChild();
			m_one.DestroyAllChild();

			if (FromWeaponData.IconPrefab!=null) {
				GameObject obj = Instantiate(FromWeaponData.IconPrefab) as GameObject;
				Transform modle=obj.transform;
				from.AttachChild(modle, true);
				modle.localPosition=Vector3.zero;
				modle.localRotation=Quaternion.identity;
				modle.localScale=Vector3.one;
				// Each icon sprite's depth is raised by 2 so it draws above the panel sprites at
				// lower depth.
				foreach (UI2DSprite item in modle.GetComponentsInChildren<UI2DSprite>()) {
					item.depth+=2;
				}
				m_fromLevel.UpdateLevel(FromWeaponData.Id,5);
			}
			if (ToWeaponData!=null) {
				if (ToWeaponData.IconPrefab!=null) {
					GameObject obj2 = Instantiate(ToWeaponData.IconPrefab) as GameObject;
					Transform modle=obj2.transform;
					to.AttachChild(modle, true);
					modle.localPosition=Vector3.zero;
					modle.localRotation=Quaternion.identity;
					modle.localScale=Vector3.one;
					foreach (UI2DSprite item in modle.GetComponentsInChildren<UI2DSprite>()) {
						item.depth+=2;
					}
					m_toLevel.UpdateLevel(ToWeaponData.Id,5);
				}
			}
			if (FullWeaponData.IconPrefab!=null) {

				GameObject obj2 = Instantiate(FullWeaponData.IconPrefab) as GameObject;
				Transform modle=obj2.transform;
				m_one.AttachChild(modle, true);
				modle.localPosition=Vector3.zero;
				modle.localRotation=Quaternion.identity;
				modle.localScale=Vector3.one;
				foreach (UI2DSprite item in modle.GetComponentsInChildren<UI2DSprite>()) {
					item.depth+=2;
				}
				m_FullLevel.UpdateLevel(FullWeaponData.Id,5);
			}
		}else{
			// At the end of a chain only the current weapon is shown, placed in the to slot.
			to.DestroyAllChild();
			if (FromWeaponData!=null && FromWeaponData.IconPrefab!=null) {
				GameObject obj = Instantiate(FromWeaponData.IconPrefab) as GameObject;
				Transform modle=obj.transform;
				to.AttachChild(modle, true);
				modle.localPosition=Vector3.zero;
				modle.localRotation=Quaternion.identity;
				modle.localScale=Vector3.one;
				foreach (UI2DSprite item in modle.GetComponentsInChildren<UI2DSprite>()) {
					item.depth+=2;
				}
				m_toLevel.UpdateLevel(FromWeaponData.Id,5);
			}
			//如果武器排最尾则命令关闭下一把武器模型
			from.transform.parent.gameObject.SetActive(false);
			// The to slot is centred at x 0 since the from slot is hidden.
			to.parent.localPosition=new Vector3(0,to.parent.localPosition.y,0);
		}
	}


	void RefreshButton()
	{
		if(weaponUpgrades == null)
		{
			m_OneKeyText.text = string.Empty;
			m_Button_Upgrade.SetActive(false);
			f_Button_Upgrade.SetActive(false);
		}
		else
		{
			m_Button_Upgrade.SetActive(true);
			f_Button_Upgrade.SetActive(true);
		}
	}

	public void OnUpgradeClick()
	{
		// If the price cannot be paid, the buy dialog opens and RefreshParameter runs in its
		// callback to redraw the labels; nothing is spent here.
		if(!Util.CanBuy( weaponUpgrades.Gold, weaponUpgrades.Gems))
		{
			DialogUIControl.Instance.ShowBuyGemsDialog(false, weaponUpgrades.Gold, weaponUpgrades.Gems, ()=>{
				RefreshParameter();
			});
			return;
		}


		int needLevel = Util.GetWeaponHeroLevelID(weaponUpgrades.ToId);
		CollectInfoManager.WeaponUpgradeSuccess(new string[]{ DataManager.Weapons.GetObject(weaponUpgrades.ToId).Name, needLevel.ToString()});

		// Both currencies are subtracted; a record with only a gold price subtracts 0 gems.
		GameRunningData.Instance.GemSize-=weaponUpgrades.Gems;

		GameRunningData.Instance.GoldSize-= weaponUpgrades.Gold;
		
		AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
		AudioManager.PlaySound(AudioManager.GongXiFilePath, 0.1f);

		int weaponId = weaponUpgrades.FromId;

		// WeaponsUpgradesFlag maps a key weapon id to its current upgraded id. The key whose value
		// matches FromId is reused; if none matches, FromId itself becomes the key.
		foreach(var item in GameRunningData.Instance.WeaponsUpgradesFlag)
		{
			if(item.Value == weaponUpgrades.FromId)
			{
				weaponId = item.Key;
				break;
			}
		}

		GameRunningData.Instance.WeaponsUpgradesFlag[weaponId]=weaponUpgrades.ToId;
		GameRunningData.Instance.WeaponsBuyFlag.Add(weaponUpgrades.ToId);
		GameRunningData.Instance.AchievementWeaponUpgrades++;
		ShopUIControler.m_pIns.RefreshGoldAndGem();

		PanelWeaponControler.m_pIns.WeaponUpgrade(weaponUpgrades.ToId);
		Level_Up1.gameObject.SetActive(true);
		Level_Up2.gameObject.SetActive(true);
		Level_Up3.gameObject.SetActive(true);
		Level_Up1.Play();
		Level_Up2.Play();
		Level_Up3.Play();
		// InitData replaces weaponUpgrades, so every use of the old record must come before this
		// call.
		InitData(weaponUpgrades.ToId);
	}

	public void OnOneKeyFullClick()
	{
		// Store item 10 buys a full upgrade; the result arrives in one of the two callbacks.
		PGIAPManager.sharedInstance.BuyItemTrigger(10, CallbackBuyOneKeySuccess, CallbackBuyOneKeyFailed);
	}

	void CallbackBuyOneKeySuccess(PayItem _item)
	{
		// On success 1000 gold is granted through Util.GetItem and no gold or gems are deducted.
		Util.GetItem(Item_Type.Gold, 0, 1000, true);
		AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
		AudioManager.PlaySound(AudioManager.WuXianFilePath, 0.1f);

		// Uses the same key lookup as OnUpgradeClick, but stores the last weapon id, skipping
		// every step in between.
		int weaponId = weaponUpgrades.FromId;
		foreach(var item in GameRunningData.Instance.WeaponsUpgradesFlag)
		{
			if(item.Value == weaponUpgrades.FromId)
			{
				weaponId = item.Key;
				break;
			}
		}
		GameRunningData.Instance.WeaponsUpgradesFlag[weaponId]=FullWeaponData.Id;
		GameRunningData.Instance.WeaponsBuyFlag.Add(FullWeaponData.Id);
		GameRunningData.Instance.AchievementWeaponUpgrades++;
		ShopUIControler.m_pIns.RefreshGoldAndGem();
		PanelWeaponControler.m_pIns.WeaponUpgrade(FullWeaponData.Id);
		Level_Up1.gameObject.SetActive(true);
		Level_Up2.gameObject.SetActive(true);
		Level_Up3.gameObject.SetActive(true);
		Level_Up1.Play();
		Level_Up2.Play();
		Level_Up3.Play();
		InitData(FullWeaponData.Id);
	}

	/// <summary>
	/// A failed purchase leaves the panel and saved data unchanged.
	/// </summary>
	void CallbackBuyOneKeyFailed(PayItem _item)
	{
	}

	public void On_WeaponUpgrade_Close()
	{
		// Closing only deactivates the panel; InitData reactivates it and reloads its data.
		gameObject.SetActive(false);
	}
}
