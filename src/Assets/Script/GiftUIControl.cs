/*
 * Drives a single gift-pack popup. Show wakes the panel, pauses time in the Battle scene, restarts
 * its tween and returns the content child that OtherTransform.SetChildActive yields for a gift
 * name; each ShowX method then loads one GiftData, fills that child's labels by child name and
 * rewires its Ok button. A click with enough gems goes straight to OnCanBuyGift or
 * OnCanBuyHuangJinGift, which close the panel, deduct gems and grant items. Otherwise the grant is
 * parked in buyCallback and an in-app purchase starts; its success callback credits the bought
 * gems and then runs the parked grant. OnCloseClick undoes the pause, parks the panel off screen
 * and fires a one-shot closeCallback. The fields buyCallback, closeCallback, flag and beforeTime
 * persist between shows until a later call overwrites or clears them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Relies on a TweenScale, also read through its UITweener base, on the same GameObject, and on
/// UILabel and UIButton components on the named children of each content panel.
/// </summary>
public class GiftUIControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until the first Awake runs and afterwards points at whichever
    /// instance woke last; Instance hands it out without any check.
    /// </summary>
    private static GiftUIControl m_pIns;
    /// <summary>
    /// Shared message label of the popup. Every Show call recolours it with GlobalText.TipColor,
    /// and most ShowX methods then set its text to empty or to a not-enough-gems message.
    /// </summary>
    public UILabel Tip;
    /// <summary>
    /// Parent of the per-gift content panels; Show passes the gift name, such as "FUBEN" or "WUQI",
    /// to SetChildActive on it.
    /// </summary>
    public Transform OtherTransform;
    /// <summary>
    /// Hidden by Show only for "XINREN"; because its state is set on every Show, it reappears for
    /// every other gift.
    /// </summary>
    public GameObject CloseButton;

    /// <summary>
    /// buyCallback holds the grant to run after an in-app purchase succeeds and is cleared once it
    /// has run; closeCallback is run at most once by OnCloseClick. Only one of each can be pending,
    /// so a later click, ShowFUHUO or ShowWUQI call replaces the earlier value.
    /// </summary>
    System.Action buyCallback, closeCallback;
    /// <summary>
    /// Set only by ShowWUQI. A value of 0 shows Text3 and makes a bought WUQI gift take the
    /// resurrection branch in OnCanBuyGift; any other value blanks Text3 and closes normally. It
    /// keeps its value until the next ShowWUQI.
    /// </summary>
    int flag;
    /// <summary>
    /// Time.timeScale as it was before Show paused a battle; OnCloseClick writes it back, again
    /// only when the loaded scene is Battle.
    /// </summary>
    float beforeTime;

    public static GiftUIControl Instance
    {
        get { return m_pIns; }
    }

    /// <summary>
    /// Records the authored scale as the tween's end value before the panel is hidden, so each Show
    /// scales up to that size; deactivating here keeps the popup hidden until the first Show.
    /// </summary>
    void Awake()
    {
        m_pIns = this;
        GetComponent<TweenScale>().to = transform.localScale;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the content transform for the gift name. Every ShowX method calls this, except for
    /// the embedded forms of ShowDAOJV, ShowCHAOZHI and ShowHUANGJIN that fill a caller-given
    /// transform.
    /// </summary>
    public Transform Show(string other)
    {
        // Pausing depends on the scene name "Battle"; in other scenes time keeps running and
        // beforeTime is left untouched.
        if (Application.loadedLevelName.Equals("Battle"))
        {
            beforeTime = Time.timeScale;
            Time.timeScale = 0;
        }
        gameObject.SetActive(true);
        // OnCloseClick hides the panel by moving it to x = 100000 instead of deactivating it, so
        // the position has to be reset here.
        transform.localPosition = Vector3.zero;
        // Rewinding before enabling replays the opening tween from its start on every Show.
        GetComponent<UITweener>().ResetToBeginning();
        GetComponent<UITweener>().enabled = true;
        CloseButton.SetActive(!other.Equals("XINREN"));
        Tip.color = GlobalText.TipColor;
        return OtherTransform.SetChildActive(other);
    }

    /// <summary>
    /// Also called from the purchase paths before they grant items. The panel stays active and is
    /// only moved off screen, so its children keep their state until the next Show refills them.
    /// </summary>
    public void OnCloseClick()
    {
        if (Application.loadedLevelName.Equals("Battle"))
        {
            // Writes back the scale saved by Show; outside the Battle scene the time scale is not
            // touched here.
            Time.timeScale = beforeTime;
        }
        transform.localPosition = new Vector3(100000, 0, 0);
        
        if (closeCallback != null)
        {
            // The callback is taken and cleared before it runs, so it fires at most once, and a
            // new closeCallback set by the action itself (for example by opening another gift)
            // survives.
            System.Action action = closeCallback;
            closeCallback = null;
            action();
        }

        // When the main menu has an exit pending, closing the popup lets that exit go ahead.
        if (MainmenuUIControler.m_pIns != null && MainmenuUIControler.m_pIns.ExitFlag)
        {
            MainmenuUIControler.m_pIns.Invoke_Exit();
        }
    }

    /// <summary>
    /// Fills the FUBEN panel from gift record 5; the Grenade and TJL labels get Gift2Text and
    /// Gift1Text respectively.
    /// </summary>
    public Transform ShowFUB()
    {
        GiftData _fubenData = DataManager.GiftDatas.GetObject(5);

        Transform go = Show("FUBEN");

        for (int i = 0; i < go.childCount; i++)
        {
            GameObject o = go.GetChild(i).gameObject;

            if (o.name.Equals("Grenade"))
            {
                o.GetComponent<UILabel>().text = _fubenData.Gift2Text;
            }
            else if (o.name.Equals("TJL"))
            {
                o.GetComponent<UILabel>().text = _fubenData.Gift1Text;
            }
            else if (o.name.Equals("Price"))
            {
                o.GetComponent<UILabel>().text = _fubenData.PriceGem.ToString();
                // Example: PriceGem 60 with GemSize 45 takes the else branch, so Tip shows
                // GlobalText.Not_Enough_Gems filled with the Price and Gem of the BuyData that
                // Util.GetBuyDataByGoldOrGem picks for 60 gems.
                if (GameRunningData.Instance.GemSize >= _fubenData.PriceGem)
                {
                    Tip.text = string.Empty;
                }
                else
                {
                    BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _fubenData.PriceGem);
                    Tip.text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                }
            }
            else if (o.name.Equals("Ok"))
            {
                // The caption reflects the balance at show time; the click handler below tests the
                // balance again when pressed.
                if (o.GetComponentInChildren<UILabel>() != null)
                {
                    if (GameRunningData.Instance.GemSize >= _fubenData.PriceGem)
                    {
                        o.GetComponentInChildren<UILabel>().text = GlobalText.LijiLingqu;
                    }
                    else
                    {
                        o.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouMai;
                    }
                }

                List<EventDelegate> callbacks = o.GetComponent<UIButton>().onClick;
                // Clearing first drops handlers added by earlier shows of the same button, so one
                // click runs only this gift's handler.
                callbacks.Clear();
                EventDelegate.Add(callbacks, () =>
                {
                    // Every click is reported to CollectInfoManager, whether or not it ends in a
                    // grant.
                    CollectInfoManager.Click_GiftIAP(_fubenData.TalkingDataID);
                    // Tested again at click time because the balance can change while the panel is
                    // open.
                    if (GameRunningData.Instance.GemSize >= _fubenData.PriceGem)
                    {
                        OnCanBuyGift(_fubenData);
                    }
                    else
                    {
                        // CallbackBuyGiftSuccess first credits the purchased pack and then runs
                        // this; OnCanBuyGift tests the balance once more, so the grant happens
                        // only if the purchase lifted GemSize to at least PriceGem.
                        buyCallback = () =>
                        {
                            OnCanBuyGift(_fubenData);
                        };

                        BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _fubenData.PriceGem);
                        // buyData.Id picks the store item; both outcomes come back through
                        // CallbackBuyGiftSuccess or CallbackBuyGiftFailed.
                        PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id, CallbackBuyGiftSuccess, CallbackBuyGiftFailed);
                    }
                });
            }
            else if (o.name.Equals("Text1"))
            {
                o.GetComponent<UILabel>().text = _fubenData.Text1.ToString();
            }
            else if (o.name.Equals("Text2"))
            {
                o.GetComponent<UILabel>().text = _fubenData.Text2.ToString();
            }
            else if (o.name.Equals("Text3"))
            {
                o.GetComponent<UILabel>().text = _fubenData.Text3.ToString();
            }
            else if (o.name.Equals("Text4"))
            {
                o.GetComponent<UILabel>().text = _fubenData.Text4.ToString();
            }
        }

        return go;
    }

    /// <summary>
    /// Uses gift record 3. With no argument it opens the popup on the DAOJV panel and sets showAll;
    /// with a transform it only fills that transform in place, so there is no pause, tween or
    /// close-button change, and shorter button captions are used.
    /// </summary>
    public Transform ShowDAOJV(Transform DAOJV = null)
    {
        GiftData _daojvData = DataManager.GiftDatas.GetObject(3);

        bool showAll = false;
        if (DAOJV == null)
        {
            DAOJV = Show("DAOJV");
            showAll = true;
        }

        for (int i = 0; i < DAOJV.childCount; i++)
        {
            GameObject o = DAOJV.GetChild(i).gameObject;

            if (o.name.Equals("Grenade"))
            {
                o.GetComponent<UILabel>().text = _daojvData.Gift2Text;
            }
            else if (o.name.Equals("MedKit"))
            {
                o.GetComponent<UILabel>().text = _daojvData.Gift1Text;
            }
            else if (o.name.Equals("Price"))
            {
                o.GetComponent<UILabel>().text = _daojvData.PriceGem.ToString();
            }
            else if (o.name.Equals("Ok"))
            {
                if (o.GetComponentInChildren<UILabel>() != null)
                {
                    if (GameRunningData.Instance.GemSize >= _daojvData.PriceGem)
                    {
                        // showAll selects the LijiLingqu/LijiGouMai captions for the popup; the
                        // embedded form gets Lingqu/GouMai.
                        o.GetComponentInChildren<UILabel>().text = showAll ? GlobalText.LijiLingqu : GlobalText.Lingqu;
                    }
                    else
                    {
                        o.GetComponentInChildren<UILabel>().text = showAll ? GlobalText.LijiGouMai : GlobalText.GouMai;
                    }
                }

                List<EventDelegate> callbacks = o.GetComponent<UIButton>().onClick;
                callbacks.Clear();
                EventDelegate.Add(callbacks, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_daojvData.TalkingDataID);
                    if (GameRunningData.Instance.GemSize >= _daojvData.PriceGem)
                    {
                        OnCanBuyGift(_daojvData);
                    }
                    else
                    {
                        buyCallback = () =>
                        {
                            OnCanBuyGift(_daojvData);
                        };

                        BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _daojvData.PriceGem);
                        PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id, CallbackBuyGiftSuccess, CallbackBuyGiftFailed);
                    }
                });
            }
            else if (o.name.Equals("Text1"))
            {
                o.GetComponent<UILabel>().text = _daojvData.Text1.ToString();
            }
            else if (o.name.Equals("Text2"))
            {
                o.GetComponent<UILabel>().text = _daojvData.Text2.ToString();
            }
            else if (o.name.Equals("Text3"))
            {
                o.GetComponent<UILabel>().text = _daojvData.Text3.ToString();
            }
            else if (o.name.Equals("Text4"))
            {
                o.GetComponent<UILabel>().text = _daojvData.Text4.ToString();
            }
            else if (o.name.Equals("Tips"))
            {
                // The Tips child carries its own copy of the not-enough-gems message and is
                // recoloured with TipColor, besides the popup's Tip set after the loop.
                if (GameRunningData.Instance.GemSize >= _daojvData.PriceGem)
                {
                    o.GetComponent<UILabel>().text = string.Empty;
                }
                else
                {
                    BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _daojvData.PriceGem);
                    o.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                    o.GetComponent<UILabel>().color = GlobalText.TipColor;
                }
            }
        }

        // Runs for the embedded form as well, so filling a transform elsewhere still rewrites the
        // popup's Tip.
        if (GameRunningData.Instance.GemSize >= _daojvData.PriceGem)
        {
            Tip.text = string.Empty;
        }
        else
        {
            BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _daojvData.PriceGem);
            Tip.text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
        }
        return DAOJV;
    }

    /// <summary>
    /// Uses gift record 1, but its prices come from BuyData 9 instead of PriceGem.
    /// </summary>
    public Transform ShowXINSHOU()
    {
        GiftData _xinshouData = DataManager.GiftDatas.GetObject(1);
        BuyData _markedPrice = DataManager.GetBuyDataByID(9);

        Transform go = Show("XINSHOU");

        for (int i = 0; i < go.childCount; i++)
        {
            GameObject o = go.GetChild(i).gameObject;

            if (o.name.Equals("Grenade"))
            {
                o.GetComponent<UILabel>().text = _xinshouData.Gift2Text;
            }
            else if (o.name.Equals("MedKit"))
            {
                o.GetComponent<UILabel>().text = _xinshouData.Gift1Text;
            }
            else if (o.name.Equals("Price"))
            {
                // The Price child must hold Original_Price and Present_Price children; both are
                // formatted through GlobalText.BuyPrice, one with Original_Price and one with
                // Price.
                o.transform.FindChild("Original_Price").GetComponent<UILabel>().text = string.Format(GlobalText.BuyPrice, _markedPrice.Original_Price.ToString());
                o.transform.FindChild("Present_Price").GetComponent<UILabel>().text = string.Format(GlobalText.BuyPrice, _markedPrice.Price.ToString());
                // Cleared here, but overwritten after the loop by GlobalText.XinshouText, so the
                // final Tip carries the present price.
                Tip.text = string.Empty;
            }
            else if (o.name.Equals("Ok"))
            {
                if (o.GetComponentInChildren<UILabel>() != null)
                {
                    o.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouMai;
                }

                List<EventDelegate> callbacks = o.GetComponent<UIButton>().onClick;
                callbacks.Clear();
                // No gem test: the click starts the purchase of store item 9, the same id the
                // prices came from, and success lands in CallbackBuyXinShouGiftSuccess instead of
                // the buyCallback route.
                EventDelegate.Add(callbacks, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_xinshouData.TalkingDataID);
                    PGIAPManager.sharedInstance.BuyItemTrigger(9, CallbackBuyXinShouGiftSuccess, CallbackBuyGiftFailed);
                });
            }
            else if (o.name.Equals("Text1"))
            {
                o.GetComponent<UILabel>().text = _xinshouData.Text1.ToString();
            }
            else if (o.name.Equals("Text2"))
            {
                o.GetComponent<UILabel>().text = _xinshouData.Text2.ToString();
            }
            else if (o.name.Equals("Text3"))
            {
                o.GetComponent<UILabel>().text = _xinshouData.Text3.ToString();
            }
            else if (o.name.Equals("Text4"))
            {
                o.GetComponent<UILabel>().text = _xinshouData.Text4.ToString();
            }
        }
        Tip.text = string.Format(GlobalText.XinshouText, _markedPrice.Price.ToString());
        return go;
    }

    public Transform ShowXINREN()
    {
        // Uses gift record 8. Show hides the close button for this name. The Ok click goes
        // straight to OnCanBuyGift with no click report and no purchase fallback, and OnCanBuyGift
        // still grants and closes only when GemSize covers PriceGem.
        GiftData _xinrenData = DataManager.GiftDatas.GetObject(8);

        Transform go = Show("XINREN");

        for (int i = 0; i < go.childCount; i++)
        {
            GameObject o = go.GetChild(i).gameObject;

            if (o.name.Equals("Grenade"))
            {
                o.GetComponent<UILabel>().text = _xinrenData.Gift2Text;
            }
            else if (o.name.Equals("MedKit"))
            {
                o.GetComponent<UILabel>().text = _xinrenData.Gift1Text;
            }
            else if (o.name.Equals("Ok"))
            {
                if (o.GetComponentInChildren<UILabel>() != null)
                {
                    o.GetComponentInChildren<UILabel>().text = GlobalText.LijiLingqu;
                }

                List<EventDelegate> callbacks = o.GetComponent<UIButton>().onClick;
                callbacks.Clear();
                EventDelegate.Add(callbacks, () =>
                {
                    OnCanBuyGift(_xinrenData);
                });
            }
            else if (o.name.Equals("Text1"))
            {
                o.GetComponent<UILabel>().text = _xinrenData.Text1.ToString();
            }
            else if (o.name.Equals("Text2"))
            {
                o.GetComponent<UILabel>().text = _xinrenData.Text2.ToString();
            }
            else if (o.name.Equals("Text3"))
            {
                o.GetComponent<UILabel>().text = _xinrenData.Text3.ToString();
            }
            else if (o.name.Equals("Text4"))
            {
                o.GetComponent<UILabel>().text = _xinrenData.Text4.ToString();
            }
        }
        // No price message is shown for this gift, so Tip is simply cleared.
        Tip.text = string.Empty;
        return go;
    }

    /// <summary>
    /// Uses gift record 7 and stores the caller's closeCallback. Buying takes the Id 7 branch of
    /// OnCanBuyGift, which drops the callback before closing and calls BattleScene's resurrection
    /// success, so the callback runs only when the panel is closed without that branch.
    /// </summary>
    public Transform ShowFUHUO(System.Action _closeCallback)
    {
        closeCallback = _closeCallback;

        GiftData _fuhuoData = DataManager.GiftDatas.GetObject(7);

        Transform go = Show("FUHUO");

        for (int i = 0; i < go.childCount; i++)
        {
            GameObject o = go.GetChild(i).gameObject;

            if (o.name.Equals("Grenade"))
            {
                o.GetComponent<UILabel>().text = _fuhuoData.Gift2Text;
            }
            else if (o.name.Equals("MedKit"))
            {
                o.GetComponent<UILabel>().text = _fuhuoData.Gift1Text;
            }
            else if (o.name.Equals("Price"))
            {
                o.GetComponent<UILabel>().text = _fuhuoData.PriceGem.ToString();
                if (GameRunningData.Instance.GemSize >= _fuhuoData.PriceGem)
                {
                    Tip.text = string.Empty;
                }
                else
                {
                    BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _fuhuoData.PriceGem);
                    Tip.text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                }
            }
            else if (o.name.Equals("Ok"))
            {
                if (o.GetComponentInChildren<UILabel>() != null)
                {
                    if (GameRunningData.Instance.GemSize >= _fuhuoData.PriceGem)
                    {
                        o.GetComponentInChildren<UILabel>().text = GlobalText.LijiLingqu;
                    }
                    else
                    {
                        o.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouMai;
                    }
                }

                List<EventDelegate> callbacks = o.GetComponent<UIButton>().onClick;
                callbacks.Clear();
                EventDelegate.Add(callbacks, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_fuhuoData.TalkingDataID);
                    if (GameRunningData.Instance.GemSize >= _fuhuoData.PriceGem)
                    {
                        OnCanBuyGift(_fuhuoData);
                    }
                    else
                    {
                        buyCallback = () =>
                        {
                            OnCanBuyGift(_fuhuoData);
                        };

                        BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _fuhuoData.PriceGem);
                        PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id, CallbackBuyGiftSuccess, CallbackBuyGiftFailed);
                    }
                });
            }
            else if (o.name.Equals("Text1"))
            {
                o.GetComponent<UILabel>().text = _fuhuoData.Text1.ToString();
            }
            else if (o.name.Equals("Text2"))
            {
                o.GetComponent<UILabel>().text = _fuhuoData.Text2.ToString();
            }
            else if (o.name.Equals("Text3"))
            {
                o.GetComponent<UILabel>().text = _fuhuoData.Text3.ToString();
            }
            else if (o.name.Equals("Text4"))
            {
                o.GetComponent<UILabel>().text = _fuhuoData.Text4.ToString();
            }
        }
        return go;
    }

    /// <summary>
    /// The caller supplies the gift record; flag and closeCallback are stored for OnCanBuyGift to
    /// read when the gift is bought.
    /// </summary>
    public Transform ShowWUQI(GiftData _wuqiData, int _flag, System.Action _closeCallback = null)
    {
        closeCallback = _closeCallback;
        flag = _flag;

        // Gift1ExtraData is used as a weapon id, and that weapon's name is written into the passed
        // GiftData's Gift1Text, so the caller's object is changed.
        WeaponData _weaponData = DataManager.Weapons.GetObject(_wuqiData.Gift1ExtraData);
        _wuqiData.Gift1Text = _weaponData.Name;

        Transform go = Show("WUQI");

        for (int i = 0; i < go.childCount; i++)
        {
            GameObject o = go.GetChild(i).gameObject;

            if (o.name.Equals("Gold"))
            {
                o.GetComponent<UILabel>().text = _wuqiData.Gift2Text;
            }
            else if (o.name.Equals("Weapon"))
            {
                o.GetComponent<UILabel>().text = _wuqiData.Gift1Text;
                // Root is emptied before a fresh icon is instantiated, so repeated shows do not
                // stack icons.
                Transform fx = o.transform.FindChild("Root");
                fx.DestroyAllChild();
                Transform fxGo = ((GameObject)GameObject.Instantiate(_weaponData.IconPrefab)).transform;
                fx.AttachChild(fxGo);
                foreach (UI2DSprite tempSprite in fxGo.GetComponentsInChildren<UI2DSprite>())
                {
                    // Each sprite of the icon gets its depth raised by 2 over the prefab's value;
                    // every icon built in this class gets the same +2.
                    tempSprite.depth = tempSprite.depth + 2;
                }
            }
            else if (o.name.Equals("Price"))
            {
                o.GetComponent<UILabel>().text = _wuqiData.PriceGem.ToString();
                if (GameRunningData.Instance.GemSize >= _wuqiData.PriceGem)
                {
                    Tip.text = string.Empty;
                }
                else
                {
                    BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _wuqiData.PriceGem);
                    Tip.text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                }
            }
            else if (o.name.Equals("Ok"))
            {
                if (o.GetComponentInChildren<UILabel>() != null)
                {
                    if (GameRunningData.Instance.GemSize >= _wuqiData.PriceGem)
                    {
                        o.GetComponentInChildren<UILabel>().text = GlobalText.LijiLingqu;
                    }
                    else
                    {
                        o.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouMai;
                    }
                }

                List<EventDelegate> callbacks = o.GetComponent<UIButton>().onClick;
                callbacks.Clear();
                EventDelegate.Add(callbacks, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_wuqiData.TalkingDataID);
                    if (GameRunningData.Instance.GemSize >= _wuqiData.PriceGem)
                    {
                        OnCanBuyGift(_wuqiData);
                    }
                    else
                    {
                        buyCallback = () =>
                        {
                            OnCanBuyGift(_wuqiData);
                        };

                        BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _wuqiData.PriceGem);
                        PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id, CallbackBuyGiftSuccess, CallbackBuyGiftFailed);
                    }
                });
            }
            else if (o.name.Equals("Text1"))
            {
                o.GetComponent<UILabel>().text = _wuqiData.Text1.ToString();
            }
            else if (o.name.Equals("Text2"))
            {
                o.GetComponent<UILabel>().text = _wuqiData.Text2.ToString();
            }
            else if (o.name.Equals("Text3"))
            {
                // Example: ShowWUQI(data, 0) shows Text3, while ShowWUQI(data, 1) leaves it empty.
                if (flag == 0)
                {
                    o.GetComponent<UILabel>().text = _wuqiData.Text3.ToString();
                }
                else
                {
                    o.GetComponent<UILabel>().text = string.Empty;
                }
            }
            else if (o.name.Equals("Text4"))
            {
                o.GetComponent<UILabel>().text = _wuqiData.Text4.ToString();
            }
        }

        return go;
    }

    /// <summary>
    /// Gift1ExtraData is a weapon id and Gift2ExtraData a hero id; their names overwrite Gift1Text
    /// and Gift2Text on the passed GiftData. With no transform it opens the popup and builds the
    /// full hero; with one it fills that transform in place and uses the hero's head icon.
    /// </summary>
    public Transform ShowCHAOZHI(GiftData giftData, Transform CHAOZHI = null)
    {
        bool showAll = false;
        WeaponData _chaozhi_weaponData = DataManager.Weapons.GetObject(giftData.Gift1ExtraData);
        HeroData _chaozhi_heroData = DataManager.Heroes.GetObject(giftData.Gift2ExtraData);

        giftData.Gift1Text = _chaozhi_weaponData.Name;
        giftData.Gift2Text = _chaozhi_heroData.Name;

        if (CHAOZHI == null)
        {
            CHAOZHI = Show("CHAOZHI");
            showAll = true;
        }
        for (int i = 0; i < CHAOZHI.childCount; i++)
        {
            GameObject o = CHAOZHI.GetChild(i).gameObject;

            if (o.name.Equals("Weapon"))
            {
                o.GetComponent<UILabel>().text = giftData.Gift1Text;
                Transform weapon = o.transform.FindChild("Root");
                weapon.DestroyAllChild();
                Transform weaponGo = ((GameObject)GameObject.Instantiate(_chaozhi_weaponData.IconPrefab)).transform;
                weapon.AttachChild(weaponGo);
                foreach (UI2DSprite tempSprite in weaponGo.GetComponentsInChildren<UI2DSprite>())
                {
                    tempSprite.depth = tempSprite.depth + 2;
                }
            }
            else if (o.name.Equals("Hero"))
            {
                o.GetComponent<UILabel>().text = giftData.Gift2Text;
                Transform hero = o.transform.FindChild("Root");
                hero.DestroyAllChild();
                if (showAll)
                {
                    // The full Hero prefab gets ignoreUpdate set to true and the weapon named by
                    // FavoriteWeaponID attached, with 0 as the second argument.
                    Transform heroGo = ((GameObject)GameObject.Instantiate(_chaozhi_heroData.Prefab)).transform;
                    hero.AttachChild(heroGo);
                    Hero h = heroGo.GetComponent<Hero>();
                    h.ignoreUpdate = true;
                    h.AttachWeapon(_chaozhi_heroData.FavoriteWeaponID, 0);

                    foreach (SpriteRenderer tempSprite in heroGo.GetComponentsInChildren<SpriteRenderer>())
                    {
						// Every SpriteRenderer moves to the DialogUI sorting layer at order 3 and
						// is tinted opaque black, so the hero renders as a dark shape.
						tempSprite.sortingLayerName = "DialogUI";
						tempSprite.sortingOrder = 3;
                        tempSprite.color = new Color(0, 0, 0, 1);
                    }

                    Animator anim = heroGo.GetComponentInChildren<Animator>();
                    anim.speed = 1;
                    // weaponType comes from the AnimType of the same favourite weapon that was
                    // attached above.
                    anim.SetInteger("weaponType", DataManager.Weapons.GetObject(_chaozhi_heroData.FavoriteWeaponID).AnimType);

                    // Disabled only if the prefab has a BoxCollider2D on its root.
                    BoxCollider2D box = heroGo.GetComponent<BoxCollider2D>();
                    if (box != null)
                    {
                        box.enabled = false;
                    }
                }
                else
                {
                    Transform heroGo = ((GameObject)GameObject.Instantiate(_chaozhi_heroData.HeadPrefab)).transform;
                    hero.AttachChild(heroGo);
                    foreach (UI2DSprite tempSprite in heroGo.GetComponentsInChildren<UI2DSprite>())
                    {
                        tempSprite.depth = tempSprite.depth + 2;
                    }
                }
            }
            else if (o.name.Equals("Price"))
            {
                o.GetComponent<UILabel>().text = giftData.PriceGem.ToString();
            }
            else if (o.name.Equals("Ok"))
            {
                if (o.GetComponentInChildren<UILabel>() != null)
                {
                    if (GameRunningData.Instance.GemSize >= giftData.PriceGem)
                    {
                        o.GetComponentInChildren<UILabel>().text = showAll ? GlobalText.LijiLingqu : GlobalText.Lingqu;
                    }
                    else
                    {
                        o.GetComponentInChildren<UILabel>().text = showAll ? GlobalText.LijiGouMai : GlobalText.GouMai;
                    }
                }

                List<EventDelegate> callbacks = o.GetComponent<UIButton>().onClick;
                callbacks.Clear();
                EventDelegate.Add(callbacks, () =>
                {
                    CollectInfoManager.Click_GiftIAP(giftData.TalkingDataID);
                    if (GameRunningData.Instance.GemSize >= giftData.PriceGem)
                    {
                        OnCanBuyGift(giftData);
                    }
                    else
                    {
                        buyCallback = () =>
                        {
                            OnCanBuyGift(giftData);
                        };

                        BuyData buyData = Util.GetBuyDataByGoldOrGem(0, giftData.PriceGem);
                        PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id, CallbackBuyGiftSuccess, CallbackBuyGiftFailed);
                    }
                });
            }
            else if (o.name.Equals("Text1"))
            {
                o.GetComponent<UILabel>().text = giftData.Text1.ToString();
            }
            else if (o.name.Equals("Text2"))
            {
                // Text2 and Text3 show the DisplayOverall of the weapon and the hero instead of
                // the record's text fields.
                o.GetComponent<UILabel>().text = _chaozhi_weaponData.DisplayOverall.ToString();
            }
            else if (o.name.Equals("Text3"))
            {
                o.GetComponent<UILabel>().text = _chaozhi_heroData.DisplayOverall.ToString();
            }
            else if (o.name.Equals("Text4"))
            {
                o.GetComponent<UILabel>().text = giftData.Text4.ToString();
            }
            else if (o.name.Equals("Tips"))
            {
                if (GameRunningData.Instance.GemSize >= giftData.PriceGem)
                {
                    o.GetComponent<UILabel>().text = string.Empty;
                }
                else
                {
                    BuyData buyData = Util.GetBuyDataByGoldOrGem(0, giftData.PriceGem);
                    o.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                    o.GetComponent<UILabel>().color = GlobalText.TipColor;
                }
            }
        }

        if (GameRunningData.Instance.GemSize >= giftData.PriceGem)
        {
            Tip.text = string.Empty;
        }
        else
        {
            BuyData buyData = Util.GetBuyDataByGoldOrGem(0, giftData.PriceGem);
            Tip.text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
        }

        return CHAOZHI;
    }

    /// <summary>
    /// Uses gift record 6: two weapons from Gift1Type and Gift1ExtraData and two heroes from
    /// Gift2Type and Gift2ExtraData, so here the Type fields serve as ids.
    /// </summary>
    public Transform ShowHUANGJIN(Transform HUANGJIN = null)
    {
        GiftData _huangjinData = DataManager.GiftDatas.GetObject(6);
        WeaponData _weapon1Data = DataManager.Weapons.GetObject(_huangjinData.Gift1Type);
        WeaponData _weapon2Data = DataManager.Weapons.GetObject(_huangjinData.Gift1ExtraData);
        HeroData _hero1Data = DataManager.Heroes.GetObject(_huangjinData.Gift2Type);
        HeroData _hero2Data = DataManager.Heroes.GetObject(_huangjinData.Gift2ExtraData);

        // original sums fixed values for each item the player does not yet own: 200 and 490 for
        // the weapons, 380 and 550 for the heroes, with ownership tested on Util.GetOriginalID of
        // each id.
        int original = 0;
        if (!GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(_huangjinData.Gift1Type)))
        {
            original += 200;
        }
        if (!GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(_huangjinData.Gift1ExtraData)))
        {
            original += 490;
        }
        if (!GameRunningData.Instance.CharactersBuyFlag.Contains(Util.GetOriginalID(_huangjinData.Gift2Type)))
        {
            original += 380;
        }
        if (!GameRunningData.Instance.CharactersBuyFlag.Contains(Util.GetOriginalID(_huangjinData.Gift2ExtraData)))
        {
            original += 550;
        }
        // Price is original × 0.8 × 0.6, truncated and clamped to 0..580. Nothing owned gives
        // 1620, then 777.6, then 777, clamped to 580; only the two weapons missing gives 690, then
        // 331.2, then 331; everything owned gives 0. The result is stored in the record's
        // PriceGem.
        _huangjinData.PriceGem = Mathf.Clamp((int)(original * 0.8f * 0.6f), 0, 580);

        bool showAll = false;
        if (HUANGJIN == null)
        {
            // When everything is owned, the popup form returns null without showing anything; the
            // embedded form still fills its transform.
            if (original <= 0)
            {
                return null;
            }

            HUANGJIN = Show("HUANGJIN");
            showAll = true;
        }

        for (int i = 0; i < HUANGJIN.childCount; i++)
        {
            GameObject o = HUANGJIN.GetChild(i).gameObject;

            if (o.name.Equals("Weapon1"))
            {
                o.GetComponent<UILabel>().text = _weapon1Data.Name;
                // The Own badge shows for items already owned, using the same test that left their
                // value out of the price.
                o.transform.FindChild("Own").gameObject.SetActive(GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(_weapon1Data.Id)));
                Transform weapon = o.transform.FindChild("Root");
                weapon.DestroyAllChild();
                Transform weaponGo = ((GameObject)GameObject.Instantiate(_weapon1Data.IconPrefab)).transform;
                weapon.AttachChild(weaponGo);
                foreach (UI2DSprite tempSprite in weaponGo.GetComponentsInChildren<UI2DSprite>())
                {
                    tempSprite.depth = tempSprite.depth + 2;
                }
            }
            if (o.name.Equals("Weapon2"))
            {
                o.GetComponent<UILabel>().text = _weapon2Data.Name;
                o.transform.FindChild("Own").gameObject.SetActive(GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(_weapon2Data.Id)));
                Transform weapon = o.transform.FindChild("Root");
                weapon.DestroyAllChild();
                Transform weaponGo = ((GameObject)GameObject.Instantiate(_weapon2Data.IconPrefab)).transform;
                weapon.AttachChild(weaponGo);
                foreach (UI2DSprite tempSprite in weaponGo.GetComponentsInChildren<UI2DSprite>())
                {
                    tempSprite.depth = tempSprite.depth + 2;
                }
            }
            else if (o.name.Equals("Hero1"))
            {
                o.GetComponent<UILabel>().text = _hero1Data.Name;
                o.transform.FindChild("Own").gameObject.SetActive(GameRunningData.Instance.CharactersBuyFlag.Contains(Util.GetOriginalID(_hero1Data.Id)));
                Transform hero = o.transform.FindChild("Root");
                hero.DestroyAllChild();
                Transform heroGo = ((GameObject)GameObject.Instantiate(_hero1Data.HeadPrefab)).transform;
                hero.AttachChild(heroGo);
                foreach (UI2DSprite tempSprite in heroGo.GetComponentsInChildren<UI2DSprite>())
                {
                    tempSprite.depth = tempSprite.depth + 2;
                }
            }
            else if (o.name.Equals("Hero2"))
            {
                o.GetComponent<UILabel>().text = _hero2Data.Name;
                o.transform.FindChild("Own").gameObject.SetActive(GameRunningData.Instance.CharactersBuyFlag.Contains(Util.GetOriginalID(_hero2Data.Id)));
                Transform hero = o.transform.FindChild("Root");
                hero.DestroyAllChild();
                Transform heroGo = ((GameObject)GameObject.Instantiate(_hero2Data.HeadPrefab)).transform;
                hero.AttachChild(heroGo);
                foreach (UI2DSprite tempSprite in heroGo.GetComponentsInChildren<UI2DSprite>())
                {
                    tempSprite.depth = tempSprite.depth + 2;
                }
            }
            else if (o.name.Equals("Price"))
            {
                // The price label is hidden when the bundle costs nothing.
                o.SetActive(_huangjinData.PriceGem > 0);
                o.GetComponent<UILabel>().text = _huangjinData.PriceGem.ToString();
            }
            else if (o.name.Equals("Ok"))
            {
                if (o.GetComponentInChildren<UILabel>() != null)
                {
                    // PriceGem is 0 only when original is 0, and the popup form has already
                    // returned in that case, so this branch only produces the embedded form's
                    // YongYou caption.
                    if (_huangjinData.PriceGem <= 0)
                    {
                        o.GetComponentInChildren<UILabel>().text = showAll ? GlobalText.LijiLingqu : GlobalText.YongYou;
                    }
                    else
                    {
                        if (GameRunningData.Instance.GemSize >= _huangjinData.PriceGem)
                        {
                            o.GetComponentInChildren<UILabel>().text = showAll ? GlobalText.LijiLingqu : GlobalText.Lingqu;
                        }
                        else
                        {
                            o.GetComponentInChildren<UILabel>().text = showAll ? GlobalText.LijiGouMai : GlobalText.GouMai;
                        }
                    }
                }

                List<EventDelegate> callbacks = o.GetComponent<UIButton>().onClick;
                callbacks.Clear();
                EventDelegate.Add(callbacks, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_huangjinData.TalkingDataID);
                    // A zero price always passes this test, so the click goes straight to
                    // OnCanBuyHuangJinGift.
                    if (GameRunningData.Instance.GemSize >= _huangjinData.PriceGem)
                    {
                        OnCanBuyHuangJinGift(_huangjinData);
                    }
                    else
                    {
                        buyCallback = () =>
                        {
                            OnCanBuyHuangJinGift(_huangjinData);
                        };

                        BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _huangjinData.PriceGem);
                        PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id, CallbackBuyGiftSuccess, CallbackBuyGiftFailed);
                    }
                });
            }
            else if (o.name.Equals("Text1"))
            {
                // nothing
            }
            else if (o.name.Equals("Text2"))
            {
                // nothing
            }
            else if (o.name.Equals("Text3"))
            {
                // nothing
            }
            else if (o.name.Equals("Tips"))
            {
                if (GameRunningData.Instance.GemSize >= _huangjinData.PriceGem)
                {
                    o.GetComponent<UILabel>().text = string.Empty;
                }
                else
                {
                    BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _huangjinData.PriceGem);
                    o.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                    o.GetComponent<UILabel>().color = GlobalText.TipColor;
                }
            }
        }

        if (GameRunningData.Instance.GemSize >= _huangjinData.PriceGem)
        {
            Tip.text = string.Empty;
        }
        else
        {
            BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _huangjinData.PriceGem);
            Tip.text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
        }

        return HUANGJIN;
    }

    /// <summary>
    /// Pushes new totals to whichever screens currently exist, each behind its own null check, so
    /// it can run from battle and from the menus. AddGold and AddGem are called with zero amounts.
    /// </summary>
    void RefreshUI()
    {
        if (BattleScene.Instance != null)
        {
            BattleScene.Instance.AddGold(0);
            BattleScene.Instance.AddGem(0);
			BattleScene.Instance.Medical.RefreshUI();
			BattleScene.Instance.Grenades.RefreshUI();
        }
        
        if (QuestUIControler.m_pIns != null)
        {
            QuestUIControler.m_pIns.RefreshDaojv();
        }

        if (ShopUIControler.m_pIns != null)
        {
            ShopUIControler.m_pIns.RefreshGoldAndGem();
        }

        if (GameUIControler.m_pIns != null)
        {
			GameUIControler.m_pIns.RefreshGoldAndGem();
        }

        if (ShopUIControler.m_pIns != null)
        {
            // Clears the shop's weapon and character init flags; the character panel, if already
            // active, has OnEnable called directly, because Unity would only call it again when
            // the object is next enabled.
            ShopUIControler.m_pIns.m_PanelWeapon.InitWeaponFlag = false;
            ShopUIControler.m_pIns.m_PanelZhiwawa.InitCharacterFlag = false;
            if (ShopUIControler.m_pIns.m_PanelZhiwawa.gameObject.activeSelf)
            {
                ShopUIControler.m_pIns.m_PanelZhiwawa.OnEnable();
            }
        }
    }

    /// <summary>
    /// The balance is tested again here. The grants are fixed: weapons 10 and 20 and characters 6
    /// and 11, one each, regardless of the record's ids. Gems are deducted after the panel closes,
    /// and the UI refresh and exit check run whether or not anything was bought.
    /// </summary>
    void OnCanBuyHuangJinGift(GiftData _huangjinData)
    {
        Debug.Log(_huangjinData.Id + _huangjinData.Name + string.Empty);

        if (GameRunningData.Instance.GemSize >= _huangjinData.PriceGem)
        {
            OnCloseClick();
            GameRunningData.Instance.GemSize -= _huangjinData.PriceGem;
            Util.GetItem(Item_Type.Weapon, 10, 1);
            Util.GetItem(Item_Type.Weapon, 20, 1);
            Util.GetItem(Item_Type.Character, 6, 1);
            Util.GetItem(Item_Type.Character, 11, 1);
            CollectInfoManager.Finish_GiftIAP(_huangjinData.TalkingDataID);
        }
        RefreshUI();

        if (MainmenuUIControler.m_pIns != null && MainmenuUIControler.m_pIns.ExitFlag)
        {
            MainmenuUIControler.m_pIns.Invoke_Exit();
        }

        if (GiftUIControler.m_pIns != null)
        {
            // Schedules Refresh on GiftUIControler one second later through Invoke.
            GiftUIControler.m_pIns.Invoke("Refresh", 1);
        }
    }

    /// <summary>
    /// Shared grant path for every gift except XINSHOU and HUANGJIN. If GemSize is below PriceGem,
    /// nothing is deducted, granted or closed, but the refresh steps below still run.
    /// </summary>
    void OnCanBuyGift(GiftData _giftData)
    {
        Debug.Log(_giftData.Id + _giftData.Name);

        if (GameRunningData.Instance.GemSize >= _giftData.PriceGem)
        {
            // Record 7 (FUHUO), or a WUQI gift shown with flag 0, drops closeCallback so closing
            // does not run it, then calls BattleScene's resurrection success with null. Other
            // gifts close normally, which runs any stored closeCallback.
            if (_giftData.Id == 7 || (_giftData.Type == Gift_Types.WUQI && flag == 0))
            {
                closeCallback = null;
                OnCloseClick();
                BattleScene.Instance.CallbackBuyRseurrectionSuccess(null);
            }
            else
            {
                OnCloseClick();
            }

            // Deducted after closing. Gift1 and Gift2 are granted with their ExtraData, Gift3
            // always with 0, and each integer type is cast to Item_Type.
            GameRunningData.Instance.GemSize -= _giftData.PriceGem;
            Util.GetItem((Item_Type)_giftData.Gift1Type, _giftData.Gift1ExtraData, _giftData.Gift1Amount);
            Util.GetItem((Item_Type)_giftData.Gift2Type, _giftData.Gift2ExtraData, _giftData.Gift2Amount);
            Util.GetItem((Item_Type)_giftData.Gift3Type, 0, _giftData.Gift3Amount);

            // Record 8 (XINREN) is never reported as finished; every other gift bought here is.
            if (_giftData.Id != 8)
            {
                CollectInfoManager.Finish_GiftIAP(_giftData.TalkingDataID);
            }
        }

        
        // Only gift 5 refreshes the map's TJL count.
        if (_giftData.Id == 5 && MapUIControler.m_pIns != null)
        {
            MapUIControler.m_pIns.RefreshTJLSize();
        }

		RefreshUI();

        if (GiftUIControler.m_pIns != null)
        {
            // Only gift types 2 and 3 schedule Refresh on GiftUIControler, two seconds later.
            if (_giftData.Type == 2 || _giftData.Type == 3)
            {
                GiftUIControler.m_pIns.Invoke("Refresh", 2);
            }
            
        }
	}

    void CallbackBuyXinShouGiftSuccess(PayItem _item)
    {
        // Set first, so the main menu's Gift object below is hidden by the same call.
        GameRunningData.Instance.LuckyGiftIsBuy = true;

        // Record 1 is reloaded here. Gift1 is granted with its ExtraData and Gift2 and Gift3 with
        // 0; no gems are deducted on this path.
        GiftData _xinshouData = DataManager.GiftDatas.GetObject(1);
        CollectInfoManager.Finish_GiftIAP(_xinshouData.TalkingDataID);
        OnCloseClick();
        Util.GetItem((Item_Type)_xinshouData.Gift1Type, _xinshouData.Gift1ExtraData, _xinshouData.Gift1Amount);
        Util.GetItem((Item_Type)_xinshouData.Gift2Type, 0, _xinshouData.Gift2Amount);
        Util.GetItem((Item_Type)_xinshouData.Gift3Type, 0, _xinshouData.Gift3Amount);
        RefreshUI();

        if (MainmenuUIControler.m_pIns != null)
        {
            if (MainmenuUIControler.m_pIns.ExitFlag)
            {
                MainmenuUIControler.m_pIns.Invoke_Exit();
            }
            // With LuckyGiftIsBuy just set to true, this deactivates the main menu's Gift object.
            MainmenuUIControler.m_pIns.Gift.SetActive(!GameRunningData.Instance.LuckyGiftIsBuy);
        }
    }

    /// <summary>
    /// Credits the Gem and Gold of the BuyData matching _item.index, when one is found. A parked
    /// grant then runs once and is cleared; OnCanBuyGift refreshes the UI itself, so RefreshUI runs
    /// here directly only when nothing was parked.
    /// </summary>
    void CallbackBuyGiftSuccess(PayItem _item)
    {
        BuyData buyData = DataManager.GetBuyDataByID(_item.index);
        if (buyData != null)
        {
            Util.GetItem(Item_Type.Gem, 0, buyData.Gem);
            Util.GetItem(Item_Type.Gold, 0, buyData.Gold);
        }

        if (buyCallback != null)
        {
            buyCallback();
            buyCallback = null;
        }
        else
        {
            RefreshUI();
        }

        Debug.Log("CallbackBuyGiftSuccess:" + _item.Description());
    }

    /// <summary>
    /// Logs the failure and shows the retry dialog; a pending main menu exit still goes ahead.
    /// </summary>
    void CallbackBuyGiftFailed(PayItem _item)
    {
        Debug.Log("CallbackBuyFailed:" + _item.Description());
        DialogUIControl.Instance.ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);

        if (MainmenuUIControler.m_pIns != null && MainmenuUIControler.m_pIns.ExitFlag)
        {
            MainmenuUIControler.m_pIns.Invoke_Exit();
        }
    }
}
