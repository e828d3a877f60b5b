/// <summary>
/// 战斗结束失败显示界面,推荐武器或角色使用
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Shows the defeat panel. Show reads the current level and calls Recommend, which may offer one
/// unowned recommended weapon or hero and set its price. OnBuyClick then charges that price and
/// Buy_Success grants the item. Show must run before OnBuyClick, since the buy path reads the
/// fields Recommend fills.
/// </summary>
public class BattleStatsPanelLose : MonoBehaviour
{

    /// <summary>
    /// 背景 角色已死亡 时
    /// </summary>
    public GameObject dead;

    /// <summary>
    /// 背景 查看推荐武器或角色 时
    /// </summary>
    public GameObject recommend;

    public GameObject content;//内容

    /// <summary>
    /// Set by Recommend to choose whether Buy_Success uses _weaponData or _heroData; a given
    /// Recommend call fills only one of them.
    /// </summary>
    private bool RecommendWeaponFlag;//判断推荐物品是否是武器

    private WeaponData _weaponData;
    private HeroData _heroData;

    /// <summary>
    /// OnBuyClick subtracts whatever Gold and Gem hold after Recommend. In the gem and gold
    /// branches these have already been overwritten with the discounted amount.
    /// </summary>
    int Gold;
    int Gem;
    int Price;
    #region 数据

    /// <summary>
    /// Example: 125 gems become (int)100 = 100. A price of 1 gives (int)0.8 = 0, which Mathf.Max
    /// raises back to 1.
    /// </summary>
    float discount = 0.8f;

    #endregion

    public void Show()
    {
        // After building the recommendation, reports the failure to CollectInfoManager with the
        // level id as a string.
        LevelData levelData = BattleScene.Instance.levelData;
        Recommend(levelData);
        CollectInfoManager.LevelFailed(new string[] { levelData.Id.ToString() });
    }

    #region Recommend
    private void Recommend(LevelData levelData)
    {
        //当没有推荐武器或推荐角色时,界面不推荐武器和角色
        List<int> weaponIDs = new List<int>();
        // Zero or negative slots count as empty. IDs are normalised through Util.GetOriginalID
        // before the ownership check, so any owned variant excludes the weapon. The same weapon
        // listed in two slots gets two entries and is twice as likely to be picked.
        if (levelData.Recommend1 > 0 && !GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(levelData.Recommend1)))
        {
            weaponIDs.Add(Util.GetOriginalID(levelData.Recommend1));
        }
        if (levelData.Recommend2 > 0 && !GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(levelData.Recommend2)))
        {
            weaponIDs.Add(Util.GetOriginalID(levelData.Recommend2));
        }
        if (levelData.Recommend3 > 0 && !GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(levelData.Recommend3)))
        {
            weaponIDs.Add(Util.GetOriginalID(levelData.Recommend3));
        }

        List<int> characterIDs = new List<int>();
        // Heroes follow the same rules, checked against CharactersBuyFlag.
        if (levelData.RecommendHero1 > 0 && !GameRunningData.Instance.CharactersBuyFlag.Contains(Util.GetOriginalID(levelData.RecommendHero1)))
        {
            characterIDs.Add(Util.GetOriginalID(levelData.RecommendHero1));
        }
        if (levelData.RecommendHero2 > 0 && !GameRunningData.Instance.CharactersBuyFlag.Contains(Util.GetOriginalID(levelData.RecommendHero2)))
        {
            characterIDs.Add(Util.GetOriginalID(levelData.RecommendHero2));
        }
        if (levelData.RecommendHero3 > 0 && !GameRunningData.Instance.CharactersBuyFlag.Contains(Util.GetOriginalID(levelData.RecommendHero3)))
        {
            characterIDs.Add(Util.GetOriginalID(levelData.RecommendHero3));
        }
        content.SetActive(true);
        // Tjl levels get a random entry from GlobalText.TipsText, because the int Random.Range
        // upper bound is exclusive (index 0 to Length-1). Other levels show MissionTips. The text
        // shows in both the dead and the recommend views.
        if (levelData.Type == DataTables.LevelDataType.Tjl)
        {
            content.GetComponent<UILabel>().text = GlobalText.TipsText[UnityEngine.Random.Range(0, GlobalText.TipsText.Length)];
        }
        else
        {
            content.GetComponent<UILabel>().text = levelData.MissionTips;
        }
        //没推荐物品 
        if (weaponIDs.Count == 0 && characterIDs.Count == 0)
        {
            // With nothing to recommend, this returns before any price is set, so Gold, Gem and
            // Price keep earlier values or 0.
            dead.SetActive(true);
            recommend.SetActive(false);
            return;
        }
        // If only one list is non-empty, that list decides the category; if both are, Random.value
        // < 0.5 gives an even split.
        if (weaponIDs.Count == 0 && characterIDs.Count != 0)
        {
            RecommendWeaponFlag = false;
        }
        else if (weaponIDs.Count != 0 && characterIDs.Count == 0)
        {
            RecommendWeaponFlag = true;
        }
        else
        {
            RecommendWeaponFlag = UnityEngine.Random.value < 0.5f;
        }
        dead.SetActive(false);
        recommend.SetActive(true);
        #region 获取物体

        GameObject tip = null;
        Transform WeaponBar = null;
        Transform HeroBar = null;
        Transform Price_Transform = null;//价格区
        Transform OriginalPrice_Transform = null;//原价格区
        GameObject limitedtimediscount_Transform = null;//折扣提示

        // Children are matched by exact name, including the full-width "！" in "limited time
        // discount！". The recommend object must have all six children, or a later access to the
        // null variable throws.
        for (int i = 0; i < recommend.transform.childCount; i++)
        {
            GameObject child = recommend.transform.GetChild(i).gameObject;
            if (child.name.Equals("WeaponTip"))
            {
                tip = child;
            }
            else if (child.name.Equals("WeaponBar"))
            {
                WeaponBar = child.transform;
            }
            else if (child.name.Equals("HeroBar"))
            {
                HeroBar = child.transform;
            }
            else if (child.name.Equals("Price"))
            {
                Price_Transform = child.transform;
            }
            else if (child.name.Equals("OriginalPrice"))
            {
                OriginalPrice_Transform = child.transform;
            }
            else if (child.name.Equals("limited time discount！"))
            {
                limitedtimediscount_Transform = child;
            }
        }
        #endregion
        // Exactly one of the two bars is visible, matching RecommendWeaponFlag.
        WeaponBar.gameObject.SetActive(RecommendWeaponFlag);
        HeroBar.gameObject.SetActive(!RecommendWeaponFlag);
        if (RecommendWeaponFlag)
        {
            // The int overload of Random.Range excludes its upper bound, so each collected id has
            // an equal chance.
            int selectWeaponID = weaponIDs[UnityEngine.Random.Range(0, weaponIDs.Count)];
            _weaponData = DataManager.Weapons.GetObject(selectWeaponID);
            Transform weaponTransform = (GameObject.Instantiate(_weaponData.IconPrefab) as GameObject).transform;
            WeaponBar.AttachChild(weaponTransform);
            weaponTransform.localPosition = Vector3.zero;
            weaponTransform.localEulerAngles = Vector3.zero;
            // The icon is reset to the bar's origin at 1.7x scale. Raising its sprite depth by 4
            // draws it above the panel's sprites.
            weaponTransform.localScale = Vector3.one * 1.7f;
            foreach (UI2DSprite sprite in weaponTransform.GetComponentsInChildren<UI2DSprite>())
            {
                sprite.depth += 4;
            }
            tip.SetActive(true);
            tip.GetComponent<UILabel>().text = _weaponData.Name;
            // A weapon whose UnlockLevel is above CurrLevel uses its unlock price plus PriceMoney.
            // Otherwise it uses the normal gold/gem price with Price 0, so the real-money branch
            // is skipped.
            if (_weaponData.UnlockLevel > GameRunningData.Instance.CurrLevel)
            {
                Gold = _weaponData.UnlockGold;
                Gem = _weaponData.UnlockGems;
                Price = _weaponData.PriceMoney;
            }
            else
            {
                Gold = _weaponData.PriceGold;
                Gem = _weaponData.PriceGems;
                Price = 0;
            }
        }
        else
        {
            int selectHeroID = characterIDs[UnityEngine.Random.Range(0, characterIDs.Count)];
            _heroData = DataManager.Heroes.GetObject(selectHeroID);
            Transform heroTransform = (GameObject.Instantiate(_heroData.HeadPrefab) as GameObject).transform;
            HeroBar.AttachChild(heroTransform);
            heroTransform.localPosition = Vector3.zero;
            heroTransform.localEulerAngles = Vector3.zero;
            heroTransform.localScale = Vector3.one * 1.2f;
            foreach (UI2DSprite sprite in heroTransform.GetComponentsInChildren<UI2DSprite>())
            {
                sprite.depth += 4;
            }
            tip.SetActive(true);
            tip.GetComponent<UILabel>().text = _heroData.Name;
            // Heroes always carry their PriceMoney, so any positive value sends them to the
            // real-money display.
            Gold = _heroData.PriceGold;
            Gem = _heroData.PriceGem;
            Price = _heroData.PriceMoney;
        }
        #region 显示价格
        // Precedence is real money, then gems, then gold. Only the gem and gold branches show a
        // crossed-out original price beside the discounted one, e.g. 500 gold shows 500 then 400.
        if (Price > 0)//使用真钱购买
        {
            limitedtimediscount_Transform.SetActive(false);
            OriginalPrice_Transform.gameObject.SetActive(false);
            Transform moneyBG = Price_Transform.SetChildActive("Money");
            moneyBG.GetComponent<UILabel>().text = Price.ToString();
        }
        else if (Gem > 0)//使用钻石购买
        {
            Transform originalBG = OriginalPrice_Transform.SetChildActive("Gem");
            originalBG.GetComponent<UILabel>().text = Gem.ToString();
            Gem = Mathf.Max(1, (int)(Gem * discount)); //打折钻石
            Transform nowBG = Price_Transform.SetChildActive("Gem");
            nowBG.GetComponent<UILabel>().text = Gem.ToString();
        }
        else
        {
            Transform originalBG = OriginalPrice_Transform.SetChildActive("Gold");
            originalBG.GetComponent<UILabel>().text = Gold.ToString();
            Gold = Mathf.Max(1, (int)(Gold * discount)); //打折金币
            Transform nowBG = Price_Transform.SetChildActive("Gold");
            nowBG.GetComponent<UILabel>().text = Gold.ToString();
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// 购买推荐的武器或角色
    /// </summary>
    public void OnBuyClick()
    {
        // When Util.CanBuy fails, the buy-gems dialog opens with the needed amounts and nothing is
        // deducted or granted.
        if (Util.CanBuy(Gold, Gem))
        {
            GameRunningData.Instance.GoldSize -= Gold;
            GameRunningData.Instance.GemSize -= Gem;
        }
        else
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(true, Gold, Gem, null);
            return;
        }
        Buy_Success();
    }

    void Buy_Success()
    {
        // A weapon is recorded in BuyWeaponID, granted and equipped. A hero is recorded in
        // BuyHeroID, granted and made the current HeroId. Both paths save before continuing
        // through the stats controller.
        if (RecommendWeaponFlag)
        {
            GameRunningData.Instance.BuyWeaponID = _weaponData.Id;
            Util.GetItem(Item_Type.Weapon, _weaponData.Id, 1, false);//购买获得武器
            Util.EquipWeapon(_weaponData.Id);
        }
        else
        {
            GameRunningData.Instance.BuyHeroID = _heroData.Id;
            Util.GetItem(Item_Type.Character, _heroData.Id, 1, false);//购买角色
            GameRunningData.Instance.HeroId = _heroData.Id;
        }
        GameRunningData.Save();
        BattleStatsPanelController.m_pIns.OnClickContinue();
    }

}
