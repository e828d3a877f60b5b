/*
 * Drives the shop's weapon panel. It builds a scrollable list of weapons from the weapon table,
 * swapping in each weapon's upgraded version, then shows the selected weapon's stats, armor
 * matchups, price, buttons and the three equip slots below the list. weaponDatas and weaponList
 * are parallel lists indexed by list position. equip_Flag maps each of the three slots to a list
 * position, and CurrWeaponListItem is the selected position. OnEnable builds the list once and
 * selects an item, ItemOnClick refreshes buttons and stats, the buy, equip, remove and upgrade
 * handlers change game data and then call RefreshButton, and OnDisable writes the slots back to
 * GameRunningData. DNABuild fills and wires a dialog that lists where a weapon fragment can be
 * obtained or lets the player buy it directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// Every handler indexes weaponDatas and weaponList by CurrWeaponListItem, so both lists must stay
/// the same length and order.
/// </summary>
public class PanelWeaponControler : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it points at the panel instance that ran Awake most recently.
    /// </summary>
    public static PanelWeaponControler m_pIns;

    public GameObject weaponItemPrefab;
    /// <summary>
    /// The rate, range and attack bars are fill sprites. RefreshParameter animates them to the stat
    /// divided by 120.
    /// </summary>
    public UI2DSprite m_rateText;
    public UI2DSprite m_rangeText;
    public UI2DSprite m_attackText;
    public UILabel m_OverallText;
    /// <summary>
    /// Four armor indicators. Entry i shows the attack factor against armor type i + 1, and
    /// RefreshParameter expects at least four entries.
    /// </summary>
    public Transform[] OrdinaryBossArmorBig;
    public UILabel m_nameText;
    public UILabel m_Tip;
    public PanelWeaponUpgradesControler m_PanelWeaponUpgradesControler;

    public GameObject m_Button_Upgrade;
    public GameObject m_Button_Equip;
    public GameObject m_Button_Buy;
    public GameObject m_Button_Remove;

    /// <summary>
    /// The weapon id the list should scroll to, where 0 means none. TweenSelectWeapon resets it to
    /// 0 after scrolling.
    /// </summary>
    public static int SelectWeapon;

    /// <summary>
    /// Containers for the three equip slot icons, indexed the same way as equip_Flag.
    /// </summary>
    public GameObject[] m_Weapon_Equip;

    public GameObject UnLock;
    public GameObject Lock;
    public Transform weaponRoot;
    /// <summary>
    /// Star display for the center weapon. It is always set to level 5.
    /// </summary>
    public WeaponLevel _level;
    /// <summary>
    /// Shown only for weapons whose AmmoCapacity is 0.
    /// </summary>
    public GameObject ammoLim;
    public UILabel lockTip;

    /// <summary>
    /// Holds "Money", "Gem" and "Gold" children, and only the one matching the price currency is
    /// activated.
    /// </summary>
    public Transform m_Price;

    //武器列表项
    private List<WeaponItemScript> weaponList;
    //当前选中的武器在武器列表中的ID
    private int CurrWeaponListItem;
    //当前界面显示的武器数据
    private List<WeaponData> weaponDatas;
    //武器装备状态的集合，用于刷新武器栏目最下边的3个装备栏
    private int[] equip_Flag = new int[3] { -1, -1, -1 };

    #region DNA合成 屏幕上的点点
    //武器是否初始化
    public bool InitWeaponFlag;
    //DNA合成时屏幕上的点点
    public Transform[] Fragment;
    //Fragment Root
    public GameObject FragmentRoot;

    //DNA合成页面
    public Transform dnaDialog;

    //当前主炮的id
    private int currWeaponID;

    #endregion

    /// <summary>
    /// Runs before the first OnEnable. It clears InitWeaponFlag so the list is built on the first
    /// show, and sets currWeaponID to -1 so the center icon is always created the first time.
    /// </summary>
    void Awake()
    {
        m_pIns = this;
        InitWeaponFlag = false;
        currWeaponID = -1;
    }

    /// <summary>
    /// After a 0.1 s delay this either scrolls to SelectWeapon or, when none is set, replays a
    /// click on the current item to refresh the panel. The callback only runs in the scroll branch.
    /// </summary>
    IEnumerator TweenSelectWeapon(Action callback = null)
    {
        yield return new WaitForSeconds(0.1f);

        if (SelectWeapon != 0)
        {
            int Temp = 0;
            for (int i = 0; i < weaponDatas.Count; i++)
            {
                var weaponData = weaponDatas[i];
                // Comparing original ids lets an upgraded weapon id match its base weapon. If
                // nothing matches, Temp stays 0 and the first item is scrolled to.
                if (Util.GetOriginalID(weaponData.Id) == Util.GetOriginalID(SelectWeapon))
                {
                    Temp = i;
                    break;
                }
            }

            weaponList[Temp].ScrollToThis();
            // Clearing the request stops a later enable from scrolling to the same weapon again.
            SelectWeapon = 0;
            if (callback != null) callback();
        }
        else
        {
            // This path redraws the selection, buttons and stats for the item that was selected
            // before the panel was hidden.
            ItemOnClick(CurrWeaponListItem);
        }
    }

    /// <summary>
    /// 初始化武器页面
    /// </summary>
    private void OnEnable()
    {
        // The list is built only once per component lifetime. Later enables reuse the same
        // weaponDatas, weaponList and equip_Flag.
        if (!InitWeaponFlag)
        {
            weaponDatas = new List<WeaponData>();
            weaponList = new List<WeaponItemScript>();
            CurrWeaponListItem = 0;
            AddWeaponList();
            InitWeaponFlag = true;
        }

        // Started on every enable, so each time the panel is opened it either scrolls to a
        // requested weapon or refreshes the current one.
        StartCoroutine(TweenSelectWeapon());

        //初始化时就掩藏武器升级页面
        m_PanelWeaponUpgradesControler.gameObject.SetActive(false);
        dnaDialog.gameObject.SetActive(false);

        //初始化小红点
        GetPromptCount();
    }

    /// <summary>
    /// Stores the request in the static SelectWeapon. A weaponId of 0 takes the refresh path
    /// instead, so the callback is never called in that case.
    /// </summary>
    public void ScrollToWeapon(int weaponId, System.Action callback = null)
    {
        SelectWeapon = weaponId;
        StartCoroutine(TweenSelectWeapon(callback));
    }

    /// <summary>
    /// UIGrid添加武器
    /// 1，DataManager.Weapons.Objects;的Id代表武器UI界面展示图;
    /// 2，DataManager.WeaponUpgrades.Objects.WeaponId代表武器升级之后的武器UI界面展示图，升级之后WeaponId替换weaponList.Id中对应的元素;
    /// 3，所有武器界面展示图一定对应DataManager.WeaponUpgrades.Objects.ToWeaponId和DataManager.Weapons.Objects.Id
    /// </summary>
    private void AddWeaponList()
    {
        // The grid is found by the object name "UIGrid" and emptied before items are added, so
        // rebuilding never duplicates items.
        weaponDatas = GetAllWeaponDataShouldShow();
        GameObject grid = GameObject.Find("UIGrid");
        grid.transform.DestroyAllChild();

        for (int i = 0; i < weaponDatas.Count; i++)
        {
            var weapon = weaponDatas[i];
            //初始化UIGrid
            GameObject child = NGUITools.AddChild(grid, weaponItemPrefab);
            // Items are stacked 88 units apart going down. For example, the item at index 3 is
            // placed at y = -264.
            child.transform.localPosition = new Vector3(0f, -88f * (i), 0f);

            //初始化CtrlListItem，其中Id此处不用计算修改的ID，修改的ID设置DataManager.Weapons.Objects的武器即可。
            WeaponItemScript wscript = child.GetComponent<WeaponItemScript>();
            // Adding here keeps weaponList index i matched to weaponDatas index i.
            weaponList.Add(wscript);
            //游戏数据的武器分类为：1：已选中 2：已购买 3：未购买(未解锁/已解锁)
            bool find = false;
            // Each of the three saved slots is checked against this weapon. An empty slot is set
            // to -1. A slot whose weapon matches no shown entry keeps its earlier value, which is
            // -1 on the first build.
            for (int j = 0; j < 3; j++)
            {
                if (GameRunningData.Instance.Weapons[j] == null || GameRunningData.Instance.Weapons[j].WeaponId == 0)
                {
                    equip_Flag[j] = -1;
                    continue;
                }
                if (GameRunningData.Instance.Weapons[j].WeaponId == weapon.Id)
                {
                    equip_Flag[j] = i;
                    find = true;
                    break;
                }
            }
            if (find)
            {
                //武器装备列表中的武器，此处可以不用判断FragmentId，
                //因为背包资源和碎片资源为直接修改武器，而DNA资源中的武器均不是最终状态，DNA武器将不会添加到装备列表中。
                CurrWeaponListItem = i;
                wscript.InitData(i, weapon, WeaponItemScript.WEAPON_STATE.EQUIP);
                //由于资源的原因，族妙一些DNA是资源直接合成的，和碎片、以及商店武器的装备和升级方式完全不一样，
                //所以此处需要用Util.GetItem函数，对应DataManager.Weapons.Objects.Id和GameRunningData.Instance.WeaponsBuyFlag的增加和DataManager.Weapons.Objects.Id的修改
                //此处必须判断武器是什么类型的合成即升级武器还是DNA武器，需要用到DataManager.FragmentManager.Objects中的FragmentID和FragmentType
                Util.GetItem(Item_Type.Weapon, weapon.Id, 1, false);
            }
            else
            {
                // Ownership is checked by the current, possibly upgraded, id.
                if (GameRunningData.Instance.WeaponsBuyFlag.Contains(weapon.Id))
                {
                    //武器商店中武器，已购买过的武器,此处不能使用GameRunningData.Instance.WeaponsUnLockFlag.Contains(weapon.UnlockLevel);
                    //因为升级以后的武器UnlockLevel等属性有问题，只能根据ID进行判定。
                    wscript.InitData(i, weapon, WeaponItemScript.WEAPON_STATE.NO_EQUIP);
                }
                else
                {
                    // The unlock level is checked before fragments, so a weapon above the player's
                    // level shows as locked even if all its fragments are collected.
                    if (weapon.UnlockLevel > GameRunningData.Instance.CurrLevel)
                    {
                        //武器商店中武器，未解锁的武器
                        wscript.InitData(i, weapon, WeaponItemScript.WEAPON_STATE.LOCK_BUY);
                    }
                    else if (FragmentUtils.BuildByFragment(Fragment_Type.Weapon, weapon.Id))
                    {
                        //武器商店中武器，碎片合成武器
                        wscript.InitData(i, weapon, WeaponItemScript.WEAPON_STATE.NO_EQUIP);
                    }
                    else
                    {
                        //武器商店中武器，已解锁的未购买的武器
                        wscript.InitData(i, weapon, WeaponItemScript.WEAPON_STATE.UNLOCK_BUY);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 对DataManager.Weapons.Objects做筛选，经过计算以后
    /// 建立新的武器List，ID对应DataManager.Weapons.Objects.Id
    /// </summary>
    /// <returns></returns>
    private static List<WeaponData> GetAllWeaponDataShouldShow()
    {
        // The result follows ascending DisplayIndex order. Weapons with DisplayIndex 0 are left
        // out, and each base weapon is replaced by the weapon it was upgraded to.
        List<WeaponData> weaponDatas = new List<WeaponData>();
        List<WeaponData> orginalWeaponList = new List<WeaponData>();
        //构建原始武器列表
        for (int i = 0; i < DataManager.Weapons.Objects.Count; i++)
        {
            var weapon = DataManager.Weapons.Objects[i];
            if (weapon.DisplayIndex != 0)
            {
                orginalWeaponList.Add(DataManager.Weapons.Objects[i]);
            }
        }
        //根据DisplayIndex进行排序，我们在DNA升级前的武器DisplayIndex均为1,2,3...8.
        orginalWeaponList.Sort((w1, w2) =>
        {
            // Subtraction gives an ascending sort. For example, DisplayIndex 3 and 5 compare as
            // -2, so 3 comes first.
            return w1.DisplayIndex - w2.DisplayIndex;
        });

        //建立武器列表对应DataManager.Weapons.Objects的Id
        for (int i = 0; i < orginalWeaponList.Count; i++)
        {
            int id = orginalWeaponList[i].Id;
            int toId = 0;
            // Only one mapping step is applied. If base id 3 maps to 7, the entry at that position
            // becomes weapon 7. A missing key leaves the id unchanged.
            if (GameRunningData.Instance.WeaponsUpgradesFlag.TryGetValue(id, out toId))
            {
                id = toId;
            }
            weaponDatas.Add(DataManager.Weapons.GetObject(id));
        }
        return weaponDatas;
    }

    /// <summary>
    /// 获取需要生成小红点的Count
    /// </summary>
    /// <returns></returns>
    public int GetPromptCount()
    {
        // Counts the weapons that should show a red dot and sets each list item's dot to match. An
        // unowned weapon qualifies when it is not priced in real money and the player can afford
        // it. An owned weapon qualifies when it has an upgrade record the player can afford.
        int count = 0;

        List<WeaponData> datas = GetAllWeaponDataShouldShow();
        for (int i = 0; i < datas.Count; i++)
        {
            var weaponData = datas[i];
            bool show = false;
            if (!GameRunningData.Instance.WeaponsBuyFlag.Contains(weaponData.Id))
            {
                var priceItem = Util.GetWeaponPrice(weaponData);
                // A real-money price never triggers the dot, even if gold and gems would cover it.
                if (priceItem.Money > 0)
                {
                    show = false;
                }
                else if (Util.CanBuy(priceItem.GoldSize, priceItem.GemSize))
                {
                    show = true;
                }
                else
                {
                    show = false;
                }
            }
            else
            {
                //武器升级时，设置小红点，因为武器升级操作是根据武器列表最后选中的那把武器执行，所以不用修改。
                var level = DataManager.WeaponUpgrades.GetObject(weaponData.Id);
                if (level != null)
                {
                    if (Util.CanBuy(level.Gold, level.Gems))
                    {
                        show = true;
                    }
                }
            }

            WeaponItemScript wis = null;
            // Before the list is first built, weaponList is null, so only the count is computed.
            if (weaponList != null)
            {
                wis = weaponList[i];
                if (wis != null)
                {
                    wis.SetPrompt(show);
                }
            }
            if (show)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// In the locked branch, the tip shows the unlock level's zone and street plus the gem cost, or
    /// else the gold cost. currWeaponID is reset so the icon is rebuilt once the weapon is shown
    /// unlocked.
    /// </summary>
    private void UpdateCenterWeapon(WeaponData weapon, bool m_lock, bool clean = true)
    {
        if (m_lock)
        {
            UnLock.SetActive(false);
            Lock.SetActive(true);
            string _str = string.Empty;
            // The level is looked up by the weapon's UnlockLevel, and its zone and street fill the
            // tip.
            LevelData level = DataManager.Levels.GetObject(weapon.UnlockLevel);
            if (weapon.UnlockGems > 0)
            {
                _str = string.Format(GlobalText.UnlockWeaponTip, level.ZoneId, level.StreetName, weapon.UnlockGems, GlobalText.GemString);
            }
            else if (weapon.UnlockGold > 0)
            {
                _str = string.Format(GlobalText.UnlockWeaponTip, level.ZoneId, level.StreetName, weapon.UnlockGold, GlobalText.GoldString);
            }
            else
            {
                _str = string.Format(GlobalText.UnlockWeaponTip, level.ZoneId, level.StreetName, weapon.UnlockGold, GlobalText.GoldString);
                Debug.LogError(weapon.Name + "Lock Price is null");
            }
            lockTip.text = _str;
            currWeaponID = -1;
        }
        else
        {
            UnLock.SetActive(true);
            Lock.SetActive(false);
            // The icon is rebuilt only when the weapon changes, so clicking the same weapon again
            // does not create a new icon.
            if (currWeaponID != weapon.Id)
            {
                weaponRoot.DestroyAllChild();
                GameObject icon = (GameObject)Instantiate(weapon.IconPrefab);
                Transform icon_Transform = icon.transform;
                icon_Transform.parent = weaponRoot;
                // The icon is moved onto the root's layer so it renders together with the rest of
                // the center view.
                icon.layer = weaponRoot.gameObject.layer;
                icon_Transform.localPosition = Vector3.zero;
                icon_Transform.localScale = Vector3.one;
                icon.SetActive(true);

                _level.UpdateLevel(weapon.Id, 5);//默认武器为5级，武器上面的星星数
                currWeaponID = weapon.Id;

                ammoLim.SetActive(weapon.AmmoCapacity == 0);
            }
        }
    }

    /// <summary>
    /// 武器列表项的点击事件
    /// </summary>
    /// <param name="id">当前点击的武器ID</param>
    public void ItemOnClick(int id)
    {
        // id is a list position, not a weapon id. The old item is deselected only when it differs
        // from the new one.
        if (CurrWeaponListItem != -1 && CurrWeaponListItem != id)
        {
            weaponList[CurrWeaponListItem].ShowSelect(false);
        }

        CurrWeaponListItem = id;
        weaponList[CurrWeaponListItem].ShowSelect(true);

        // RefreshButton runs first because it recomputes the item's equip state, which the buttons
        // depend on.
        RefreshButton();
        RefreshParameter();
    }

    /// <summary>
    /// 刷新界面参数
    /// </summary>
    private void RefreshParameter()
    {
        // Stats are scaled so 120 fills a bar. For example, DisplayAttack 90 gives a fill of 0.75.
        WeaponData data = weaponDatas[CurrWeaponListItem];
        StartCoroutine(TweenFillAmount(m_attackText, (float)data.DisplayAttack / 120, 0.3f));
        StartCoroutine(TweenFillAmount(m_rangeText, (float)data.DisplayRange / 120, 0.3f));
        StartCoroutine(TweenFillAmount(m_rateText, (float)data.DisplayRate / 120, 0.3f));
        m_OverallText.text = data.DisplayOverall.ToString();

        for (int i = 0; i < 4; i++)
        {
            // Armor types are numbered 1 to 4. The thresholds work like this: below 0.8 is DOWN2,
            // from 0.8 up to but not including 1 is DOWN, exactly 1 is EQUAL, up to 1.2 is UP, and
            // above 1.2 is UP2. For example, a factor of 1.1 shows UP.
            float factor = DataManager.GetAttackDefenceFactor(data.AttackType, i + 1);
            if (factor < 0.8f)
            {
                OrdinaryBossArmorBig[i].SetChildActive("DOWN2");
            }
            else if (factor < 1f)
            {
                OrdinaryBossArmorBig[i].SetChildActive("DOWN");
            }
            else if (factor == 1f)
            {
                OrdinaryBossArmorBig[i].SetChildActive("EQUAL");
            }
            else if (factor <= 1.2f)
            {
                OrdinaryBossArmorBig[i].SetChildActive("UP");
            }
            else
            {
                OrdinaryBossArmorBig[i].SetChildActive("UP2");
            }
        }
        m_nameText.text = data.Name;
    }



    private void RefreshButton()
    {
        // The state stored on the list item decides which buttons are shown.
        WeaponData data = weaponDatas[CurrWeaponListItem];
        WeaponItemScript.WEAPON_STATE weaponFlag = weaponList[CurrWeaponListItem].m_weaponflag;

        // The locked and unlocked-for-sale states keep their state, so neither the Equip nor the
        // Remove button is shown for them.
        if (weaponFlag.Equals(WeaponItemScript.WEAPON_STATE.LOCK_BUY))
        {
            //武器商店中未解锁的武器
            ShowUpgradeButton(false);
            UpdateCenterWeapon(data, true);
            ShowBuyButton(true);

        }
        else if (weaponFlag.Equals(WeaponItemScript.WEAPON_STATE.UNLOCK_BUY))
        {
            //武器商店中已解锁但未购买的武器
            ShowUpgradeButton(false);
            UpdateCenterWeapon(data, false, true);
            ShowBuyButton(true);
        }
        else
        {
            // Any other state is recomputed from equip_Flag. For example, with equip_Flag {2, -1,
            // 5} and the current position 5, the state becomes EQUIP.
            weaponFlag = WeaponItemScript.WEAPON_STATE.NO_EQUIP;
            for (int i = 0; i < 3; i++)
            {
                if (equip_Flag[i] == CurrWeaponListItem)
                {
                    weaponFlag = WeaponItemScript.WEAPON_STATE.EQUIP;
                    break;
                }
            }

            // The recomputed state is stored back on the item so later reads see the real equip
            // status.
            weaponList[CurrWeaponListItem].m_weaponflag = weaponFlag;
            if (weaponFlag.Equals(WeaponItemScript.WEAPON_STATE.NO_EQUIP))
            {
                //武器栏中有的但是未装备的武器
                ShowUpgradeButton(true);
                UpdateCenterWeapon(data, false, true);
                ShowBuyButton(false);
            }
            else if (weaponFlag.Equals(WeaponItemScript.WEAPON_STATE.EQUIP))
            {
                ShowUpgradeButton(true);
                UpdateCenterWeapon(data, false, true);
                ShowBuyButton(false);
            }
        }
        // Equip is shown only for owned, unequipped weapons, and Remove only for equipped ones.
        m_Button_Equip.SetActive(weaponFlag.Equals(WeaponItemScript.WEAPON_STATE.NO_EQUIP));
        m_Button_Remove.SetActive(weaponFlag.Equals(WeaponItemScript.WEAPON_STATE.EQUIP));

        m_Tip.text = data.WeaponDescribe;
        // The slot icons are redrawn on every button refresh, so any change to equip_Flag shows up
        // here.
        RefreshWeapon_EquipUI(true);
    }

    /// <summary>
    /// 显示武器升级按钮
    /// </summary>
    /// <param name="active">是否显示武器升级按钮</param>
    private void ShowUpgradeButton(bool active)
    {
        if (active)
        {
            // The button appears only when an upgrade record exists for the current id. Its
            // "Prompt" child shows whether the player can afford the upgrade.
            var upgrades = DataManager.WeaponUpgrades.GetObject(weaponDatas[CurrWeaponListItem].Id);
            if (upgrades != null)
            {
                m_Button_Upgrade.SetActive(true);
                var level = m_Button_Upgrade.transform.FindChild("Prompt");
                if (level != null)
                {
                    level.gameObject.SetActive(Util.CanBuy(upgrades.Gold, upgrades.Gems));
                }
            }
            else
            {
                m_Button_Upgrade.SetActive(false);
            }
        }
        else
        {
            m_Button_Upgrade.SetActive(false);
        }
    }

    /// <summary>
    /// 武器购买按钮
    /// </summary>
    /// <param name="active">是否显示武器购买按钮</param>
    private void ShowBuyButton(bool active)
    {// 要判定点亮几个槽

        // The fragment dots are shown and hidden together with the buy button.
        m_Button_Buy.SetActive(active);

        FragmentRoot.SetActive(active);

        if (active)
        {
            WeaponData weaponData = weaponDatas[CurrWeaponListItem];
            PriceItem priceItem = Util.GetWeaponPrice(weaponData);
            // The currency shown follows a fixed priority: Money first, then Gem, then Gold. For
            // example, with Money 0, GemSize 0 and GoldSize 500, the "Gold" child shows "500".
            if (priceItem.Money > 0)
            {
                Transform child = m_Price.SetChildActive("Money");
                child.GetComponent<UILabel>().text = priceItem.Money.ToString();
            }
            else if (priceItem.GemSize > 0)
            {
                Transform child = m_Price.SetChildActive("Gem");
                child.GetComponent<UILabel>().text = priceItem.GemSize.ToString();
            }
            else
            {
                Transform child = m_Price.SetChildActive("Gold");
                child.GetComponent<UILabel>().text = priceItem.GoldSize.ToString();
            }

            Transform prompt = m_Button_Buy.transform.FindChild("Prompt");
            UILabel tips = m_Button_Buy.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel buytext = m_Button_Buy.transform.FindChild("Sprite").GetComponent<UILabel>();
            tips.color = GlobalText.UpgradeColor;
            // When the player can afford it, the prompt and the get label are shown. Otherwise the
            // tip reports the gold shortage if any gold is short, and the gem shortage otherwise.
            if (Util.CanBuy(priceItem.GoldSize, priceItem.GemSize))
            {
                tips.text = string.Empty;
                prompt.gameObject.SetActive(true);
                buytext.text = GlobalText.Huode;
            }
            else
            {
                prompt.gameObject.SetActive(false);

                BuyData data = Util.GetBuyDataByGoldOrGem(priceItem.GoldSize, priceItem.GemSize, false);
                if (data.Gold > 0)
                {
                    tips.text = string.Format(GlobalText.Not_Enough_Golds, data.Price, data.Gold);
                }
                else
                {
                    tips.text = string.Format(GlobalText.Not_Enough_Gems, data.Price, data.Gem);
                }
                buytext.text = GlobalText.GouMai;
            }

            // Any nonzero fragment entry lights its dot. The returned array must have at least as
            // many entries as Fragment.
            int[] s = FragmentUtils.GetWeaponFragment(weaponData.Id);
            for (int i = 0; i < Fragment.Length; i++)
            {
                var t = Fragment[i];
                t.SetChildActive(s[i] != 0 ? "light" : "dark");
            }
        }
    }

    /// <summary>
    /// 刷新武器栏目最下边的3个武器装备栏
    /// </summary>
    /// <param name="clear">是否清空图片</param>
    private void RefreshWeapon_EquipUI(bool clear)
    {
        // An occupied slot is always cleared and rebuilt. An empty slot is cleared only when it
        // still has children.
        for (int i = 0; i < 3; i++)
        {
            int itemId = equip_Flag[i];
            Transform weapon_equip_item = m_Weapon_Equip[i].transform;
            if (itemId != -1)
            {
                weapon_equip_item.DestroyAllChild();
                if (weaponDatas[itemId].IconPrefab != null)
                {
                    GameObject icon = (GameObject)Instantiate(weaponDatas[itemId].IconPrefab);
                    Transform icon_Transform = icon.transform;
                    icon_Transform.parent = weapon_equip_item;
                    icon_Transform.localPosition = Vector3.zero;
                    // Slot icons are drawn at 1/2.4, about 0.42, of the prefab's scale.
                    icon_Transform.localScale = Vector3.one / 2.4f;
                    icon.layer = weapon_equip_item.gameObject.layer;
                    icon.SetActive(true);
                }
            }
            else if (itemId == -1 && weapon_equip_item.childCount != 0)
            {
                weapon_equip_item.DestroyAllChild();
            }
        }
    }

    /// <summary>
    /// 武器装备函数
    /// </summary>
    public void OnEquipClick()
    {
        AudioManager.PlaySound(AudioManager.WeaponSwitchFilePath, 0.1f);
        // After equipping, equip_Flag is rebuilt from the saved slots, not just updated for the
        // current item.
        Util.EquipWeapon(weaponDatas[CurrWeaponListItem].Id);
        //由于武器的升级分为背包武器升级和武器商店升级，所以weaponDatas[CurrWeaponListItem]不能直接赋值，需要升级前的武器的ID重新在武器商店筛选
        for (int i = 0; i < 3; i++)
        {
            if (GameRunningData.Instance.Weapons[i] == null || GameRunningData.Instance.Weapons[i].WeaponId == 0)
            {
                equip_Flag[i] = -1;
                continue;
            }
            var id = Util.GetOriginalID(GameRunningData.Instance.Weapons[i].WeaponId);
            // This maps a slot back to a list position through DisplayIndex - 1. For example, a
            // weapon upgraded from a base with DisplayIndex 3 maps to position 2. This only
            // matches AddWeaponList when the shown weapons' DisplayIndex values run 1, 2, 3 and so
            // on without gaps.
            equip_Flag[i] = DataManager.Weapons.GetObject(id).DisplayIndex - 1;
        }
        weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.EQUIP);

        // RefreshButton recomputes the state from equip_Flag again and redraws the slots.
        RefreshButton();
    }

    /// <summary>
    /// 升级武器函数
    /// </summary>
    public void OnUpgradeClick()
    {
        // Passes the current, possibly already upgraded, weapon id to the upgrade page.
        m_PanelWeaponUpgradesControler.InitData(weaponDatas[CurrWeaponListItem].Id);
    }

    /// <summary>
    /// 购买武器函数
    /// </summary>
    public void OnBuyClick()
    {
        WeaponData weapon = weaponDatas[CurrWeaponListItem];
        // Owned weapons are ignored, so a second click cannot charge twice.
        if (GameRunningData.Instance.WeaponsBuyFlag.Contains(weapon.Id))
            return;
        PriceItem priceItem = Util.GetWeaponPrice(weapon);

        // When the player can afford it, gold and gems are deducted before Buy_Success. Otherwise
        // the gem dialog opens, nothing is bought, and its callback only refreshes the buttons.
        if (Util.CanBuy(priceItem.GoldSize, priceItem.GemSize))
        {
            GameRunningData.Instance.GoldSize -= priceItem.GoldSize;
            GameRunningData.Instance.GemSize -= priceItem.GemSize;
        }
        else
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(false, priceItem.GoldSize, priceItem.GemSize, () =>
            {
                RefreshButton();
            });
            return;
        }
        Buy_Success(weapon);
    }

    private void Buy_Success(WeaponData _weapon)
    {
        // A weapon with Id 4 is equipped right away with no dialog. For that weapon, OnEquipClick
        // runs before Util.GetItem below.
        if (_weapon.Id == 4)
        {
            OnEquipClick();
        }
        else
        {
            // The confirm button calls OnEquipClick by its method name through EventDelegate, so
            // renaming that method breaks this link.
            DialogUIControl.Instance.ShowWeaponDialog(GlobalText.Purchase_Success, GlobalText.New_Weapon_Buy, _weapon.Id, new EventDelegate(this, "OnEquipClick"), null, true);
            weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.NO_EQUIP);
        }
        Util.GetItem(Item_Type.Weapon, _weapon.Id, 1, false);
        ShopUIControler.m_pIns.RefreshGoldAndGem();
        AudioManager.PlaySound(AudioManager.BuyWeaponFilePath, 0.1f);

        // The analytics event is an unlock if the weapon's level requirement is still above the
        // player's level, and a purchase otherwise.
        if (_weapon.UnlockLevel > GameRunningData.Instance.CurrLevel)//解锁武器购买情报
        {
            CollectInfoManager.UnlockWeaponSuccess(new string[] { _weapon.Name });
        }
        else
        {
            CollectInfoManager.BuyWeaponSuccess(new string[] { _weapon.Name });
        }

        RefreshButton();
    }

    /// <summary>
    /// 卸载武器
    /// </summary>
    public void OnRemoveClick()
    {
        AudioManager.PlaySound(AudioManager.WeaponSwitchFilePath, 0.1f);
        // Only the first slot holding this position is cleared.
        if (equip_Flag[0] == CurrWeaponListItem)
            equip_Flag[0] = -1;
        else if (equip_Flag[1] == CurrWeaponListItem)
            equip_Flag[1] = -1;
        else if (equip_Flag[2] == CurrWeaponListItem)
            equip_Flag[2] = -1;
        Util.RemoveWeapon(weaponDatas[CurrWeaponListItem].Id);
        weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.NO_EQUIP);

        RefreshButton();
    }

    /// <summary>
    /// 点击装备栏，滚动到武器列表中对应的项
    /// </summary>
    public void On_Weapon_Equip1_Click()
    {
        // The three slot handlers scroll the list to the weapon in their slot. They do nothing
        // when the slot is empty.
        if (equip_Flag[0] != -1)
        {
            SelectWeapon = weaponDatas[equip_Flag[0]].Id;
            StartCoroutine(TweenSelectWeapon());
            AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
        }
    }

    public void On_Weapon_Equip2_Click()
    {
        if (equip_Flag[1] != -1)
        {
            SelectWeapon = weaponDatas[equip_Flag[1]].Id;
            StartCoroutine(TweenSelectWeapon());
            AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
        }
    }

    public void On_Weapon_Equip3_Click()
    {
        if (equip_Flag[2] != -1)
        {
            SelectWeapon = weaponDatas[equip_Flag[2]].Id;
            StartCoroutine(TweenSelectWeapon());
            AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
        }
    }

    /// <summary>
    /// 当每次退出商店武器栏目同步3把武器至游戏数据的缓存
    /// </summary>
    private void OnDisable()
    {
        // Leaving the panel saves the slots, so changes made only to equip_Flag reach the game
        // data here.
        Sync_Weapon_To_GameRunningData();
    }

    /// <summary>
    /// 同步装备的武器数据到游戏缓存数据中
    /// </summary>
    private void Sync_Weapon_To_GameRunningData()
    {
        // Every shown slot is rewritten with Ammo set to 100, and empty slots are set to null. If
        // all three are empty, slot 0 gets the first listed weapon, but equip_Flag is left
        // unchanged.
        bool nullWeapon = true;
        for (int i = 0; i < 3; i++)
        {
            var weaponId = equip_Flag[i];
            if (weaponId != -1)
            {
                GameRunningData.Instance.Weapons[i] = new BattleWeapon()
                {
                    WeaponId = weaponDatas[weaponId].Id,
                    Ammo = 100
                };
                nullWeapon = false;
            }
            else
            {
                GameRunningData.Instance.Weapons[i] = null;
            }
        }
        if (nullWeapon)
        {
            GameRunningData.Instance.Weapons[0] = new BattleWeapon()
            {
                WeaponId = weaponDatas[0].Id,
                Ammo = 100
            };
        }
    }

    /// <summary>
    /// 武器升级成功刷新界面，包括武器栏下面的三把武器及头部的图片刷新
    /// 但是武器图片刷新是根据对应Id的武器图片生成，所以图片全部修改成DataManager.Weapons.DNA升级前DisplayIndex大于1的武器列表。
    /// </summary>
    /// <param name="ToWeaponId"></param>
    public void WeaponUpgrade(int ToWeaponId)
    {
        // Replaces the current entry with the upgraded weapon and re-initialises its list item
        // with the same state.
        WeaponData w = DataManager.Weapons.GetObject(ToWeaponId);
        weaponDatas[CurrWeaponListItem] = w;

        WeaponItemScript.WEAPON_STATE ws = weaponList[CurrWeaponListItem].m_weaponflag;
        weaponList[CurrWeaponListItem].InitData(CurrWeaponListItem, weaponDatas[CurrWeaponListItem], ws);

        //刷新界面
        for (int i = 0; i < 3; i++)
        {
            // The icons of any slot holding this position are removed, so RefreshWeapon_EquipUI
            // redraws them from the new prefab.
            if (equip_Flag[i] == CurrWeaponListItem)
            {
                m_Weapon_Equip[i].transform.DestroyAllChild();
            }
        }
        RefreshWeapon_EquipUI(true);
        // Re-clicking the item refreshes the buttons and stats. Because the id changed, the center
        // icon is rebuilt too.
        ItemOnClick(CurrWeaponListItem);
    }

    /// <summary>
    /// The fill grows linearly from 0 to value over duration. For example, with value 0.75 and
    /// duration 0.3, the fill is 0.375 at t = 0.15. The last step sets value exactly.
    /// </summary>
    public IEnumerator TweenFillAmount(UI2DSprite sprite, float value, float duration = 0.3f)
    {
        float t = 0f;
        while (t < duration)
        {
            sprite.fillAmount = value * t / duration;
            t += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        sprite.fillAmount = value;
    }

    #region  DNA Build
    /// <summary>
    /// 点亮DNA也弹框
    /// </summary>
    /// <param name="obj"></param>
    public void DNABuild(GameObject obj)
    {
        // Opens the dialog for one DNA fragment of the selected weapon. It returns early if that
        // fragment is already lit. Otherwise it walks the dialog's children by name, and each
        // source row that is shown is stacked at y = 42 - 47n, so the third row sits at -52.
        int n = 0;
        // The clicked object's name must be a zero-based number, and int.Parse throws otherwise.
        // For example, a name of "2" gives id 3.
        int id = int.Parse(obj.name) + 1;
        WeaponData _weaponData = weaponDatas[CurrWeaponListItem];
        PriceItem _price = Util.GetWeaponPrice(_weaponData);
        //点灭第一个DNA是不需要钱的，默认为购买武器价格的1/4,因为商店购买价格是递增的，如果找到GameRunningData.Instance.WeaponsBuyFlag里面第一个武器的金钱价格，会导致
        //DNA武器的购买价格偏大，所以此处DNA开锁走的是当前选中的武器的最原始的那个金钱价格，而不是通过GameRunningData.Instance.WeaponsBuyFlag中找到第一个最小的那个价格。
        _price.GoldSize = _price.GoldSize / 4;
        // Integer division rounds down. For example, 1000 gold becomes 250 and 3 gems become 0.
        _price.GemSize = _price.GemSize / 4;

        // For example, weapon 12 with fragment 3 gives FragmentID 1203.
        int FragmentID = _weaponData.Id * 100 + id;

        int[] fragments = FragmentUtils.GetWeaponFragment(_weaponData.Id);
        // The dialog opens only for fragments whose entry is not 1.
        if (fragments[id - 1] == 1)//已经点亮DNA
        {
            return;
        }

        dnaDialog.gameObject.SetActive(true);
        //初始化页面
        for (int j = 0; j < dnaDialog.childCount; j++)
        {
            Transform t = dnaDialog.GetChild(j);
            if (t.name.Equals("Title"))
            {
                t.GetComponent<UILabel>().text = _weaponData.Name;
            }
            else if (t.name.Equals("HeadRoot"))
            {
                GameObject icon = (GameObject)Instantiate(_weaponData.IconPrefab);
                t.DestroyAllChild();
                // The icon is attached after the old children are destroyed, so the new icon
                // itself is not removed.
                t.AttachChild(icon.transform);//上下需要注意
                icon.transform.localScale = icon.transform.localScale * 0.3f;
                // Each sprite's depth is raised by 2 over its prefab value.
                foreach (UI2DSprite ui in icon.GetComponentsInChildren<UI2DSprite>())
                {
                    ui.depth = ui.depth + 2;
                }
            }
            else if (t.name.Equals("Slot"))
            {
                List<SlotData> list = DataManager.SlotDatas.Objects.FindAll((SlotData o) =>
                {
                    return o.Type == (int)Item_Type.WeaponFragment && o.ExtraData == FragmentID;
                });
                // Both the slot flag and a matching slot reward are required before this row is
                // shown.
                if (PGIAPManager.sharedInstance.SlotDeclaration == 1 && list != null && list.Count > 0)//不加这个条件会导致送武器碎片的时候啊弹窗被提前加入到数据栈里面，然后先弹出来才弹框武器碎片
                {
                    t.gameObject.SetActive(true);
                    t.localPosition = new Vector3(-133, 42 - n * (47));
                    n++;
                    t.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
                    List<EventDelegate> temp = t.GetComponentInChildren<UIButton>().onClick;
                    // The click list is cleared before adding a handler so that reopening the
                    // dialog does not stack handlers.
                    temp.Clear();
                    EventDelegate.Add(temp, new EventDelegate.Callback(() =>
                    {
                        dnaDialog.gameObject.SetActive(false);
                        ShopUIControler.m_pIns.gameObject.SetActive(false);
                        ShopUIControler.m_pIns.m_Main.SetActive(true);
                        ShopUIControler.m_pIns.slotButton.OnClick();
                    }));
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
            else if (t.name.Equals("Map"))
            {
                List<LevelRewardData> list = DataManager.LevelRewads.Objects.FindAll((LevelRewardData o) =>
                {
                    // Levels below 51 count as map levels, and only the first matching level is
                    // shown.
                    return o.LevelId < 51 && o.LootWeaponFragment == FragmentID;
                });
                if (list != null && list.Count > 0)
                {
                    t.gameObject.SetActive(true);
                    t.localPosition = new Vector3(-133, 42 - n * (47));
                    n++;
                    LevelData _leve = DataManager.Levels.GetObject(list[0].LevelId);
                    t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText, _leve.ZoneId, _leve.StreetName);
                    // The next unplayed level still counts as open. For example, with CurrLevel
                    // 10, level 11 is open and level 12 shows NOTOPEN.
                    if (list[0].LevelId > GameRunningData.Instance.CurrLevel + 1)//数据没有做特殊处理，此处解锁的关卡与道具箱显示的内容(整关)不等价
                    {
                        t.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        t.FindChild("NOTOPEN").gameObject.SetActive(false);
                        List<EventDelegate> temp = t.GetComponentInChildren<UIButton>().onClick;
                        temp.Clear();
                        EventDelegate.Add(temp, new EventDelegate.Callback(() =>
                        {
                            dnaDialog.gameObject.SetActive(false);
                            ShopUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
                        }));
                    }
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
            else if (t.name.Equals("EndSlot"))
            {
                // Find returns the first matching end-slot record or null. Its Id is used as a
                // level id.
                EndSlotData _end = DataManager.EndSlotDatas.Objects.Find((EndSlotData o) =>
                {
                    return o.Type == (int)Item_Type.WeaponFragment && o.ExtraData == FragmentID;
                });
                if (_end != null)
                {
                    t.gameObject.SetActive(true);
                    t.localPosition = new Vector3(-133, 42 - n * (47));
                    n++;
                    LevelData _leve = DataManager.Levels.GetObject(_end.Id);
                    t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText, _leve.ZoneId, _leve.StreetName);
                    if (_leve.Id > GameRunningData.Instance.CurrLevel + 1)
                    {
                        t.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        t.FindChild("NOTOPEN").gameObject.SetActive(false);
                        List<EventDelegate> temp = t.GetComponentInChildren<UIButton>().onClick;
                        temp.Clear();
                        EventDelegate.Add(temp, new EventDelegate.Callback(() =>
                        {
                            dnaDialog.gameObject.SetActive(false);
                            ShopUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
                        }));
                    }
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
            else if (t.name.Equals("TJL"))
            {
                List<LevelRewardData> list = DataManager.LevelRewads.Objects.FindAll((LevelRewardData o) =>
                {
                    // Levels above 50 belong to this row, which opens only when TJLScore contains
                    // the level id.
                    return o.LevelId > 50 && o.LootWeaponFragment == FragmentID;
                });
                if (list != null && list.Count > 0)
                {
                    t.gameObject.SetActive(true);
                    t.localPosition = new Vector3(-133, 42 - n * (47));
                    n++;
                    bool open = true;
                    LevelData _leve = DataManager.Levels.GetObject(list[0].LevelId);
                    if (GameRunningData.Instance.TJLScore.Contains(_leve.Id))//开启过提交了
                    {
                        open = true;
                    }
                    else//还没有开启过
                    {
                        open = false;
                    }
                    t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText, _leve.ZoneId, _leve.StreetName, Util.GetTJLDegree(_leve.Id));
                    if (!open)
                    {
                        t.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        t.FindChild("NOTOPEN").gameObject.SetActive(false);
                        List<EventDelegate> temp = t.GetComponentInChildren<UIButton>().onClick;
                        temp.Clear();
                        EventDelegate.Add(temp, new EventDelegate.Callback(() =>
                        {
                            dnaDialog.gameObject.SetActive(false);
                            ShopUIControler.m_pIns.m_QuestTJLUIControler.InitData(_leve);
                        }));
                    }
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
            else if (t.name.Equals("Text2"))
            {
                t.GetComponent<UILabel>().text = GlobalText.WeaponBuildText;
            }
            else if (t.name.Equals("Text1"))
            {
                t.GetComponent<UILabel>().text = GlobalText.WeaponFragmentName + id;
            }
            else if (t.name.Equals("Build"))
            {
                // The handler captures the quartered price and FragmentID. When the player can
                // afford it, the cost is deducted and the fragment is granted. Otherwise the gem
                // dialog opens and this dialog stays open.
                t.GetComponentInChildren<UILabel>().text = GlobalText.LijiHuode;
                List<EventDelegate> temp = t.GetComponentInChildren<UIButton>().onClick;
                temp.Clear();
                EventDelegate.Add(temp, new EventDelegate.Callback(() =>
                {
                    if (Util.CanBuy(_price.GoldSize, _price.GemSize))
                    {
                        GameRunningData.Instance.GemSize -= _price.GemSize;
                        GameRunningData.Instance.GoldSize -= _price.GoldSize;
                    }
                    else
                    {
                        DialogUIControl.Instance.ShowBuyGemsDialog(true, _price.GoldSize, _price.GemSize, null);
                        return;
                    }
                    dnaDialog.gameObject.SetActive(false);
                    Util.GetItem(Item_Type.WeaponFragment, FragmentID, 1, true);
                    //DNA碎片全部获取完毕以后才能装备DNA武器
                    if (FragmentUtils.BuildByFragment(Fragment_Type.Weapon, _weaponData.Id))
                    {
                        // The item becomes owned only once the last fragment completes the weapon.
                        weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.NO_EQUIP);
                    }
                    RefreshButton();
                    RefreshParameter();
                    ShopUIControler.m_pIns.RefreshGoldAndGem();
                }));
            }
            else if (t.name.Equals("Price"))
            {
                // Gold is shown whenever it is above 0. Otherwise the gem cost is shown, which can
                // be 0 after the division.
                if (_price.GoldSize > 0)
                {
                    t.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
                }
                else
                {
                    t.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
                }
            }
            else if (t.name.Equals("CloseButton"))
            {
                // The close button only hides the dialog, and nothing else is reset.
                List<EventDelegate> temp = t.GetComponentInChildren<UIButton>().onClick;
                temp.Clear();
                EventDelegate.Add(temp, new EventDelegate.Callback(() =>
                {
                    dnaDialog.gameObject.SetActive(false);
                }));
            }
        }
    }
    #endregion
}
