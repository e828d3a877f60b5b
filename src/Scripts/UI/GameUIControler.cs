/*
 * Runs the main menu. On Start it plays menu music, applies the daily reset, and opens either a
 * guide zone or a chain of popups chosen from GameRunningData. While enabled, it listens to
 * MainButton group 0 and slides the chosen m_PanelMap panel into view, then finishes with
 * panel-specific setup. RefreshGoldAndGem, which the purchase dialog also calls, writes the
 * currency labels, saves GameRunningData and recounts the button badges.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUIControler : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake and not cleared here; other screens null-check it before refreshing
    /// currency.
    /// </summary>
    public static GameUIControler m_pIns;

    /// <summary>
    /// 每日奖励面板
    /// </summary>
    public GameObject m_PanelDailyAwards;
    public GameObject m_PanelGuide;
    public GameObject m_Back;
    /// <summary>
    /// 商店控制
    /// </summary>
    public ShopUIControler m_ShopUIControler;

    /// <summary>
    /// 金币尺寸
    /// </summary>
    public UILabel m_GoldSize;
    /// <summary>
    /// 钻石尺寸
    /// </summary>
    public UILabel m_GemSize;

    public UILabel m_Day;

    public UILabel m_MedalPrompt;
    public UILabel m_ShopPrompt;
    public UILabel m_SoltPrompt;
    public UILabel m_GiftPrompt;

    /// <summary>
    /// 主面板
    /// </summary>
    public Transform[] m_PanelMap;
    /// <summary>
    /// 主面板上方的按钮
    /// </summary>
    public Transform[] m_Buttons;

    public Dictionary<int, LevelData> streetActive = new Dictionary<int, LevelData>();

    /// <summary>
    /// The panel currently shown and its index; -1 means none yet, so the first click always opens
    /// a panel.
    /// </summary>
    private Transform activeT;
    private int lastWhich = -1;
    void Awake()
    {
        m_pIns = this;
        // With SlotDeclaration 1, all four top buttons are stacked 69 units apart; otherwise three
        // are spread 94 apart and the fourth is moved far off-screen.
        if (PGIAPManager.sharedInstance != null && PGIAPManager.sharedInstance.SlotDeclaration == 1)
        {
            m_Buttons[0].localPosition = new Vector3(-10, 105);
            m_Buttons[1].localPosition = new Vector3(-10, 36);
            m_Buttons[2].localPosition = new Vector3(-10, -33);
            m_Buttons[3].localPosition = new Vector3(-10, -102);
        }
        else
        {
            m_Buttons[0].localPosition = new Vector3(-10, 94);
            m_Buttons[1].localPosition = new Vector3(-10, 0);
            m_Buttons[2].localPosition = new Vector3(-10, -94);
            m_Buttons[3].localPosition = new Vector3(-10000, 10000);
        }
    }

    void Start()
    {
        AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath, 0);
        // Must run before the checks below, because it may clear DailyAwardsHasReceived, which
        // decides whether the daily panel opens.
        Invoke_DailyAwards();

        bool ss = false;
        m_PanelGuide.SetActive(true);
        switch (GameRunningData.Instance.CurrLevel)
        {
            // A new profile starts at -1; zone 1 is taken out of FinishedGuideZoneID so the list
            // no longer holds it when StartGuideZoneByID runs.
            case -1:            //日，火箭
                {
                    GameRunningData.Instance.FinishedGuideZoneID.Remove(1);
                    ss = GuideUIControler.m_pIns.StartGuideZoneByID(1);
                }
                break;
            case 0:              //移动射击
                {
                    ss = GuideUIControler.m_pIns.StartGuideZoneByID(3);
                }
                break;
            case 4:            //时间，大喷子
                {
                    ss = GuideUIControler.m_pIns.StartGuideZoneByID(23);
                }
                break;
            case 19:            //幽灵
                {
                    ss = GuideUIControler.m_pIns.StartGuideZoneByID(14);
                }
                break;
            case 29:            //巨匠
                {
                    ss = GuideUIControler.m_pIns.StartGuideZoneByID(15);
                }
                break;
            case 39:            //斧头
                {
                    ss = GuideUIControler.m_pIns.StartGuideZoneByID(16);
                }
                break;
            case 49:
                {
                    ss = GuideUIControler.m_pIns.StartGuideZoneByID(17);
                }
                break;
            case 59:            //机器人
                {
                    ss = GuideUIControler.m_pIns.StartGuideZoneByID(18);
                }
                break;
            case 69:
                {
                    ss = GuideUIControler.m_pIns.StartGuideZoneByID(19);
                }
                break;
            case 70:            //火之天使
                {
                    ss = GuideUIControler.m_pIns.StartGuideZoneByID(20);
                }
                break;
        }

        // A started guide ends Start here and keeps the guide panel visible; otherwise the panel
        // is hidden and the popups below are tried.
        if (ss)
        {
            return;
        }

        m_PanelGuide.SetActive(false);


        if (!GameRunningData.Instance.DailyAwardsHasReceived)
        {
            OpenDailyAwards();
        }
        else
        {
            // Picks the first weapon with an id under 100 whose nonzero UnlockLevel equals
            // CurrLevel, for example CurrLevel 4 and a weapon with UnlockLevel 4. It is announced
            // only once, recorded in NewWeaponUnlockedShow, and only if not already bought. A
            // shown dialog ends Start.
            WeaponData weaponUnlocked = DataManager.Weapons.Objects.Find(o => o.Id < 100 && o.UnlockLevel != 0 && o.UnlockLevel == GameRunningData.Instance.CurrLevel);
            if (weaponUnlocked != null)
            {
                if (!GameRunningData.Instance.NewWeaponUnlockedShow.Contains(weaponUnlocked.Id))
                {
                    if (!GameRunningData.Instance.WeaponsBuyFlag.Contains(weaponUnlocked.Id))
                    {
                        DialogUIControl.Instance.ShowWeaponDialog(GlobalText.DialogTitleTip, GlobalText.New_Weapon_Unlocked, weaponUnlocked.Id, new EventDelegate(this, "UnlockWeaponClick"), null, true);
                        GameRunningData.Instance.NewWeaponUnlockedShow.Add(weaponUnlocked.Id);
                        return;
                    }
                }
            }
            // Same once-only rule for heroes, checked only when no weapon dialog was shown.
            HeroData heroUnlocked = DataManager.Heroes.Objects.Find(o => o.Id < 100 && o.UnlockLevel != 0 && o.UnlockLevel == GameRunningData.Instance.CurrLevel);
            if (heroUnlocked != null)
            {
                if (!GameRunningData.Instance.NewHeroUnlockedShow.Contains(heroUnlocked.Id))
                {
                    if (!GameRunningData.Instance.CharactersBuyFlag.Contains(heroUnlocked.Id))
                    {
                        DialogUIControl.Instance.ShowWeaponDialog(GlobalText.DialogTitleTip, GlobalText.New_Hero_Unlocked, heroUnlocked.Id, null, null, false);
                        GameRunningData.Instance.NewHeroUnlockedShow.Add(heroUnlocked.Id);
                        return;
                    }
                }
            }

            // After a level that was not won, the last purchase is announced, hero before weapon.
            // This branch does not return, so a gift offer can open as well.
            if (!GameRunningData.Instance.LastResult)
            {
                if (GameRunningData.Instance.BuyHeroID != -1)
                {
                    DialogUIControl.Instance.ShowWeaponDialog(GlobalText.DialogTitleTip, GlobalText.New_Hero_Selected, GameRunningData.Instance.BuyHeroID, null, null, false);
                }
                else if (GameRunningData.Instance.BuyWeaponID != -1)
                {
                    DialogUIControl.Instance.ShowWeaponDialog(GlobalText.DialogTitleTip, GlobalText.New_Weapon_Equiped, GameRunningData.Instance.BuyWeaponID, null, null, true);
                }
            }

            if (PGIAPManager.sharedInstance.ShowOpenGift == 1)
            {
                if (GameRunningData.Instance.LuckyGiftIsBuy == false)        //如果没有买过幻影礼包
                {
                    GiftUIControl.Instance.ShowXINSHOU();
                }
                else
                {
                    // With the lucky gift bought, Random.value opens ShowHUANGJIN about 30% of the
                    // time and ShowDAOJV otherwise.
                    if (Random.value < 0.3f)
                    {
                        GiftUIControl.Instance.ShowHUANGJIN(null);
                    }
                    else
                    {
                        GiftUIControl.Instance.ShowDAOJV(null);
                    }
                }
            }
        }
    }

    public void OpenDailyAwards()
    {
        m_PanelDailyAwards.SetActive(true);
    }

    void OnEnable()
    {
        RefreshGoldAndGem();
        // Subscribing in OnEnable and removing in OnDisable keeps the static event from calling a
        // disabled or destroyed controller.
        MainButton.OnGroupButtonClick += OnButtonClick;
    }

    void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != 0)
        {
            return;
        }


        // Clicking the panel that is already open does nothing, so its slide-in isn't restarted.
        if (lastWhich == which)
        {
            return;
        }
        if (activeT != null)
        {
            // The outgoing panel is moved back to the start position and disabled, ready for its
            // next slide-in.
            activeT.localPosition = new Vector3(-1000, 0);
            activeT.gameObject.SetActive(false);
        }
        activeT = m_PanelMap[which];
        lastWhich = which;
        activeT.localPosition = new Vector3(-1000, 0);
        activeT.gameObject.SetActive(true);
        TweenPosition tp = activeT.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.enabled = true;
        // Slides from x = -1000 to the origin over 0.4 s with no delay; onFinished is cleared
        // first so only this click's handler runs.
        tp.from = new Vector3(-1000, 0, 0);
        tp.to = Vector3.zero;
        tp.duration = 0.4f;
        tp.delay = 0;
        tp.onFinished.Clear();
        EventDelegate.Add(tp.onFinished, delegate()
        {
            // which is captured per click, so the handler configures the panel this tween belongs
            // to.
            switch (which)
            {
                case 0:
                    MapUIControler.m_pIns.RefreshZoneName();
                    m_Back.SetActive(true);
                    break;
                case 1:
                    m_Day.text = "成就";
                    m_Back.SetActive(false);
                    break;
                case 2:
                    m_Day.text = "礼包";
                    m_Back.SetActive(false);
                    // Opening the gift panel the first time marks the user effective, which also
                    // keeps the gift badge hidden in later RefreshPromptSystem calls.
                    if (!GameRunningData.Instance.EffectiveUser)
                    {
                        GameRunningData.Instance.EffectiveUser = true;
                        m_GiftPrompt.gameObject.SetActive(false);
                    }
                    break;
                case 3:
                    m_Day.text = "幸运抽奖";
                    m_Back.SetActive(false);
                    GuideUIControler.m_pIns.StartGuideZoneByID(10);
                    break;
            }
        });
    }

    private void UnlockWeaponClick()
    {
        // Repeats the search from Start to find the weapon tied to CurrLevel and opens the shop on
        // it.
        WeaponData weaponUnlocked = DataManager.Weapons.Objects.Find(o => o.Id < 100 && o.UnlockLevel != 0 && o.UnlockLevel == GameRunningData.Instance.CurrLevel);
        m_ShopUIControler.InvokeOpenShopToWeapon(weaponUnlocked.Id);
    }

    private void RefreshPromptSystem()
    {
        // The medal badge counts achievement and daily entries whose Progress is -100; a total of
        // 0 hides it.
        int medalCount = MedalControler.GetAllAchievementDataShouldShow().FindAll(o => o.Progress == -100).Count;
        int medalCount2 = MedalControler.GetAllDailyDataShouldShow().FindAll(o => o.Progress == -100).Count;
        m_MedalPrompt.gameObject.SetActive((medalCount + medalCount2) > 0);
        m_MedalPrompt.text = (medalCount + medalCount2).ToString();

        int WheelCount = 0;
        // Each zero in SlotTime counts as one available spin, so a fresh profile's three zeros
        // show 3.
        foreach (var time in GameRunningData.Instance.SlotTime)
        {
            if (time == 0)
            {
                WheelCount++;
            }
        }
        m_SoltPrompt.gameObject.SetActive(WheelCount > 0);
        m_SoltPrompt.text = WheelCount.ToString();

        m_GiftPrompt.gameObject.SetActive(!GameRunningData.Instance.EffectiveUser);

        // The shop badge sums the prompt counts of the two shop panels.
        int shopPromptCount = m_ShopUIControler.m_PanelZhiwawa.GetPromptCount() + m_ShopUIControler.m_PanelWeapon.GetPromptCount();
        m_ShopPrompt.gameObject.SetActive(shopPromptCount > 0);
        m_ShopPrompt.text = shopPromptCount.ToString();
    }

    public void RefreshGoldAndGem()
    {
        m_GoldSize.text = GameRunningData.Instance.GoldSize.ToString();
        m_GemSize.text = GameRunningData.Instance.GemSize.ToString();
        // Every refresh also persists the save, including each OnEnable and each successful
        // purchase.
        GameRunningData.Save();

        RefreshPromptSystem();
    }

    public void Invoke_DailyAwards()
    {
        // A current id larger than the stored ShowDailyAwards resets the daily state and passes 10
        // TJL to Util.GetItem. For example, stored 5 and current 6 triggers it, while a second
        // call with 6 does not, because the id is stored afterwards.
        int id = Util.GetCurrentTime();
        if (GameRunningData.Instance.ShowDailyAwards < id)
        {
            GameRunningData.Instance.DailyAwardsHasReceived = false;
            MedalControler.RefreshDailyData();
            Util.GetItem(Item_Type.TJL, 0, 10, true);
        }

        GameRunningData.Instance.ShowDailyAwards = id;
    }

    private IEnumerator Sound()
    {
        AudioManager.PlaySound(AudioManager.BackFilePath, 0.1f);
        // Waits 0.2 s so the back sound can play, then saves before MainMenu is loaded.
        yield return new WaitForSeconds(0.2f);
        GameRunningData.Save();
        Loading.Instance.ApplicationLoadLevel("MainMenu");
    }
    public void Invoke_LevelBack()
    {
        StartCoroutine(Sound());
    }
}
