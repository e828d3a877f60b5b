/*
 * Drives the daily sign-in popup. Awake registers the static m_pIns and computes whichDay, and
 * OnEnable sets the button text and shows the close button only after the reward is received.
 * OnDailyReceiveClick grants currSlotData once, advances Last_Award_Which and hides the popup.
 */
using UnityEngine;
using System;

public class DailyAwardsUIControler : MonoBehaviour
{

    public static DailyAwardsUIControler m_pIns;
    public int whichDay;
    public Sprite currDay;
    public SlotData currSlotData;
    public UILabel ReceiveButton;
    public GameObject CloseButton;

    void Awake()
    {
        m_pIns = this;
        if (!GameRunningData.Instance.DailyAwardsHasReceived)
        {
            // Example: Last_Award_Which 3 gives day 4 before receiving and (3-1)%7+1 = 3 after
            // receiving.
            whichDay = GameRunningData.Instance.Last_Award_Which % 7 + 1;
        }
        else
        {
            whichDay = (GameRunningData.Instance.Last_Award_Which - 1) % 7 + 1;
        }
    }

    void OnEnable() 
    {
        ReceiveButton.text = GameRunningData.Instance.DailyAwardsHasReceived ? "已领取" : "签到领取";
        CloseButton.SetActive(GameRunningData.Instance.DailyAwardsHasReceived);
    }

    //领取每日签到
    public void OnDailyReceiveClick()
    {
        if (!GameRunningData.Instance.DailyAwardsHasReceived)
        {
            GameRunningData.Instance.DailyAwardsHasReceived = true;
            GameRunningData.Instance.Last_Award_Which = GameRunningData.Instance.Last_Award_Which + 1;

            // currSlotData must already be set by the matching day tile; a second click only hides
            // the popup.
            Item item = new Item(currSlotData);
            Util.GetItem(item.Type, item.ExtraData, item.Num, true);
            GameUIControler.m_pIns.RefreshGoldAndGem();
            AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
        }
        this.gameObject.SetActive(false);
    }
}
