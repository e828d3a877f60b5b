/*
 * Drives the hero upgrade panel. InitData loads the hero's next upgrade step and follows the chain
 * of steps to its final hero. It then shows stat bars for the current and final hero, the price,
 * and the upgrade buttons. Clicking upgrade either opens a buy dialog or spends currency and moves
 * the hero one step. The one-key purchase goes through PGIAPManager and jumps straight to the
 * final hero. Both success paths record the new hero in HerosUpgradesFlag and then call InitData
 * again with that hero.
 */
using UnityEngine;
using System.Linq;

public class PanelHeroUpgradesControler : MonoBehaviour {

	public static PanelHeroUpgradesControler m_pIns;
	public UI2DSprite m_healthText;
	public UI2DSprite m_sperdText;
	public UI2DSprite m_armorText;
	public UILabel m_OverallText;

	public UI2DSprite F_healthText;
	public UI2DSprite F_sperdText;
	public UI2DSprite F_armorText;
	public UILabel F_OverallText;

	public UILabel m_nameText;
	public UILabel m_Description;

	public Animation Level_Up1;
	public Animation Level_Up2;
	public Animation Level_Up3;

	public Transform from;
	public UILabel m_fromText;

	public UILabel m_OneKeyText;

    public UILabel m_Gold;
    public UILabel m_Gem;
    public UILabel m_OneKeyFullPrice;

    public GameObject m_Button_Upgrade;
    public GameObject f_Button_Upgrade;

	/// <summary>
	/// FromHeroData is the shown hero, ToHeroData is its next step, and FullHeroData is the end of
	/// its upgrade chain. heroUpgrades is null when the hero has no further step.
	/// </summary>
	public HeroData FromHeroData;
	public HeroData ToHeroData;
	public HeroData FullHeroData;
	HeroUpgrades heroUpgrades;

    void Awake() {
    	m_pIns = this;
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Hides the level-up animations each time the panel opens, so they appear only after an
	/// upgrade turns them on.
	/// </summary>
	void OnEnable() {
		Level_Up1.gameObject.SetActive(false);
		Level_Up2.gameObject.SetActive(false);
		Level_Up3.gameObject.SetActive(false);
	}

	/// <summary>
	/// The order matters: heroUpgrades and FullHeroData must be set before RefreshButton and
	/// RefreshParameter read them.
	/// </summary>
	public void InitData(int FromHeroId) {
		gameObject.SetActive(true);
		heroUpgrades = DataManager.HeroUpgrades.GetObject(FromHeroId);
		FromHeroData = DataManager.Heroes.GetObject(FromHeroId);

		HeroUpgrades h = heroUpgrades;
        int fromId = FromHeroId;
		// Follows ToId links until no upgrade record exists. For example, if 3 upgrades to 4, 4 to
		// 5, and 5 has no record, FullHeroData becomes hero 5. With no upgrade at all, it stays
		// the starting hero.
		while(h != null) {
            h = DataManager.HeroUpgrades.GetObject(fromId);
            if (h != null)
            {
                fromId = h.ToId;
            }
		}

		FullHeroData = DataManager.Heroes.GetObject(fromId);

		if(heroUpgrades != null) {
			ToHeroData = DataManager.Heroes.GetObject(heroUpgrades.ToId);
		}
		else {
			ToHeroData = null;
		}

		RefreshButton();
		RefreshParameter();
	}

	private void RefreshParameter() {
		// Each bar target is the display stat divided by 120, so a health of 60 gives 0.5. The
		// three bars are started as parallel coroutines on PanelZhiwawaControler's instance.
		StartCoroutine(PanelZhiwawaControler.m_pIns.TweenFillAmount(m_healthText,FromHeroData.DisplayHealth/120f,0.3f));
		StartCoroutine(PanelZhiwawaControler.m_pIns.TweenFillAmount(m_sperdText,FromHeroData.DisplaySpeed/120f,0.3f));
		StartCoroutine(PanelZhiwawaControler.m_pIns.TweenFillAmount(m_armorText,FromHeroData.DisplayArmor/120f,0.3f));
		m_OverallText.text = FromHeroData.DisplayOverall.ToString();

		StartCoroutine(PanelZhiwawaControler.m_pIns.TweenFillAmount(F_healthText,FullHeroData.DisplayHealth/120f,0.3f));
		StartCoroutine(PanelZhiwawaControler.m_pIns.TweenFillAmount(F_sperdText,FullHeroData.DisplaySpeed/120f,0.3f));
		StartCoroutine(PanelZhiwawaControler.m_pIns.TweenFillAmount(F_armorText,FullHeroData.DisplayArmor/120f,0.3f));
		F_OverallText.text = FullHeroData.DisplayOverall.ToString();


		m_nameText.text = FromHeroData.Name;
		if(heroUpgrades!=null) {
			m_Description.text = heroUpgrades.Description;
		}
		else {
			m_Description.text = string.Empty;
		}
			

		if(heroUpgrades != null) {
            //Buy Upgrade
            //Price
            if (heroUpgrades.Gold > 0)
            {
                m_Gold.text = heroUpgrades.Gold.ToString();
                m_Gold.gameObject.SetActive(true);
                m_Gem.gameObject.SetActive(false);
            }
            else if (heroUpgrades.Gems > 0)
            {
                m_Gem.text = heroUpgrades.Gems.ToString();
                m_Gold.gameObject.SetActive(false);
                m_Gem.gameObject.SetActive(true);
            }
            else
            {
                m_Gold.gameObject.SetActive(false);
                m_Gem.gameObject.SetActive(false);
            }

            UILabel tips = m_Button_Upgrade.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel actionText = m_Button_Upgrade.transform.FindChild("Sprite").GetComponent<UILabel>();
            tips.color = GlobalText.UpgradeColor;

            // When the player can't afford the upgrade, the tip shows the BuyData that Util picks
            // for this price. It is formatted with its Price and with either its Gold or its Gem
            // amount, depending on which is positive.
            if(Util.CanBuy(heroUpgrades.Gold,heroUpgrades.Gems))
            {
                tips.text = string.Empty;
                actionText.text = GlobalText.ShengJi;
            }
            else
            {
                BuyData buydata = Util.GetBuyDataByGoldOrGem(heroUpgrades.Gold,heroUpgrades.Gems);
                if(buydata.Gold > 0)
                {
                    tips.text = string.Format(GlobalText.Not_Enough_Golds,buydata.Price,buydata.Gold);
                }
                else
                {
                    tips.text = string.Format(GlobalText.Not_Enough_Gems,buydata.Price,buydata.Gem);
                }
                
                actionText.text = GlobalText.GouMaiShengji;
            }

            m_OneKeyText.color = GlobalText.UpgradeColor;
            m_OneKeyText.text = GlobalText.OneKeyText;
            f_Button_Upgrade.GetComponentInChildren<UILabel>().text = GlobalText.OneKey;

			//HeadPrefab
			from.transform.DestroyAllChild();
			if(FromHeroData.HeadPrefab != null) {
				Transform tf = (Instantiate(FromHeroData.HeadPrefab) as GameObject).transform;
				from.AttachChild(tf,true);
				tf.localPosition = Vector3.zero;
				tf.localRotation = Quaternion.identity;
				tf.localScale = Vector3.one;
				tf.GetComponent<UI2DSprite>().depth = 3;
				m_fromText.text = Util.GetLevel(FromHeroData.Id).ToString();
			}
		}
		else {
			if(FromHeroData.HeadPrefab != null) {
				from.transform.DestroyAllChild();
				Transform tf = (Instantiate(FromHeroData.HeadPrefab) as GameObject).transform;
				from.AttachChild(tf,true);
				tf.localPosition = Vector3.zero;
				tf.localRotation = Quaternion.identity;
				tf.localScale = Vector3.one;
				tf.GetComponent<UI2DSprite>().depth = 3;
				m_fromText.text = Util.GetLevel(FromHeroData.Id).ToString();
			}
		}
	}

	/// <summary>
	/// At the end of a chain both buttons are hidden, which keeps the click handlers from running
	/// with a null heroUpgrades.
	/// </summary>
	void RefreshButton() {
		if(heroUpgrades==null) {
			m_OneKeyText.text = string.Empty;
			m_Button_Upgrade.SetActive(false);
			f_Button_Upgrade.SetActive(false);
		}
		else {

			m_Button_Upgrade.SetActive(true);
			f_Button_Upgrade.SetActive(true);
			
		}
	}

	/// <summary>
	/// When the player can't afford the upgrade, the buy dialog opens and the panel is refreshed
	/// from its callback. Currency is only deducted once the check passes.
	/// </summary>
	public void OnUpgradeClick() {
		if(!Util.CanBuy(heroUpgrades.Gold,heroUpgrades.Gems)) {
            DialogUIControl.Instance.ShowBuyGemsDialog(false,heroUpgrades.Gold, heroUpgrades.Gems,delegate {
                RefreshParameter();
            });
            return;
		}
        GameRunningData.Instance.GemSize -= heroUpgrades.Gems;
        GameRunningData.Instance.GoldSize -= heroUpgrades.Gold;

		int temp = Util.GetWeaponHeroLevelID(heroUpgrades.ToId);
		CollectInfoManager.RoleUpgradeSuccess(new string[]{(DataManager.Heroes.GetObject(heroUpgrades.ToId).Name),temp.ToString()});

        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
        AudioManager.PlaySound(AudioManager.GongXiFilePath, 0.1f);

        // HerosUpgradesFlag maps a base key to the hero it has currently upgraded into. The key
        // whose value is FromId is searched for, and FromId itself is the fallback key. For
        // example, {1:3} becomes {1:4} when hero 3 upgrades to 4.
        int fromid = heroUpgrades.FromId;
        foreach (var item in GameRunningData.Instance.HerosUpgradesFlag)
        {
            if (item.Value == heroUpgrades.FromId)
            {
                fromid = item.Key;
                break;
            }
        }
        GameRunningData.Instance.HerosUpgradesFlag[fromid] = heroUpgrades.ToId;
		Util.GetItem(Item_Type.Character,heroUpgrades.ToId,1,false);

        GameRunningData.Instance.AchievementHeroUpgrades++;

        ShopUIControler.m_pIns.RefreshGoldAndGem();
        PanelZhiwawaControler.m_pIns.HeroUpgrade(heroUpgrades.ToId);

        Level_Up1.gameObject.SetActive(true);
        Level_Up2.gameObject.SetActive(true);
        Level_Up3.gameObject.SetActive(true);

        Level_Up1.Play();
        Level_Up2.Play();
        Level_Up3.Play();
        // Reloads the panel for the new hero. This replaces heroUpgrades with the next step, so it
        // must come after every use of the current step.
        InitData(heroUpgrades.ToId);
	}

    public void OnOneKeyFullClick()
    {
        // The result arrives later through one of the two callbacks. Nothing changes here until
        // one of them runs.
        PGIAPManager.sharedInstance.BuyItemTrigger(10, CallbackBuyOneKeySuccess, CallbackBuyOneKeyFailed);
    }

    /// <summary>
    /// Unlike OnUpgradeClick, no gold or gems are deducted. Instead, 1000 gold is granted, and the
    /// final hero is added to CharactersBuyFlag directly rather than through Util.GetItem.
    /// </summary>
    void CallbackBuyOneKeySuccess(PayItem _item)
    {
        Util.GetItem(Item_Type.Gold, 0, 1000, true);

        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
        int fromid = heroUpgrades.FromId;
        foreach (var item in GameRunningData.Instance.HerosUpgradesFlag)
        {
            if (item.Value == heroUpgrades.FromId)
            {
                fromid = item.Key;
                break;
            }
        }
        // Uses the same key lookup as OnUpgradeClick, but points the key at the chain's final
        // hero, skipping every step in between.
        GameRunningData.Instance.HerosUpgradesFlag[fromid] = FullHeroData.Id;
        GameRunningData.Instance.CharactersBuyFlag.Add(FullHeroData.Id);
        GameRunningData.Instance.AchievementHeroUpgrades++;

        ShopUIControler.m_pIns.RefreshGoldAndGem();
        PanelZhiwawaControler.m_pIns.HeroUpgrade(FullHeroData.Id);

        Level_Up1.gameObject.SetActive(true);
        Level_Up2.gameObject.SetActive(true);
        Level_Up3.gameObject.SetActive(true);

        Level_Up1.Play();
        Level_Up2.Play();
        Level_Up3.Play();

        InitData(FullHeroData.Id);
    }

    /// <summary>
    /// A failed purchase leaves the panel and the player data unchanged.
    /// </summary>
    void CallbackBuyOneKeyFailed(PayItem _item)
    {

    }

	/// <summary>
	/// Only hides the panel. On its next enable, OnEnable hides the level-up animations again.
	/// </summary>
	public void On_HeroUpgrade_Close() {
		gameObject.SetActive(false);
	}
}
