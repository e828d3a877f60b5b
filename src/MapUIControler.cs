/*
 * Drives the level map screen, which has two modes: the regular map and TJL. Start works out the
 * highest reachable zone for each mode and sets isTJLFlag to the opposite of the wanted mode,
 * because ChangeTJL flips it. Each mode keeps its own zone, because ChangeTJL swaps currZoneID
 * with currZoneIDTemp on every toggle. InitLevelData rebuilds the level markers for one zone and
 * calls RefreshZoneName for the title and background. The arrows step currZoneID between 1 and
 * MaxZone, rebuilding the zone each time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapUIControler : MonoBehaviour
{
    public static MapUIControler m_pIns;
    public QuestUIControler m_QuestUIControler;
    public QuestTJLUIControler m_QuestTJLUIControler;

    public int currZoneID;
    /// <summary>
    /// Holds the zone of whichever mode is not showing; ChangeTJL swaps it in when the mode flips.
    /// </summary>
    private int currZoneIDTemp;

    //Map+TJL
    public Transform BG;
    public Transform TJLOnlyRoot;
    public Transform MapOnlyRoot;
    public Transform StreetRoot;
    public Transform Tips;
    public Transform TJLTips;

    public bool isTJLFlag;

    //Both
    public GameObject leftButton;
    public GameObject rightButton;


    private int MaxZone;

    //Map
    private int MapMaxZone;

    //TJL
    private int TJLMaxZone;
    private int TJLStars;

    public GameObject Lock;
    public UILabel ponit;

    private List<int> levelsID = new List<int>();

    /// <summary>
    /// Below level 4 the TJL entry shows a lock, the same threshold OnClickChangeTJL checks before
    /// it lets the mode change.
    /// </summary>
    private void Awake()
    {
        m_pIns = this;
        currZoneID = -1;
        currZoneIDTemp = -1;

        if (GameRunningData.Instance.CurrLevel < 4)
        {
            Lock.SetActive(true);
            ponit.gameObject.SetActive(false);
        }
        else
        {
            Lock.SetActive(false);
            ponit.gameObject.SetActive(GameRunningData.Instance.TJLSize > 0);
            ponit.text = GameRunningData.Instance.TJLSize.ToString();
        }
    }

    void Start()
    {
        // MapMaxZone is the zone of the next level, or of the current level when there is no next
        // one.
        LevelData mMap = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel + 1);
        if (mMap == null)
        {
            mMap = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel);
        }

        MapMaxZone = mMap.ZoneId;
        TJLStars = GameRunningData.Instance.TJLScore.Count;
        TJLMaxZone = 0;

        // TJLMaxZone becomes the highest zone holding a TJL level whose OpenStars the collected
        // stars cover, plus one. With 5 stars and zones needing 0, 3 and 10 stars, zone 2 is the
        // highest and TJLMaxZone is 3.
        List<LevelData> TJLList = DataManager.Levels.Objects.FindAll(r => r.Type == DataTables.LevelDataType.Tjl);
        foreach (LevelData TJLLevel in TJLList)
        {
            if (TJLLevel.OpenStars > TJLStars) { continue; }
            if (TJLMaxZone < TJLLevel.ZoneId)
            {
                TJLMaxZone = TJLLevel.ZoneId;
            }
        }
        TJLMaxZone++;

        LevelData currLevel = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
        // The flag is set opposite to the wanted mode because ChangeTJL inverts it. A player last
        // in a TJL level opens in TJL at zone TJLMaxZone-1, the highest unlocked zone; any other
        // player opens on the map at MapMaxZone.
        if (currLevel != null && currLevel.Type == DataTables.LevelDataType.Tjl)
        {
            isTJLFlag = false;
            currZoneIDTemp = TJLMaxZone - 1;
            currZoneID = MapMaxZone;
        }
        else
        {
            isTJLFlag = true;
            currZoneID = TJLMaxZone - 1;
            currZoneIDTemp = MapMaxZone;
        }

        // The clamp runs after the starting zone is taken, so it limits only the right arrow's
        // range.
        if (TJLMaxZone > 4) { TJLMaxZone = 4; }
        ChangeTJL();
    }

    public void InitLevelData(int ZoneId)
    {
        // Levels of type 2 belong to TJL mode and levels of type 1 to the map. LevelList[0] is
        // read below, so the zone needs at least one level of the current type.
        List<LevelData> LevelList = DataManager.Levels.Objects.FindAll(r => r.Type == (isTJLFlag ? 2 : 1) && r.ZoneId == ZoneId);
        StreetRoot.DestroyAllChild();
        if (isTJLFlag) { TJLTips.SetChildActive(currZoneID.ToString()); }
        else { Tips.SetChildActive(currZoneID.ToString()); }
        RefreshZoneName();

        GameObject itemObj = null;
        int num = 1;
        int CurrLevel = -1;
        if (isTJLFlag)
        {
            string itempath = "Prefab/Scene/Map/TJL_TargetEffect";
            itemObj = Resources.Load<GameObject>(itempath);
            // In TJL mode, Id/100 groups several level entries into one stage. CurrLevel starts
            // one below the zone's first stage and rises to the highest stage with any TJLScore
            // entry; with scores 301, 302 and 401, it ends at 4.
            CurrLevel = LevelList[0].Id / 100 - 1;     //首次进入，等于关卡-1

            foreach (LevelData level in LevelList)
            {
                if (GameRunningData.Instance.TJLScore.Contains(level.Id) && CurrLevel < level.Id / 100)
                {
                    CurrLevel = level.Id / 100;         //当前关卡
                }
            }

            // A zone whose stars are not yet collected shows only the lock tip and no markers.
            // Because MaxZone is the highest unlocked zone plus one, the right arrow can reach one
            // such zone.
            if (LevelList[0].OpenStars > TJLStars)
            {
                TJLOnlyRoot.FindChild("LockTip").gameObject.SetActive(true);
                TJLOnlyRoot.FindChild("LockTip").GetComponent<UILabel>().text = string.Format(GlobalText.TJLLockTip, LevelList[0].OpenStars);
                return;
            }
            TJLOnlyRoot.FindChild("LockTip").gameObject.SetActive(false);
        }
        else
        {
            string itempath = "Prefab/Scene/Map/Map_TargetEffect";
            itemObj = Resources.Load<GameObject>(itempath);
            CurrLevel = GameRunningData.Instance.CurrLevel;
        }

        levelsID.Clear();
        foreach (LevelData level in LevelList)
        {
            int PassSize = 0;
            if (!isTJLFlag)
            {
                // The map shows every cleared level plus the next one, CurrLevel+1.
                if (level.Id > GameRunningData.Instance.CurrLevel + 1) { continue; }
            }
            else
            {
                // In TJL mode the zone shows one marker per stage up to CurrLevel+1. PassSize
                // counts that stage's entries in TJLScore, so scores 301 and 302 give stage 3 a
                // PassSize of 2.
                if (level.Id / 100 > CurrLevel + 1 || levelsID.Contains(level.Id / 100)) { continue; }

                foreach (int ID in GameRunningData.Instance.TJLScore)
                {
                    if (ID / 100 == level.Id / 100)
                    {
                        PassSize++;
                    }
                }
                levelsID.Add(level.Id / 100);
            }

            //级联地图
            if (itemObj != null)
            {
                Transform ObjectItem = (Instantiate(itemObj) as GameObject).transform;
                // The TJL markers are named by stage number and the map markers by level Id.
                ObjectItem.name = isTJLFlag ? (level.Id / 100).ToString() : level.Id.ToString();
                StreetRoot.AttachChild(ObjectItem.transform, true);
                ObjectItem.localPosition = new Vector3(level.StreetLocX, level.StreetLocY);
                ObjectItem.GetComponent<StreetItem>().Init(level.Id, PassSize, CurrLevel + 1, num);
            }
            // num counts only the markers that are shown, since skipped levels hit continue before
            // this line.
            num++;
        }
    }

    public void RefreshZoneName()
    {
        // This returns while currZoneID still holds the -1 that Awake set.
        if (currZoneID == -1) { return; }
        LevelData level = DataManager.Levels.Objects.Find(r => r.ZoneId == currZoneID && r.Type == (isTJLFlag ? 2 : 1));
        string BGPath = string.Empty;
        if (isTJLFlag)
        {
            TJLOnlyRoot.FindChild("Title").GetComponent<UILabel>().text = level.ZoneName;
            TJLOnlyRoot.FindChild("Title2").GetComponent<UILabel>().text = string.Format(GlobalText.TJLTitle, Util.NumToString(level.ZoneId));
            GameUIControler.m_pIns.m_Day.text = GlobalText.TJL;
            BGPath = "Prefab/Scene/Map/TJLBG" + currZoneID;
        }
        else
        {
            GameUIControler.m_pIns.m_Day.text = level.ZoneName;
            BGPath = "Prefab/Scene/Map/map" + currZoneID;
        }

        // The old background is cleared first, so a missing prefab leaves the background empty.
        BG.DestroyAllChild();
        GameObject bg = Resources.Load<GameObject>(BGPath);
        if (bg != null)
        {
            Transform backGround = (Instantiate(bg) as GameObject).transform;
            BG.AttachChild(backGround, true);
            backGround.localPosition = Vector3.zero;
        }
    }

    public void LeftOnClick()
    {
        currZoneID--;
        LeftRightRefresh();
        InitLevelData(currZoneID);
    }

    public void RightOnClick()
    {
        currZoneID++;
        LeftRightRefresh();
        InitLevelData(currZoneID);
    }

    private void LeftRightRefresh()
    {
        // The arrows are hidden at the ends, which keeps currZoneID within 1..MaxZone in the click
        // handlers.
        rightButton.SetActive(currZoneID < MaxZone);
        leftButton.SetActive(currZoneID > 1);
    }

    public void OnClickChangeTJL()
    {
        if (GameRunningData.Instance.CurrLevel < 4)
        {
            SimpleDialog.Instance.ShowTJLTips();
            return;
        }
        ChangeTJL();
    }

    /// <summary>
    /// The zones are swapped before the flag flips, so each mode reopens on the zone it last
    /// showed.
    /// </summary>
    private void ChangeTJL()
    {
        int temp = currZoneIDTemp;
        currZoneIDTemp = currZoneID;
        currZoneID = temp;
        isTJLFlag = !isTJLFlag;

        TJLOnlyRoot.gameObject.SetActive(isTJLFlag);
        MapOnlyRoot.gameObject.SetActive(!isTJLFlag);
        if (isTJLFlag)
        {
            MaxZone = TJLMaxZone;
            // The -1 that Awake set becomes 1 here, the first zone.
            if (currZoneID == -1) { currZoneID = 1; }
            RefreshTJLSize();
            TJLOnlyRoot.FindChild("StarsSize").GetComponent<UILabel>().text = "X" + TJLStars;
        }
        else
        {
            MaxZone = MapMaxZone;
            GameRunningData.Instance.LevelId = 1;
        }

        if (currZoneID <= 1)
        {
            leftButton.SetActive(false);
        }
        else
        {
            leftButton.SetActive(true);
        }
        if (currZoneID >= MaxZone)
        {
            rightButton.SetActive(false);
        }
        else
        {
            rightButton.SetActive(true);
        }
        

        InitLevelData(currZoneID);
    }

    /// <summary>
    /// Three displays show TJLSize, and this keeps all of them in step.
    /// </summary>
    public void RefreshTJLSize()
    {
        TJLOnlyRoot.FindChild("TJLSize").GetComponent<UILabel>().text = "X" + GameRunningData.Instance.TJLSize;
        m_QuestTJLUIControler.RefreshTJLSize();
        ponit.text = GameRunningData.Instance.TJLSize.ToString();
    }
}
