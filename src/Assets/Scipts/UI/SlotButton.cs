/*
 * Handles the spin button of one Slot. It charges for the spin unless it is free, swaps the
 * pressed sprite, switches the music and starts the reel, and Slot calls ButtonUp when the spin
 * ends. Free or Cash shows whether the next spin is free.
 */
using UnityEngine;

public class SlotButton : MonoBehaviour {

    public int flag; //0 金币   1 钻石

    public GameObject Free;
    public GameObject Cash;

     public UI2DSprite icon;
   

    public Sprite select;
    public Sprite unSelect;

    public Slot _slot;

    public void RefreshButton(bool free)
    {
        
        if (free)
        {
            Free.SetActive(true);
            Cash.SetActive(false);
        }
        else
        {
            Free.SetActive(false);
            Cash.SetActive(true);

        }
    }

    public void InitButton()
    {
        icon.sprite2D = unSelect;
        RefreshButton(GameRunningData.Instance.SlotTime[_slot.SlotID] == 0);
    }

    public void ButtonUp()
    {

        icon.sprite2D = unSelect;
        AudioManager.PlaySound(AudioManager.BossDropGoldFilePath, 0.1f);

        SlotUIControler.m_pIns.StopSlotSound();
        RefreshButton(GameRunningData.Instance.SlotTime[_slot.SlotID] == 0);

    }
    public void ButtonDown()
    {

        icon.sprite2D = select;


        SlotUIControler.m_pIns.PlaySlotSound();
    }
    void OnClick()
    {
        //防止引导出问题
        if (GuideUIControler.m_pIns.ZoneID == 10) 
        {
            if (GuideUIControler.m_pIns.currGuide != null)
            {
                GuideUIControler.m_pIns.ShowGuideOver();
            }
        }

        if (_slot.scrollFlag)
            return;



       bool isCanBuy = false;


       // A spin is free while SlotTime for this slot is 0, and it is incremented after each spin.
       // Paid spins cost 1000 gold for slot 0, 10 gems for slot 1 and 20 gems for slot 2; any
       // other id cannot make a paid spin.
       if (GameRunningData.Instance.SlotTime[_slot.SlotID] != 0)
       {

           switch (_slot.SlotID)
           {
               case 0:
                   isCanBuy = SlotUIControler.m_pIns.SubGoldAndGem(1000, 0);
                   break;
               case 1:
                   isCanBuy = SlotUIControler.m_pIns.SubGoldAndGem(0, 10);

                   break;
               case 2:
                   isCanBuy = SlotUIControler.m_pIns.SubGoldAndGem(0, 20);

                   break;
           }
       }
       else
       {
           isCanBuy = true;
       }

       if (!isCanBuy)
           return;

        // ButtonDown runs before StartScroll because PlaySlotSound only switches music while no
        // reel is spinning yet.
        ButtonDown();
        _slot.StartScroll();

        GameRunningData.Instance.SlotTime[_slot.SlotID]++;

    }

}
