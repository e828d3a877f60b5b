/*
 * Coordinates the reels under this object. It caches each Slot on enable, charges gold and gems,
 * plays a particle burst and grants the prize when a reel stops, and switches music only when no
 * reel is spinning. Awake registers the singleton and hides the panel.
 */
using UnityEngine;
using System;
using Random = System.Random;

public class SlotUIControler : MonoBehaviour
{
    public static SlotUIControler m_pIns;

    private Slot[] _slots;

    void Awake()
    {
        m_pIns = this;
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        GoldParticleSystem.gameObject.SetActive(false);
        GemParticleSystem.gameObject.SetActive(false);
      

        // GetSlotScrllFlag walks this cache, so it is refilled each time the panel opens.
        _slots = GetComponentsInChildren<Slot>();

    }

    void OnDisable()
    {
        // Closing during a spin stops each moving reel, so its prize is still granted.
        if (_slots != null)
        {
            foreach (var slot in _slots)
            {
                if (slot.scrollFlag)
                {
                    slot.StopScroll();
                }
            }
        }
       
    }

    [SerializeField]
    public ShopUIControler m_ShopUIControler;

    /// <summary>
    /// 消费金币和钻石
    /// </summary>
    /// <param name="Gold"></param>
    /// <param name="Gem"></param>
    /// <returns></returns>
    public bool SubGoldAndGem(int Gold, int Gem)
    {
        // When affordable, deducts straight from the saved totals and refreshes the display;
        // otherwise opens the buy dialog and charges nothing.
        if (Util.CanBuy(Gold, Gem))
        {
            GameRunningData.Instance.GoldSize -= Gold;
            GameRunningData.Instance.GemSize -= Gem;
            GameUIControler.m_pIns.RefreshGoldAndGem();
            return true;
        }
        else
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(true,Gold,Gem);
            return false;
        }
    }
    public void SlotResult(Item itemInfo)
    {
        // Only gold and gem prizes trigger a particle burst, but every prize is granted.
        if (itemInfo.Type.Equals(Item_Type.Gold))
        {
            GoldParticleSystem.gameObject.SetActive(true);
            GoldParticleSystem.Play();
        }else if (itemInfo.Type.Equals(Item_Type.Gem))
        {
            GemParticleSystem.gameObject.SetActive(true);
            GemParticleSystem.Play();
        }
        Util.GetItem(itemInfo.Type, itemInfo.ExtraData, itemInfo.Num, true);
        GameUIControler.m_pIns.RefreshGoldAndGem();
    }

    public ParticleSystem GoldParticleSystem;
    public ParticleSystem GemParticleSystem;

    public void Invoke_LevelBack()
    {
        if (GetSlotScrllFlag())
            return;
    }
    public void OpenShopBuy()
    {

        if (GetSlotScrllFlag())
            return;
     m_ShopUIControler.InvokeOpenShopBuy();
    }

    public void PlaySlotSound()
    {
        // Music changes only when no reel spins, so starting or stopping one reel while another
        // spins leaves the music as it is.
        if (!GetSlotScrllFlag())
        {
            AudioManager.Instance.PlayMusic(AudioManager.SlotBgMusicFilePath);
        }
    }
    public void StopSlotSound()
    {
        if (!GetSlotScrllFlag())
        {
            AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath);
        }
    }

    public bool GetSlotScrllFlag()
    {
        foreach (var slot in _slots)
        {
            if (slot.scrollFlag)
            {
                return true;
            }
        }
        return false;
    }
}
