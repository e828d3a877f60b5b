using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

public class PanelZhiwawaControler : MonoBehaviour {
    public static PanelZhiwawaControler m_pIns;

    public UI2DSprite m_healthText;
    public UI2DSprite m_speedText;
    public UI2DSprite m_armorText;

    public UILabel m_OverallText;
    public UILabel m_DNACount;
    public UILabel m_DNAButton;

    public UILabel m_Level;

    public GameObject m_Button_Buy;
    public GameObject m_Button_Upgrade;
    public GameObject m_Button_UpgradeMax;
    public GameObject m_Button_Equip;

    public UILabel m_TalentName;
    public UILabel m_TalentText;
    public UILabel m_FavoriteWeaponText;

    public UILabel lockTip;

    public Transform m_FavoriteWeapon;
    public Transform m_Price;

    public GameObject characterItemPrefab;
    public GameObject juesePrefab;
    public PanelHeroUpgradesControler m_PanelHeroUpgradesControler;

    public Transform dnaDialog;

    //总体的Data
    List<HeroData> m_CharacterData = null;

    //显示的Data顺序可能和List顺序不一致
    List<ZhiwawaItemScript> characterList = null;
    List<JueseItemScript> jueseList = null;

    //记录初始装备的角色，和购买的角色
    int CurrItemID = 0;
    public bool InitCharacterFlag = false;
    GameObject SelectCharacter;
    int EquipID;

    GameObject temp;
    JueseItemScript tempJueseItemScript;
    ZhiwawaItemScript currScript;

    void Awake()
    {
        m_pIns = this;
        InitCharacterFlag = false;
    }

    IEnumerator SelectEquipHero(int whichID)
    {
        yield return new WaitForSeconds(0.1f);
        jueseList[whichID].ScrollToThis();
    }
    public void OnEnable()
    {
        if (!InitCharacterFlag)
        {
            AddCharacterList();
            StartCoroutine(SelectEquipHero(EquipID));
            InitCharacterFlag = true;
			if(GuideUIControler.m_pIns.ZoneID!=3||GuideUIControler.m_pIns.currGuide==null)
			{
			   GiftUIControl.Instance.ShowHUANGJIN();
			}
        }
        
        GetPromptCount();
        m_PanelHeroUpgradesControler.gameObject.SetActive(false);
        dnaDialog.gameObject.SetActive(false);
    }
    void AddCharacterList()
    {
        m_CharacterData = new List<HeroData>();
        jueseList = new List<JueseItemScript>();
        characterList = new List<ZhiwawaItemScript>();
        m_CharacterData = GetAllHeroDataShouldShow();
        //这里分开两个list是为了做兼容，因为同时滚动两条list很难协调，以后有需求可以重构一下
        GameObject heroUIGrid = GameObject.Find("ZhiwawaUIGrid");
        GameObject jueseUIGrid = GameObject.Find("CharactorUIGrid");
        heroUIGrid.transform.DestroyAllChild();
        jueseUIGrid.transform.DestroyAllChild();
        UICenterOnChild center = jueseUIGrid.GetComponent<UICenterOnChild>();
        center.onCenter = OnCenterCallback;
        //根据存档数据，建立UI界面
        for (int i = 0; i < m_CharacterData.Count; i++)
        {
            HeroData tempData = m_CharacterData[i];
            int upWeaponId;
            if (GameRunningData.Instance.WeaponsUpgradesFlag.TryGetValue(tempData.FavoriteWeaponID, out upWeaponId))
            {
                tempData.FavoriteWeaponID = upWeaponId;
            }
            characterList.Add(NGUITools.AddChild(heroUIGrid, characterItemPrefab).GetComponent<ZhiwawaItemScript>());
            ZhiwawaItemScript.CHARACHER_TATE charactorState = ZhiwawaItemScript.CHARACHER_TATE.LOCK;
            if (GameRunningData.Instance.HeroId == tempData.Id)
            {
                EquipID = i;
                charactorState = ZhiwawaItemScript.CHARACHER_TATE.EQUIP;
            }
            else if (GameRunningData.Instance.CharactersBuyFlag.Contains(tempData.Id))
            {
                charactorState = ZhiwawaItemScript.CHARACHER_TATE.NO_EQUIP;
            }
            else if (tempData.UnlockLevel > GameRunningData.Instance.CurrLevel)
            {
                charactorState = ZhiwawaItemScript.CHARACHER_TATE.LOCK;
            }
            else
                charactorState = ZhiwawaItemScript.CHARACHER_TATE.UNLOCK;
            characterList[i].InitData(i, tempData, charactorState);

            JueseItemScript juese = NGUITools.AddChild(jueseUIGrid, juesePrefab).GetComponent<JueseItemScript>();
            jueseList.Add(juese);

            juese.InitData(i, tempData, charactorState);
        }
    }

    private static List<HeroData> GetAllHeroDataShouldShow()
    {
        List<HeroData> result = new List<HeroData>();
        List<HeroData> allShows = new List<HeroData>();
        for (int i = 0; i < DataManager.Heroes.Objects.Count; i++) {
            var item = DataManager.Heroes.Objects[i];
            if (item.DisplayIndex != 0) {
                allShows.Add(DataManager.Heroes.Objects[i]);
            }
        }
        allShows.Sort((w1, w2) => {
            return w1.DisplayIndex - w2.DisplayIndex;
        });
        for (int i = 0; i < allShows.Count; i++) {
            int hid = allShows[i].Id;
            int newid;
            if (GameRunningData.Instance.HerosUpgradesFlag.TryGetValue(hid, out newid)) {
                hid = newid;
            }
            result.Add(DataManager.Heroes.GetObject(hid));
        }
        return result;
    }

    public int GetPromptCount() {
        int promptCount = 0;
        List<HeroData> characterData = GetAllHeroDataShouldShow();
        for (int i = 0; i < characterData.Count; i++)
        {
            var tempData = characterData[i];

            bool needShowReddot = false;
            if (!GameRunningData.Instance.CharactersBuyFlag.Contains(tempData.Id))
            {
                PriceItem priceItem = Util.GetHeroPrice(tempData);
                if (priceItem.Money > 0) {
                    needShowReddot = false;
                }
                else if (Util.CanBuy(priceItem.GoldSize, priceItem.GemSize))
                {
                    needShowReddot = true;
                }
            }
            else
            {
                //可以进化
                HeroUpgrades upgradeData = DataManager.HeroUpgrades.GetObject(tempData.Id);
                if (upgradeData != null && Util.CanBuy(upgradeData.Gold, upgradeData.Gems))
                {
                    needShowReddot = true;
                }
            }

            if (characterList != null)
                characterList[i].SetPrompt(needShowReddot);

            if (needShowReddot)
            {
                promptCount++;
            }
        }
        return promptCount;
    }

    void ItemOnClick(int id)
    {
        SetItemShow(id, true);
        RefreshParameter(id);
        if (CurrItemID != id)
        {
            SetItemShow(CurrItemID, false);
            AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
            CurrItemID = id;
        }
    }
    public void ScrollByID(int id)
    {
        jueseList[id].ScrollToThis();
    }
    void SetItemShow(int id, bool isShow)
    {
        characterList[id].ShowSelect(isShow);
        jueseList[id].SetHeroShow(isShow);
    }
    void RefreshParameter(int id)
    {
        HeroData tempData = m_CharacterData[id];
        StartCoroutine(TweenFillAmount(m_healthText, tempData.DisplayHealth / 120f, 0.3f));
        StartCoroutine(TweenFillAmount(m_speedText, tempData.DisplaySpeed / 120f, 0.3f));
        StartCoroutine(TweenFillAmount(m_armorText, tempData.DisplayArmor / 120f, 0.3f));
        m_OverallText.text = tempData.DisplayOverall.ToString();
        m_Level.text = Util.GetLevel(tempData.Id).ToString();
        m_TalentText.text = tempData.TalentText;
        if (m_TalentName != null)
        {
            m_TalentName.text = tempData.TalentName;
        }
        int newWeaponId;
        if (GameRunningData.Instance.WeaponsUpgradesFlag.TryGetValue(Util.GetOriginalID(tempData.FavoriteWeaponID), out newWeaponId))
        {
            if (tempData.FavoriteWeaponID != newWeaponId)
            {
                jueseList[id].ChangeWeapon(newWeaponId);
                tempData.FavoriteWeaponID = newWeaponId;
            }
        }
        var weaponData = DataManager.Weapons.GetObject(tempData.FavoriteWeaponID);
        m_FavoriteWeapon.DestroyAllChild();
        if (weaponData != null && weaponData.IconPrefab != null)
        {
            m_FavoriteWeaponText.text = string.Format(GlobalText.FavoriteWeaponText, Util.ToPercentage(tempData.WeaponBuff), weaponData.Name);
            GameObject FavoriteWeaponModel = Instantiate(weaponData.IconPrefab) as GameObject;
            Transform tran = FavoriteWeaponModel.transform;
            tran.parent = m_FavoriteWeapon;
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.identity;
            tran.localScale = Vector3.one;
            FavoriteWeaponModel.layer = m_FavoriteWeapon.gameObject.layer;
            FavoriteWeaponModel.SetActive(true);
        }
        int currFragment = FragmentUtils.GetHeroFragment(tempData.Id);
        var heroState = characterList[id].m_characterflag;
        lockTip.gameObject.SetActive(heroState.Equals(ZhiwawaItemScript.CHARACHER_TATE.LOCK));
        m_Button_Equip.SetActive(heroState.Equals(ZhiwawaItemScript.CHARACHER_TATE.NO_EQUIP));
        if (heroState.Equals(ZhiwawaItemScript.CHARACHER_TATE.EQUIP))
        {
            ShowBuyButton(false, id);
            ShowUpgradeButton(true, id);
            if (currFragment > 0)
            {
                m_DNACount.transform.parent.gameObject.SetActive(true);
                m_DNACount.text = currFragment.ToString();
                m_DNAButton.text = GlobalText.DuiHuan;
            }
            else {
                m_DNACount.transform.parent.gameObject.SetActive(false);
            }
        }
        else if (heroState.Equals(ZhiwawaItemScript.CHARACHER_TATE.NO_EQUIP))
        {
            ShowBuyButton(false, id);
            ShowUpgradeButton(true, id);
            if (currFragment > 0)
            {
                m_DNACount.transform.parent.gameObject.SetActive(true);
                m_DNACount.text = currFragment.ToString();
                m_DNAButton.text = GlobalText.DuiHuan;
            }
            else
            {
                m_DNACount.transform.parent.gameObject.SetActive(false);
            }
        }
        else if (heroState.Equals(ZhiwawaItemScript.CHARACHER_TATE.LOCK))
        {
            ShowBuyButton(true, id);
            ShowUpgradeButton(false, id);

            m_DNACount.transform.parent.gameObject.SetActive(true);
            m_DNACount.text = currFragment + "/" + tempData.FragmentTotal;
            string t = string.Empty;
            LevelData leveldata = DataManager.Levels.GetObject(tempData.UnlockLevel);
            if (tempData.UnlockGems > 0)
            {
                t = string.Format(GlobalText.UnlockWeaponTip, leveldata.ZoneId, leveldata.StreetName, tempData.UnlockGems, GlobalText.GemString);
            }
            else if (tempData.UnlockGold > 0)
            {
                t = string.Format(GlobalText.UnlockWeaponTip, leveldata.ZoneId, leveldata.StreetName, tempData.UnlockGold, GlobalText.GoldString);
            }
            else
            {
                Debug.LogError(tempData.Name + "Lock Price is null");
            }
            lockTip.text = t;
            m_DNAButton.text = GlobalText.Huode;
        }
        else if (heroState.Equals(ZhiwawaItemScript.CHARACHER_TATE.UNLOCK))
        {
            ShowBuyButton(true, id);
            ShowUpgradeButton(false, id);

            m_DNACount.transform.parent.gameObject.SetActive(true);
            m_DNACount.text = currFragment + "/" + tempData.FragmentTotal;
            m_DNAButton.text = GlobalText.Huode;
        }
    }

    //角色碎片兑换界面/或剩余碎片兑换金币界面
    public void DNABuild()
    {
        int i = 0;
        HeroData _heroData = m_CharacterData[CurrItemID];
        int dna = FragmentUtils.GetHeroFragment(_heroData.Id);
        var heroState = characterList[CurrItemID].m_characterflag;
        if (heroState.Equals(ZhiwawaItemScript.CHARACHER_TATE.EQUIP) || heroState.Equals(ZhiwawaItemScript.CHARACHER_TATE.NO_EQUIP))
        {
            if (dna > 0)
            {
                int Gold = dna * DataManager.Heroes.GetObject(Util.GetOriginalID(_heroData.Id)).FragmentExchangePrice;
                Transform trans = DialogUIControl.Instance.Show("DNADUIHUAN");
                for (int c = 0; c < trans.childCount; c++)
                {
                    var child = trans.GetChild(c).gameObject;
                    if (child.name.Equals("Text"))
                    {
                        child.GetComponent<UILabel>().text = string.Format(GlobalText.DNADUIHUAN, Gold);
                    }
                    else if (child.name.Equals("Ok"))
                    {
                        var evenTrigger = child.GetComponent<UIButton>().onClick;
                        evenTrigger.Clear();
                        EventDelegate.Add(evenTrigger, new EventDelegate(DialogUIControl.Instance, "OnCloseClick"));
                        EventDelegate.Add(evenTrigger, new EventDelegate.Callback(() =>
                        {
                            FragmentUtils.AddFragment(Fragment_Type.Hero, FragmentUtils.GetFragmentIDByHeroID(_heroData.Id), -dna);
                            Util.GetItem(Item_Type.Gold, 0, Gold, true);
                            RefreshParameter(CurrItemID);
                            ShopUIControler.m_pIns.RefreshGoldAndGem();
                        }
                        ));
                    }
                }
            }
            return;
        }

        PriceItem _price = Util.GetHeroPrice(_heroData);
        _price.GoldSize = _price.GoldSize * (_heroData.FragmentTotal - dna) / _heroData.FragmentTotal;
        _price.GemSize = _price.GemSize * (_heroData.FragmentTotal - dna) / _heroData.FragmentTotal;


        dnaDialog.gameObject.SetActive(true);
        for (int c = 0; c < dnaDialog.childCount; c++)
        {
            var child = dnaDialog.GetChild(c);
            if (child.name.Equals("Title"))
            {
                child.GetComponent<UILabel>().text = _heroData.Name;
            }
            else if (child.name.Equals("HeadRoot"))
            {
                var InstantiateObj = (Instantiate(_heroData.HeadPrefab)) as GameObject;
                child.DestroyAllChild();
                child.AttachChild(InstantiateObj.transform);
                InstantiateObj.transform.localScale = InstantiateObj.transform.localScale * 0.3f;
                foreach (var widget in InstantiateObj.GetComponentsInChildren<UI2DSprite>())
                {
                    widget.depth = widget.depth + 2;
                }
            }
            else if (child.name.Equals("Slot"))
            {
                var slotState = DataManager.SlotDatas.Objects.FindAll(o => o.Type == (int)Item_Type.CharacterFragment &&
                    FragmentUtils.GetFragmentBaseID(o.ExtraData) == Util.GetOriginalID(_heroData.Id));
#if UNITY_ANDROID || UNITY_IPHONE
                if (PGIAPManager.sharedInstance.SlotDeclaration == 1 && slotState != null && slotState.Count > 0)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(-133, 42 - i * 47, 0);
                    i++;
                    child.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
                    var evenTrigger = child.GetComponentInChildren<UIButton>().onClick;
                    evenTrigger.Clear();
                    EventDelegate.Add(evenTrigger, new EventDelegate.Callback(() =>
                    {
                        ShopUIControler.m_pIns.gameObject.SetActive(false);
                        ShopUIControler.m_pIns.m_Main.SetActive(true);
                        ShopUIControler.m_pIns.slotButton.OnClick();
                        dnaDialog.gameObject.SetActive(false);
                    }
                ));
                }
                else
#elif UNITY_EDITOR
				if(PGIAPManager.sharedInstance.SlotDeclaration==1&& slotState != null && slotState.Count > 0)
				{
					child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(-133, 42 - i * 47, 0);
                    i++;
                    child.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
                    var evenTrigger = child.GetComponentInChildren<UIButton>().onClick;
                    evenTrigger.Clear();
                    EventDelegate.Add(evenTrigger, new EventDelegate.Callback(() =>
                    {
                        ShopUIControler.m_pIns.gameObject.SetActive(false);
                        ShopUIControler.m_pIns.m_Main.SetActive(true);
                        ShopUIControler.m_pIns.slotButton.OnClick();
                        dnaDialog.gameObject.SetActive(false);
                    }
                ));
				}
				else
#endif	
				 {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.name.Equals("EndSlot"))
            {
                var endState = DataManager.EndSlotDatas.Objects.Find(o => o.Type == (int)Item_Type.CharacterFragment &&
                    FragmentUtils.GetFragmentBaseID(o.ExtraData) == Util.GetOriginalID(_heroData.Id));
                if (endState != null)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(-133, 42 - i * 47, 0);
                    i++;
                    LevelData level = DataManager.Levels.GetObject(endState.Id);
                    child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText, level.ZoneId, level.StreetName);
                    if (level.Id>GameRunningData.Instance.CurrLevel+1)
                    {
                        child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        child.FindChild("NOTOPEN").gameObject.SetActive(false);
                        var evenTrigger = child.GetComponentInChildren<UIButton>().onClick;
                        evenTrigger.Clear();
                        EventDelegate.Add(evenTrigger, new EventDelegate.Callback(() =>
                        {
                            dnaDialog.gameObject.SetActive(false);
                            ShopUIControler.m_pIns.m_QuestUIControler.InitData(level);
                        }
            ));
                    }
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.name.Equals("Map"))
            {
                var mapState = DataManager.LevelRewads.Objects.FindAll(o => o.LevelId < 51 &&
                    FragmentUtils.GetFragmentBaseID(o.LootHeroFragment) == Util.GetOriginalID(_heroData.Id));
                if (mapState != null && mapState.Count > 0)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(-133, 42 - i * 47, 0);
                    i++;
                    LevelData level = DataManager.Levels.GetObject(mapState[0].LevelId);
                    child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText, level.ZoneId, level.StreetName);
                    if (mapState[0].LevelId > GameRunningData.Instance.CurrLevel + 1)
                    {
                        child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        child.FindChild("NOTOPEN").gameObject.SetActive(false);
                        var evenTrigger = child.GetComponentInChildren<UIButton>().onClick;
                        evenTrigger.Clear();
                        EventDelegate.Add(evenTrigger, new EventDelegate.Callback(() =>
                        {
                            dnaDialog.gameObject.SetActive(false);
                            ShopUIControler.m_pIns.m_QuestUIControler.InitData(level);
                        }
            ));
                    }
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.name.Equals("TJL"))
            {
                var TJLState = DataManager.LevelRewads.Objects.FindAll(o => o.LevelId > 50 &&
                    FragmentUtils.GetFragmentBaseID(o.LootHeroFragment) == Util.GetOriginalID(_heroData.Id));
                bool tempState = true;
                if (TJLState != null && TJLState.Count > 0)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(-133, 42 - i * 47, 0);
                    i++;
                    var level = DataManager.Levels.GetObject(TJLState[0].LevelId);
                    if (GameRunningData.Instance.TJLScore.Contains(level.Id))
                    {
                        tempState = true;
                    }
                    else
                    {
                        tempState = false;
                    }
                    child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText, level.ZoneId, level.StreetName, Util.GetTJLDegree(level.Id));
                    if (!tempState)
                    {
                      
                        child.FindChild("NOTOPEN").gameObject.SetActive(true);
                    }
                    else
                    {
                        child.FindChild("NOTOPEN").gameObject.SetActive(false);
                        var evenTrigger = child.GetComponentInChildren<UIButton>().onClick;
                        evenTrigger.Clear();
                        EventDelegate.Add(evenTrigger, new EventDelegate.Callback(() =>
                        {
                            dnaDialog.gameObject.SetActive(false);
                            ShopUIControler.m_pIns.m_QuestTJLUIControler.InitData(level);
                        }
            ));
                    }
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.name.Equals("Text1"))
            {
                child.GetComponent<UILabel>().text = GlobalText.HeroFragmentName;
            }
            else if (child.name.Equals("Text2"))
            {
                if (_heroData.FragmentTotal - dna > 0)
                {
                    child.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildText, _heroData.FragmentTotal - dna);
                }
                else
                {
                    child.GetComponent<UILabel>().text = GlobalText.DNABuildFullText;
                }
            }
            else if (child.name.Equals("Build"))
            {
                child.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouJian;
                var evenTrigger = child.GetComponent<UIButton>().onClick;
                evenTrigger.Clear();
                EventDelegate.Add(evenTrigger, new EventDelegate.Callback(() =>
                {
                    if (!FragmentUtils.BuildByFragment(Fragment_Type.Hero, _heroData.Id))
                    {
                        if (Util.CanBuy(_price.GoldSize, _price.GemSize))
                        {
                            GameRunningData.Instance.GemSize -= _price.GemSize;
                            GameRunningData.Instance.GoldSize -= _price.GoldSize;
                        }
                        else
                        {
                            DialogUIControl.Instance.ShowBuyGemsDialog(true,_price.GoldSize, _price.GemSize);
                            return;
                        }
                        dnaDialog.gameObject.SetActive(false);
                        Fragment heroFragment;
                        if (!GameRunningData.Instance.HeroFragments.TryGetValue(_heroData.Id, out heroFragment))
                        {
                            heroFragment = new Fragment(Fragment_Type.Hero, _heroData.Id);
                        }
                        heroFragment.HeroFragmentNum = 0;
                        GameRunningData.Instance.HeroFragments.Remove(_heroData.Id);
                        GameRunningData.Instance.HeroFragments.Add(_heroData.Id, heroFragment);
                        Util.GetItem(Item_Type.Character, _heroData.Id, 1, false);
                        characterList[CurrItemID].SetCharacterState(ZhiwawaItemScript.CHARACHER_TATE.NO_EQUIP);
                        jueseList[CurrItemID].SetCharacterState(ZhiwawaItemScript.CHARACHER_TATE.NO_EQUIP);
                        RefreshParameter(CurrItemID);
                        ShopUIControler.m_pIns.RefreshGoldAndGem();
                    }
                }
                ));
            }
            else if (child.name.Equals("Price"))
            {
                if (_price.GoldSize > 0)
                {
                    child.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
                }
                else
                {
                    child.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
                }
            }
            else if (child.name.Equals("CloseButton"))
            {
                var evenTrigger = child.GetComponentInChildren<UIButton>().onClick;
                evenTrigger.Clear();
                EventDelegate.Add(evenTrigger, new EventDelegate.Callback(() =>
                {
                    dnaDialog.gameObject.SetActive(false);
                }
                ));
            }
        }
    }

    void ShowUpgradeButton(bool active, int id)
    {
        if (active)
        {
            var upgradeData = DataManager.HeroUpgrades.GetObject(m_CharacterData[id].Id);
            if (upgradeData != null)
            {
                m_Button_Upgrade.SetActive(true);
                m_Button_UpgradeMax.SetActive(false);
                Transform child = m_Button_Upgrade.transform.FindChild("Prompt");
                if (child != null)
                {
                    child.gameObject.SetActive(Util.CanBuy(upgradeData.Gold, upgradeData.Gems));
                }
            }
            else
            {
                m_Button_Upgrade.SetActive(false);
                m_Button_UpgradeMax.SetActive(true);
            }
        }
        else
        {
            m_Button_Upgrade.SetActive(false);
            m_Button_UpgradeMax.SetActive(false);
        }
    }
    void ShowBuyButton(bool active, int id)
    {
        m_Button_Buy.SetActive(active);
        if (active)
        {
            var tempData = m_CharacterData[id];
            PriceItem priceItem = Util.GetHeroPrice(tempData);
            if (priceItem.Money > 0)
            {
                Transform t = m_Price.SetChildActive("Money");
                t.GetComponent<UILabel>().text = priceItem.Money.ToString();
            }
            else if (priceItem.GemSize > 0)
            {
                Transform t = m_Price.SetChildActive("Gem");
                t.GetComponent<UILabel>().text = priceItem.GemSize.ToString();
            }
            else if (priceItem.GoldSize > 0)
            {
                Transform t = m_Price.SetChildActive("Gold");
                t.GetComponent<UILabel>().text = priceItem.GoldSize.ToString();
            }
            else
            {
                Debug.LogError(tempData.Name + "Price is 0!");
            }

            Transform childTransform = m_Button_Buy.transform.FindChild("Prompt");
            UILabel TipsText = m_Button_Buy.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel BuyText = m_Button_Buy.transform.FindChild("Sprite").GetComponent<UILabel>();

            TipsText.color = GlobalText.UpgradeColor;
            if (Util.CanBuy(priceItem.GoldSize, priceItem.GemSize))
            {
                TipsText.text = string.Empty;
                childTransform.gameObject.SetActive(true);
                BuyText.text = GlobalText.LijiHuode;
            }
            else
            {
                childTransform.gameObject.SetActive(false);
                BuyData buydata = Util.GetBuyDataByGoldOrGem(priceItem.GoldSize, priceItem.GemSize, false);
                if (buydata.Gold > 0)
                {
                    TipsText.text = string.Format(GlobalText.Not_Enough_Golds, buydata.Price, buydata.Gold);
                }
                else
                {
                    TipsText.text = string.Format(GlobalText.Not_Enough_Gems, buydata.Price, buydata.Gem);
                }
                BuyText.text = GlobalText.Liji + GlobalText.GouMai;
            }
        }
        else
        {
            m_Price.SetChildActive("");
        }
    }


    public void OnBuyClick()
    {
        var tempData = m_CharacterData[CurrItemID];
        PriceItem _price = Util.GetHeroPrice(tempData);
        if (Util.CanBuy(_price.GoldSize, _price.GemSize))
        {
            CollectInfoManager.BuyRoleSuccess(tempData.Name);
            GameRunningData.Instance.GemSize -= _price.GemSize;
            GameRunningData.Instance.GoldSize -= _price.GoldSize;
            Util.GetItem(Item_Type.Character, tempData.Id, 1, false);
            characterList[CurrItemID].SetCharacterState(ZhiwawaItemScript.CHARACHER_TATE.NO_EQUIP);
            jueseList[CurrItemID].SetCharacterState(ZhiwawaItemScript.CHARACHER_TATE.NO_EQUIP);
            OnEquipClick();
            ShopUIControler.m_pIns.RefreshGoldAndGem();
            RefreshParameter(CurrItemID);
            AudioManager.PlaySound(AudioManager.EquipRoleFilePath, 0.1f);
        }
        else
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(false,_price.GoldSize, _price.GemSize, () =>
            {
                RefreshParameter(CurrItemID);
            });
        }
    }
    

    public void OnEquipClick()
    {
        characterList[EquipID].SetCharacterState(ZhiwawaItemScript.CHARACHER_TATE.NO_EQUIP);
        EquipID = CurrItemID;
        GameRunningData.Instance.HeroId = m_CharacterData[EquipID].Id;
        characterList[EquipID].SetCharacterState(ZhiwawaItemScript.CHARACHER_TATE.EQUIP);
        RefreshParameter(CurrItemID);
    }

    public void OnUpgradeClick()
    {
        m_PanelHeroUpgradesControler.InitData(m_CharacterData[CurrItemID].Id);
    }

    public void OnNextClick()
    {
        if (CurrItemID + 1 < m_CharacterData.Count)
        {
            jueseList[CurrItemID + 1].ScrollToThis();
        }
    }
    public void OnPreClick()
    {
        if (CurrItemID - 1 >= 0)
        {
            jueseList[CurrItemID - 1].ScrollToThis();
        }
    }
    public void HeroUpgrade(int ToHeroId)
    {
        m_CharacterData[CurrItemID] = DataManager.Heroes.GetObject(ToHeroId);
        var state = characterList[CurrItemID].m_characterflag;
        characterList[CurrItemID].InitData(CurrItemID, m_CharacterData[CurrItemID], state);
        jueseList[CurrItemID].InitData(CurrItemID, m_CharacterData[CurrItemID], state);
		OnEquipClick();
        StartCoroutine(SelectEquipHero(CurrItemID));
    }

    public void OnClickFavoriteWeapon() {
        ShopUIControler.m_pIns.InvokeOpenShopToWeapon(m_CharacterData[CurrItemID].FavoriteWeaponID);
    }

    public IEnumerator TweenFillAmount(UI2DSprite sprite, float value, float duration = 0.3f)
    {
        float time = 0;
        while (time < duration)
        {
            sprite.fillAmount = value * time / duration;
            time += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        sprite.fillAmount = value;
    }

    public void OnCenterCallback(GameObject centeredObject)
    {
        ItemOnClick(centeredObject.GetComponent<JueseItemScript>().m_id);
    }
}
