/*
 * Runs the end-of-level card draw with two pools: general cards paid in gold and high cards paid
 * in gems. Show loads the level's rows into the pools and draws three weighted prize indices per
 * pool in advance. ShowAll flips cards face up to preview those prizes among others, ShowOver
 * flips every card back and clears it, and Can_Click opens clicking. Each EndSlotUI click calls
 * GetOneData, which charges the current price and hands out the next pre-drawn prize, then
 * SlotResult grants it; Show must run first, since the others read the lists it fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

 public class BattleStatsPanelEndSlot : MonoBehaviour
{
    /// <summary>
    /// 奖券图片
    /// </summary>
    public Transform item_Transform;
    /// <summary>
    /// Parents of the general and high cards; ShowAll and ShowOver collect the EndSlotUI components
    /// under them.
    /// </summary>
    public Transform General;
    public Transform High;

  public  UILabel generalsPrice;
  public UILabel highssPrice;

    /// <summary>
    /// Set in Awake so EndSlotUI cards can reach the panel without a reference.
    /// </summary>
    public static BattleStatsPanelEndSlot m_pIns;

  /// <summary>
  /// Price of the first, second and third draw in each pool: gold 0, 200, 500 and gems 10, 20, 30;
  /// GetOneData steps along these as draws are taken.
  /// </summary>
  private  int[] gPrice = new int[] { 0, 200, 500};
  private   int[] hPrice = new int[] { 10,20,30 };

  private  int currGold;
  private int currGem;

    void Awake()
    {
       

        m_pIns = this;
    }
    /// <summary>
    /// 老虎机转卷数据 全部奖品
    /// </summary>
   private List<EndSlotData> generalsDatas;//普通奖池
   private List<EndSlotData> highssDatas;//高级奖池

    /// <summary>
    /// False from Show until Can_Click runs; GetOneData refuses every draw while it is false.
    /// </summary>
    bool CanClick;//防止快速点击
    public void Show(int levelID)
    {
       
        AudioManager.Instance.PlayMusic(AudioManager.ShopBgMusicFilePath);
        gameObject.SetActive(true);

        CanClick = false;

       


        // Rows match on the level id and split by IsGeneral, so each pool holds only this level's
        // entries in table order, and the drawn indices point into these lists.
        generalsDatas = DataManager.EndSlotDatas.Objects.FindAll(o => o.Id == levelID && o.IsGeneral == true);
        highssDatas = DataManager.EndSlotDatas.Objects.FindAll( o => o.Id == levelID && (!o.IsGeneral));

       // Three prizes per pool are decided here, before any card is clicked; clicks only reveal
       // them in draw order.
       GeneralsChouZhong = GetRandomIndex(generalsDatas, 3);
       HighsChouZhong = GetRandomIndex(highssDatas, 3);

        Animator animator = GetComponent<Animator>();
        animator.SetTrigger("Play");
        generalsPrice.text = GlobalText.FREE + GlobalText.Chouqu;
        // The first general draw is free and shows the free label; the first high draw costs
        // hPrice[0] gems.
        currGold = gPrice[0];
        generalsPrice.transform.SetChildActive(string.Empty);
        currGem = hPrice[0];
        highssPrice.text = "X" + currGem + GlobalText.Chouqu;
    }
    /// <summary>
    /// 初始化老虎机
    /// </summary>
    public void ShowAll()
    {
        // Cards still face down; each reveal picks one at random and removes it, so no card flips
        // twice.
        List<EndSlotUI> grenPosition = new List<EndSlotUI>(General.GetComponentsInChildren<EndSlotUI>());
        List<EndSlotUI> highPosition = new List<EndSlotUI>(High.GetComponentsInChildren<EndSlotUI>());
        // Pool indices 0 to 9 not yet shown, used to pick extra entries without repeats.
        List<int> allSubTemp = new List<int>();
        for (int i = 0; i < 10; i++)
        {
            allSubTemp.Add(i);
        }
        // The three drawn prizes are revealed first, each on a random card.
        foreach (var i in  GeneralsChouZhong)
        {
            EndSlotUI slotUI = grenPosition[UnityEngine.Random.Range(0, grenPosition.Count)];
            StartCoroutine(slotUI.TweenFlop("InitUI", generalsDatas[i]));
            grenPosition.Remove(slotUI);
            allSubTemp.Remove(i);
        }
        //概率最低必有1个
        float probabilityTemp = 1f;
        // probabilityTemp starts at 1, so only weights below 1 compete; e.g. weights 0.5, 0.05,
        // 0.2 pick index 1. If none is below 1, indexTemp stays -1 and no extra card is revealed.
        int indexTemp = -1;
        for (int i = 0; i < generalsDatas.Count; i++)
        {
            float p = generalsDatas[i].Probability;
            if (p < probabilityTemp)
            {
                indexTemp = i;
                probabilityTemp = p;
            }
        }
        // The rarest entry is skipped when it is already among the drawn prizes, so it is not
        // shown twice.
        if (indexTemp != -1 && !GeneralsChouZhong.Contains(indexTemp))
        {
            EndSlotUI slotUI = grenPosition[UnityEngine.Random.Range(0, grenPosition.Count)];
            StartCoroutine(slotUI.TweenFlop("InitUI", generalsDatas[indexTemp]));
            grenPosition.Remove(slotUI);
            allSubTemp.Remove(indexTemp);
        }

        // Up to two more random entries fill remaining cards, giving at most six revealed cards
        // per pool.
        for (int i = 0; i < 2; i++)
        {
            // Skips once candidates or face-down cards run out.
            if (allSubTemp.Count == 0 || grenPosition.Count == 0)//防止组合不够。
                continue;


            int randomIndex = allSubTemp[UnityEngine.Random.Range(0, allSubTemp.Count)];
            EndSlotUI slotUI = grenPosition[UnityEngine.Random.Range(0, grenPosition.Count)];
            StartCoroutine(slotUI.TweenFlop("InitUI", generalsDatas[randomIndex]));
            grenPosition.Remove(slotUI);
            allSubTemp.Remove(randomIndex);
        }

        // The high pool repeats the same reveal steps with its own cards and candidates.
        List<int> allSubTempH = new List<int>();
        for (int i = 0; i < 10; i++)
        {
            allSubTempH.Add(i);
        }
        foreach (var i in HighsChouZhong)
        {
            EndSlotUI slotUI = highPosition[UnityEngine.Random.Range(0, highPosition.Count)];
            StartCoroutine(slotUI.TweenFlop("InitUI", highssDatas[i]));
            highPosition.Remove(slotUI);
            allSubTempH.Remove(i);
        }

        //概率最低必有1个
        probabilityTemp = 1f;
        indexTemp = -1;
        for (int i = 0; i < highssDatas.Count; i++)
        {
            float p = highssDatas[i].Probability;
            if (p < probabilityTemp)
            {
                indexTemp = i;
                probabilityTemp = p;
            }
        }
        if (indexTemp != -1 && !HighsChouZhong.Contains(indexTemp))
        {
            EndSlotUI slotUI = highPosition[UnityEngine.Random.Range(0, highPosition.Count)];
            StartCoroutine(slotUI.TweenFlop("InitUI", highssDatas[indexTemp]));
            highPosition.Remove(slotUI);
            allSubTempH.Remove(indexTemp);
        }
        for (int i = 0; i < 2; i++)
        {
            if (allSubTempH.Count == 0 || highPosition.Count == 0)//防止组合不够。
                continue;

            
            int randomIndex = allSubTempH[UnityEngine.Random.Range(0, allSubTempH.Count)];
            EndSlotUI slotUI = highPosition[UnityEngine.Random.Range(0, highPosition.Count)];
            StartCoroutine(slotUI.TweenFlop("InitUI", highssDatas[randomIndex]));
            highPosition.Remove(slotUI);
            allSubTempH.Remove(randomIndex);
        }
    }
    /// <summary>
    /// Flips every card in both pools and clears it at the edge-on point, which also resets each
    /// card's isUse so it can be clicked again.
    /// </summary>
    public void ShowOver()
    {

        EndSlotUI[] slotUI_gren = General.GetComponentsInChildren<EndSlotUI>();
        EndSlotUI[] slotUI_high = High.GetComponentsInChildren<EndSlotUI>();

        foreach (EndSlotUI slot in slotUI_gren)
        {
            StartCoroutine(slot.TweenFlop("DeletChild"));
        }
        foreach (EndSlotUI slot in slotUI_high)
        {
            StartCoroutine(slot.TweenFlop("DeletChild"));
        }
    }
    public void Can_Click()
    {
        CanClick = true;
    }


    /// <summary>
    /// 刷新slot
    /// </summary>
    /// <param name="endSlotDatas"></param>
    /// <param name="count"></param>
    /// <returns></returns>

      List<int> GeneralsChouZhong;
      /// <summary>
      /// Prize indices drawn by Show for each pool, in draw order; GetOneData removes the first on
      /// each draw, so Count is the number of draws left.
      /// </summary>
      List<int> HighsChouZhong;
    /// <summary>
    /// Weighted draw without replacement: each round sums the weights of untaken indices, scales
    /// Random.value by that sum and walks the running total until it passes the value. E.g. weights
    /// 0.5, 0.3, 0.2 and a value of 0.6: the total passes 0.6 at 0.8, so index 1 is taken, and the
    /// next round draws from 0.5 and 0.2 only.
    /// </summary>
    private List<int> GetRandomIndex(List<EndSlotData> endSlotDatas, int count)
    {
        List<int> flag = new List<int>();
        for (int counter = 0; counter < count; counter++)
        {
            float probabilitySum = 0;
            for (int i = 0; i < endSlotDatas.Count; i++)
            {
                if (flag.Contains(i)) continue;
                EndSlotData item = endSlotDatas[i];
                probabilitySum += item.Probability;
            }
            // Returns null when the untaken weights sum to zero, e.g. when the pool has fewer
            // weighted entries than count.
            if (probabilitySum == 0)
            {
                Debug.LogError("Probability Sum is 0!");
                return null;
            }
            float randVar = UnityEngine.Random.value * probabilitySum;
            float accumulateTemp = 0;
            for (int i = 0; i < endSlotDatas.Count; i++)
            {
                if (flag.Contains(i)) continue;
                EndSlotData item = endSlotDatas[i];
                accumulateTemp += item.Probability;
                if (randVar < accumulateTemp)
                {
                    flag.Add(i);
                    break;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// 点击卡牌，以此抽卡
    /// </summary>
    /// <param name="isGeneral"></param>
    /// <returns></returns>
    public SlotData GetOneData(bool isGeneral)
    {
        // Returns null, so no card flips, while clicking is closed, the pool is used up, or the
        // player cannot pay.
        if (!CanClick)
            return null;
        //剩余多少
        int generalCount = GeneralsChouZhong.Count;
        int highCount = HighsChouZhong.Count;
        if (isGeneral)
        {
            if (generalCount <= 0)
            {
                DialogUIControl.Instance.ShowBuyFail(GlobalText.DialogTitleTip, "已抽完");
                return null;
            }
            // The price is taken through the battle scene before the prize is handed out; if it
            // cannot be paid, a buy dialog opens and nothing is drawn.
            if (Util.CanBuy(currGold, 0))
            {
                BattleScene.Instance.AddGold(-currGold);
            }
            else
            {
                DialogUIControl.Instance.ShowBuyGemsDialog(true, currGold, 0);
                return null;
            }
            // The next price is read from the count before removal: with 3 left the next costs
            // gPrice[1] = 200, with 2 left gPrice[2] = 500; with 1 left no draw follows and the
            // price stays.
            if (generalCount > 1)
            {
                currGold = gPrice[(4 - generalCount)];
                generalsPrice.text = "X" + currGold + GlobalText.Chouqu;
                generalsPrice.transform.SetChildActive("IconCoin");
            }
        
            // Hands out the earliest drawn index, so prizes come in the order GetRandomIndex drew
            // them.
            int data = GeneralsChouZhong[0];
            GeneralsChouZhong.Remove(data);
            return generalsDatas[data];

        }
        else
        {
            if (highCount <= 0)
            {
                DialogUIControl.Instance.ShowBuyFail(GlobalText.DialogTitleTip, "已抽完");
                return null;
            }
            if (Util.CanBuy(0, currGem))
            {
                BattleScene.Instance.AddGem(-currGem);
            }
            else
            {
                DialogUIControl.Instance.ShowBuyGemsDialog(true, 0, currGem);
                return null;
            }
            // Same stepping for gems: 10, then 20, then 30.
            if (highCount > 1)
            {
                currGem = hPrice[(4-highCount)];
                highssPrice.text = "X" + currGem + GlobalText.Chouqu;

            }
            int data = HighsChouZhong[0];
            HighsChouZhong.Remove(data);
            return highssDatas[data];

        }
    }


    /// <summary>
    /// Hides the panel, returns touch to the battle stats panel and stops the music started in
    /// Show.
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
        BattleStatsPanelController.m_pIns.ShowTouch();
        AudioManager.Instance.StopMusic();
    }

    /// <summary>
    /// Grants the revealed prize through Util.GetItem with its type, extra id and amount.
    /// </summary>
    public void SlotResult(Item itemInfo)
    {
        Util.GetItem(itemInfo.Type, itemInfo.ExtraData, itemInfo.Num, true);
    
    }
}
/// <summary>
/// Prize cell for the end-of-battle cards; unlike Item, it names the clone after Text, resets its
/// rotation, prefixes the amount with X and shows the hero or weapon name for those prize types.
/// </summary>
[Serializable]
public class EndItem : Item
{
    public EndItem(SlotData s) :
        base(s)
    {
    }
    public EndItem(Item_Type type, int extraData, int num, float probability, string text)
        : base(type, extraData, num, probability, text)
    {
    }
    public override void InitUI(Transform item_Transform, Transform parent, int pos)
    {
        Transform gridTemp = UnityEngine.Object.Instantiate(item_Transform) as Transform;
        gridTemp.parent = parent;
        gridTemp.localPosition = new Vector3(0, pos, 0);
        gridTemp.localScale = Vector3.one;
        // Assigning parent keeps the world rotation, and the card is edge-on when EndSlotUI builds
        // this cell mid-flip, so the local rotation is reset to make the cell turn with the card.
        gridTemp.localRotation = Quaternion.identity;
        gridTemp.name = Text;
        UILabel label = null;
        string rootName = string.Empty;
        switch (Type)
        {
            case Item_Type.Gold:
                rootName = "SlotGold";
                break;
            case Item_Type.Gem:
                rootName = "SlotGem";
                break;
            case Item_Type.CharacterFragment:
                rootName = "SlotCharacterFragment";
                break;
            case Item_Type.WeaponFragment:
                rootName = "SlotWeaponFragment";
                break;
            case Item_Type.Medical:
                rootName = "SlotMedical";
                break;
            case Item_Type.Grenade:
                rootName = "SlotGrenade";
                break;
            case Item_Type.Character:
                rootName = "SlotCharacter";
                break;
            case Item_Type.Weapon:
                rootName = "SlotWeapon";
                break;
            default:
                Debug.LogWarning("UnKnown Slot Type:" + Type);
                rootName = "SlotGold";
                break;
        }
        Transform root = gridTemp.SetChildActive(rootName);
        label = root.GetComponent<UILabel>();
        label.text = "X" + Num;


        switch (Type)
        {
            case Item_Type.CharacterFragment:
                int baseIDTemp = FragmentUtils.GetFragmentBaseID(ExtraData);
                HeroData heroTemp;
                heroTemp = DataManager.Heroes.GetObject(baseIDTemp);
                GameObject rolePrefab = UnityEngine.Object.Instantiate(heroTemp.HeadPrefab) as GameObject;
                root.FindChild("Root").AttachChild(rolePrefab.transform);
                rolePrefab.transform.localScale = Vector3.one;
                foreach (UI2DSprite sprite in rolePrefab.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth = sprite.depth + 4;
                }
                // For fragments the main label shows the hero name, and the Text child shows the
                // fragment label with its piece number.
                label.text = heroTemp.Name;
                root.FindChild("Text").GetComponent<UILabel>().text = GlobalText.HeroFragmentName + FragmentUtils.GetWhichFragment(ExtraData);
                break;
            case Item_Type.WeaponFragment:
                int baseIDTemp2 = FragmentUtils.GetFragmentBaseID(ExtraData);
                WeaponData weaponDataTemp;
                weaponDataTemp = DataManager.Weapons.GetObject(baseIDTemp2);
                GameObject weaponPrefab = UnityEngine.Object.Instantiate(weaponDataTemp.IconPrefab) as GameObject;
                root.FindChild("Root").AttachChild(weaponPrefab.transform);
                foreach (UI2DSprite sprite in weaponPrefab.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth = sprite.depth + 4;
                }
                Transform whichObj = root.FindChild("Which");
                whichObj.SetChildActive(FragmentUtils.GetWhichFragment(ExtraData).ToString());
                label.text = weaponDataTemp.Name;
                root.FindChild("Text").GetComponent<UILabel>().text = GlobalText.WeaponFragmentName + FragmentUtils.GetWhichFragment(ExtraData);
                break;
            case Item_Type.Character:
                HeroData herdDatatemp;
                herdDatatemp = DataManager.Heroes.GetObject(ExtraData);
                GameObject rolePrefab2 = UnityEngine.Object.Instantiate(herdDatatemp.HeadPrefab) as GameObject;
                root.FindChild("Root").AttachChild(rolePrefab2.transform);
                rolePrefab2.transform.localScale = Vector3.one;
                foreach (UI2DSprite sprite in rolePrefab2.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth = sprite.depth + 4;
                }
                // Whole heroes and weapons show only the name; the amount written earlier is
                // overwritten.
                label.text = herdDatatemp.Name;
                break;
            case Item_Type.Weapon:
                WeaponData weaponDataTemp2 = DataManager.Weapons.GetObject(ExtraData);
                GameObject weaponPrefab2 = UnityEngine.Object.Instantiate(weaponDataTemp2.IconPrefab) as GameObject;
                root.FindChild("Root").AttachChild(weaponPrefab2.transform);
                foreach (UI2DSprite sprite in weaponPrefab2.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth = sprite.depth + 4;
                }

                label.text = weaponDataTemp2.Name;
                break;
        }
    }


}
