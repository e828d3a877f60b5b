/*
 * Drives one shared modal dialog whose panels are children of OtherTransform. Show opens the
 * dialog, selects a panel by name and returns it. The Show* helpers then fill that panel's direct
 * children by GameObject name and rewire its Ok button. In the Battle scene, opening pauses the
 * game by zeroing Time.timeScale and closing restores the value kept in beforeTime, so opens and
 * closes must alternate. The purchase path keeps the chosen BuyData and an optional callback in
 * fields that the PGIAPManager success and failure callbacks read later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogUIControl : MonoBehaviour
{

	private static DialogUIControl m_pIns;

	public static DialogUIControl Instance
	{
		get { return DialogUIControl.m_pIns; }
	}

    public Transform OtherTransform;

    private EventDelegate onOkClickEventDelegate;
    private EventDelegate onCloseClickEventDelegate;

    public int LastPackGiftIndex;
    private float beforeTime;

	/// <summary>
	/// Registers the singleton and hides the dialog before anything can show it; the tween's target
	/// scale is taken from the scale set in the scene, so the open animation ends at that size.
	/// </summary>
	void Awake()
	{
		m_pIns = this;
		gameObject.SetActive(false);
        GetComponent<TweenScale>().to = transform.localScale;
	}

    /// <summary>
    /// 显示全屏对话框
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public Transform Show(string other)
    {
        // Only Battle is paused, and the previous timeScale is kept so a close can restore it.
        // Each Show in Battle therefore needs a close before the next Show; otherwise beforeTime
        // holds 0.
        if(Application.loadedLevelName.Equals("Battle"))
        {
            beforeTime = Time.timeScale;
            Time.timeScale = 0;
        }
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        // Restarts the open tween from its first frame each time the dialog is shown.
        GetComponent<UITweener>().ResetToBeginning();
        GetComponent<UITweener>().enabled = true;
        // Callers use the returned Transform as the panel and scan only its direct children.
        return OtherTransform.SetChildActive(other);
    }

    public void OnCloseClick()
    {
        if (Application.loadedLevelName.Equals("Battle"))
        {
            Time.timeScale = beforeTime;
        }
        // Parks the dialog far off-screen instead of disabling it; it stays active until Show
        // moves it back to the origin.
        transform.localPosition = new Vector3(100000, 0, 0);
    }

    public void OnOkClick()
    {
        if (Application.loadedLevelName.Equals("Battle"))
        {
            Time.timeScale = beforeTime;
        }
        transform.localPosition = new Vector3(100000, 0, 0);
    }

    /// <summary>
    /// 购买失败
    /// </summary>
    /// <param name="titleText">标题</param>
    /// <param name="Tip1">失败提示</param>
    /// <returns></returns>
    public Transform ShowBuyFail(string titleText, string Tip1)
    {
        // Only direct children named tip1 and Title are filled; other children keep their current
        // text.
        Transform t = Show("Buy_Fail");
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject go = t.GetChild(i).gameObject;
            if (go.name.Equals("tip1"))
            {
                go.GetComponent<UILabel>().text = Tip1;
            }
            else if (go.name.Equals("Title"))
            {
                go.GetComponent<UILabel>().text = titleText;
            }
        }
        return t;
    }

    /// <summary>
    /// Read when Ok is clicked, not captured, so a later buy-dialog call changes what an already
    /// wired Ok button purchases.
    /// </summary>
    private BuyData _buydata;

    /// <summary>
    /// Replaced on every buy-dialog call, including with null, and invoked after a successful
    /// purchase.
    /// </summary>
    private Action buyCallback;

    /// <summary>
    /// 获得武器对话框
    /// </summary>
    /// <returns></returns>
    public Transform ShowWeaponDialog(string titleText, string Tip1, int weaponID,EventDelegate onOkClick,EventDelegate onCloseClick,bool weaponflag)
    {
        // weaponID is an id in either the weapon table or the hero table, depending on weaponflag.
        // The lookup that is not chosen stays null, so each branch below checks weaponflag before
        // using it.
        WeaponData weapon = null;
        HeroData heroData = null;
        if (weaponflag)
        {
            weapon = DataManager.Weapons.GetObject(weaponID);
        }
        else
        {
            heroData =  DataManager.Heroes.GetObject(weaponID);
        }
        Transform t = Instance.Show("weapon");
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject go = t.GetChild(i).gameObject;
            if (go.name.Equals("Text"))
            {
                go.GetComponent<UILabel>().text = Tip1;
            }
            else if (go.name.Equals("Title"))
            {
                go.GetComponent<UILabel>().text = titleText;
            }
            else if (go.name.Equals("WeaponName"))
            {
                if (weaponflag)
                {
                    go.GetComponent<UILabel>().text = weapon.Name;
                }
                else
                {
                    go.GetComponent<UILabel>().text = heroData.Name;
                }
            }
            else if (go.name.Equals("Ok"))
            {
                // Clears earlier listeners so handlers from previous dialogs don't accumulate. The
                // optional callback is added first and OnCloseClick last, so the dialog always
                // closes after the callback runs.
                List<EventDelegate> l = go.GetComponent<UIButton>().onClick; 
                l.Clear();
                if (onOkClick != null)
                {
                    EventDelegate.Add(l, onOkClick);
                }
                EventDelegate.Add(l,new EventDelegate(Instance, "OnCloseClick")); 
            }
            else if (go.name.Equals("Root"))
            {
                // Both icon roots are emptied on every call and only the one matching weaponflag
                // is refilled, so a weapon dialog never shows a leftover hero head, and the
                // reverse.
                go.transform.DestroyAllChild();
                if (weaponflag)
                {
                    if (weapon.IconPrefab != null)
                    {
                        GameObject effect = (GameObject)Instantiate(weapon.IconPrefab);
                        go.transform.AttachChild(effect.transform, true);

                        foreach (UI2DSprite _sprite in effect.GetComponentsInChildren<UI2DSprite>())
                        {
                            // Raises every sprite of the icon by 4 depth levels; for example, a
                            // sprite at depth 3 draws at 7.
                            _sprite.depth = _sprite.depth + 4;
                        }
                    }
                }
                
            }
            else if (go.name.Equals("RootHero"))
            {
                go.transform.DestroyAllChild();
                if (!weaponflag)
                {
                    if (heroData.HeadPrefab != null)
                    {
                        GameObject effect = (GameObject)Instantiate(heroData.HeadPrefab);
                        go.transform.AttachChild(effect.transform, true);

                        foreach (UI2DSprite _sprite in effect.GetComponentsInChildren<UI2DSprite>())
                        {
                            _sprite.depth = _sprite.depth + 4;
                        }
                    }
                }
            }

        }
        return t;
    }

    /// <summary>
    /// With showDialog false, the purchase starts at once and null is returned. beforeTime is still
    /// recorded there, so the OnCloseClick issued by the purchase callbacks restores the current
    /// time scale rather than an older one.
    /// </summary>
    public Transform ShowBuyGemsDialogNoXINSHOU(bool showDialog, int gold, int gem, bool constFlag,Action _buyCallback=null)
    {
        this.buyCallback = _buyCallback;
        // Util chooses the product that covers the requested gold or gem; a product with Gold
        // above 0 selects the BuyGold panel, and anything else selects BuyGem.
        _buydata = Util.GetBuyDataByGoldOrGem(gold, gem,constFlag);
        if (showDialog)
        {
            if (_buydata.Gold > 0)
            {
                Transform t = Show("BuyGold");
                for (int i = 0; i < t.childCount; i++)
                {
                    GameObject go = t.GetChild(i).gameObject;
                    if (go.name.Equals("Label"))
                    {
                        go.GetComponent<UILabel>().color = GlobalText.TipColor;
                        go.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Golds, _buydata.Price, _buydata.Gold);
                    }
                    else if (go.name.Equals("Title"))
                    {
                        go.GetComponent<UILabel>().text = GlobalText.DialogTitleTip;
                    }
                    else if (go.name.Equals("Count"))
                    {
                        go.GetComponent<UILabel>().text = "x" + _buydata.Gold;
                    }
                    else if (go.name.Equals("Ok"))
                    {
                        go.GetComponentInChildren<UILabel>().text = GlobalText.GouMaiQueding;
                        List<EventDelegate> l= go.GetComponent<UIButton>().onClick;
                        l.Clear();
                        // On the BuyGold panel, the dialog closes as soon as the purchase is
                        // started.
                        EventDelegate.Add(l, delegate()
                        {
                            PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id, new EventResultWithPayItem(CallbackBuySuccess), new EventResultWithPayItem(CallbackBuyFailed));
                            this.OnCloseClick();
                        });
                    }
                    else if (go.name.Equals("Ammo"))
                    {
                        go.gameObject.SetActive(false);
                    }
                    else if (go.name.Equals("Ammo2"))
                    {
                        go.gameObject.SetActive(false);
                    }
                }
                return t;
            }
            else
            {
                Transform t = Show("BuyGem");
                for (int i = 0; i < t.childCount; i++)
                {
                    GameObject go = t.GetChild(i).gameObject;
                    if (go.name.Equals("Label"))
                    {
                        go.GetComponent<UILabel>().color = GlobalText.TipColor;
                        go.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Gems, _buydata.Price, _buydata.Gem);
                    }
                    else if (go.name.Equals("Title"))
                    {
                        go.GetComponent<UILabel>().text = GlobalText.DialogTitleTip;
                    }
                    else if (go.name.Equals("Count"))
                    {
                        go.GetComponent<UILabel>().text = "x" + _buydata.Gem;
                    }
                    else if (go.name.Equals("Ok"))
                    {
                        go.GetComponentInChildren<UILabel>().text = GlobalText.GouMaiQueding;
                        List<EventDelegate> l = go.GetComponent<UIButton>().onClick;
                        l.Clear();
                        // Unlike the BuyGold panel, this Ok leaves the dialog open; it closes when
                        // a purchase callback calls OnCloseClick.
                        EventDelegate.Add(l, delegate()
                        {
                            PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id, new EventResultWithPayItem(CallbackBuySuccess), new EventResultWithPayItem(CallbackBuyFailed));
                        });
                    }
                    else if (go.name.Equals("Gem"))
                    {
                        go.gameObject.SetActive(true);
                    }
                    else if (go.name.Equals("Ammo"))
                    {
                        go.gameObject.SetActive(false);
                    }
                }
                return t;
            }
        }
        else
        {
            beforeTime = Time.timeScale;
            PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id, new EventResultWithPayItem(CallbackBuySuccess), new EventResultWithPayItem(CallbackBuyFailed));
        }
        return null;
    }

    /// <summary>
    /// While the lucky gift is unbought, gold 0 with a gem need under 50 opens
    /// GiftUIControl.ShowXINSHOU and returns null. For example, gem 30 opens the gift, while gem 50
    /// or any gold goes to the regular dialog with constFlag false.
    /// </summary>
    public Transform ShowBuyGemsDialog(bool showDialog, int gold, int gem, Action _buyCallback=null)
    {
		if (gold == 0 && gem < 50 && !GameRunningData.Instance.LuckyGiftIsBuy)
        {
            GiftUIControl.Instance.ShowXINSHOU();
            return null;
        }
        return ShowBuyGemsDialogNoXINSHOU(showDialog, gold, gem, false, _buyCallback);
    }

    private void CallbackBuySuccess(PayItem _item)
    {
        // The product is looked up from the purchased item's index, not from _buydata. If none
        // matches, nothing is granted, but the dialog still closes and the callback still runs.
        BuyData data = DataManager.GetBuyDataByID(_item.index);
        if (data != null)
        {
            Util.GetItem(Item_Type.Gem, 0, data.Gem, true);
            Util.GetItem(Item_Type.Gold, 0, data.Gold, true);
        }
        Debug.Log("CallbackBuySuccess:" + _item.Description());
        OnCloseClick();
        if (buyCallback != null)
        {
            buyCallback();
        }
        if (ShopUIControler.m_pIns != null)
        {
            ShopUIControler.m_pIns.RefreshGoldAndGem();
        }
		
        // GameUIControler.RefreshGoldAndGem also saves GameRunningData, so the grant is persisted
        // whenever that controller exists.
        if (GameUIControler.m_pIns != null)
        {
            GameUIControler.m_pIns.RefreshGoldAndGem();
        }

        if (BattleScene.Instance != null)
        {
            // Zero amounts add nothing in battle; the currencies were already passed to
            // Util.GetItem above.
            BattleScene.Instance.AddGem(0);
            BattleScene.Instance.AddGold(0);
        }
    }

    private void CallbackBuyFailed(PayItem _item)
    {
        // Closing first restores the time scale; ShowBuyFail then records it again and reopens the
        // dialog.
        OnCloseClick();
        Instance.ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again); 
    }
}
