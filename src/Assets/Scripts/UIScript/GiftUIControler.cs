/*
 * Runs a three-zone gift panel. Each zone number selects a same-named child under GiftRoot and
 * Tips and fills it through GiftUIControl, and the left and right buttons step currZoneID between
 * 1 and MaxZone. Zone 2 is built here from one prefab clone per type-2 gift that has not been
 * bought; when none qualify, the zone is skipped. OnEnable rebuilds the current zone each time the
 * panel is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GiftUIControler : MonoBehaviour
{
    public static GiftUIControler m_pIns;

    public int currZoneID;
    public Transform GiftRoot;
    public Transform ChaoZhiRoot;

    public Transform Tips;
    private int MaxZone;

    public GameObject leftButton;
    public GameObject rightButton;

    private void Awake()
    {
        m_pIns = this;
        // Stays -1 until Start runs. On first activation OnEnable runs before Start, and Start
        // then sets zone 1 and rebuilds.
        currZoneID = -1;
        MaxZone = 3;
        this.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        currZoneID = 1;
        LeftRightRefresh();
        InitLevelData(currZoneID);
    }

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        InitLevelData(currZoneID);
    }

    public void InitLevelData(int ZoneId, bool leftFlag = true)
    {
        Transform levelData = GiftRoot.SetChildActive(ZoneId.ToString());
        Tips.SetChildActive(ZoneId.ToString());
        switch (ZoneId)
        {
            case 1:
                GiftUIControl.Instance.ShowDAOJV(levelData);
                break;
            case 2:
                List<GiftData> chaoZhiGifts = DataManager.GiftDatas.Objects.FindAll(o => o.Type == 2);
                ChaoZhiRoot.DestroyAllChild();
                int count = 0;
                Transform prefab = Resources.Load<Transform>("Prefab/UI/Gift");
                foreach (GiftData giftData in chaoZhiGifts)
                {
                    // A gift is skipped when its Gift1 item is among the bought weapons or its
                    // Gift2 item is among the bought characters.
                    if (GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(giftData.Gift1ExtraData)))
                    {
                        continue;
                    }
                    else if (GameRunningData.Instance.CharactersBuyFlag.Contains(Util.GetOriginalID(giftData.Gift2ExtraData)))
                    {
                        continue;
                    }
                    Transform Item = Instantiate(prefab) as Transform;
                    ChaoZhiRoot.AttachChild(Item);
                    // Rows stack downward 120 units apart, so the third row sits at y -240.
                    Item.localPosition = new Vector3(0, -120 * count, 0);
                    count++;
                    GiftUIControl.Instance.ShowCHAOZHI(giftData, Item);
                }
                // With no rows, MaxZone drops to 2 for the rest of this object's life, since only
                // Awake sets it to 3. The view then leaves zone 2 in the direction it came from:
                // leftFlag false means the right button was used, so RightOnClick moves on to 3.
                if (count == 0)
                {
                    MaxZone = 2;
                    if (leftFlag)
                    {
                        LeftOnClick();
                    }
                    else
                    {
                        RightOnClick();
                    }
                }
                break;
            case 3:
                GiftUIControl.Instance.ShowHUANGJIN(levelData);
                break;
        }
    }

    public void LeftOnClick()
    {
        currZoneID -= 1;
        if (currZoneID < 1)
        {
            currZoneID = 1;
        }
        LeftRightRefresh();
        InitLevelData(currZoneID);
    }

    public void RightOnClick()
    {
        // There is no upper clamp here; LeftRightRefresh hides the right button once currZoneID
        // reaches MaxZone.
        currZoneID += 1;
        LeftRightRefresh();
        InitLevelData(currZoneID, false);
    }

    private void LeftRightRefresh()
    {
        this.rightButton.SetActive(currZoneID < MaxZone);
        this.leftButton.SetActive(currZoneID > 1);
    }
}
