/*
 * Runs the medal panel, which has an achievements tab and a daily tab. The static RefreshFlag can
 * be raised by a tab switch or by AchievementItem.OnReceive. On the next Update it restarts
 * InitData, which rebuilds the current tab's rows one at a time. RefreshPromptSystem rebuilds both
 * lists only to count claimable entries for the tab badges.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MedalUIControler : MonoBehaviour
{
    public static MedalUIControler m_pIns;
    MedalPanel CurrPanel;

    public UIPanel m_Panel1;
    public UIPanel m_Panel2;
    
    public UILabel m_Button1Point;
    public UILabel m_Button2Point;
    
    public GameObject _AchievementsItemPrefab;
    public GameObject UIAchievementGridparent;
    public GameObject UIGridDailyparent;
    public GameObject DailyEmptyTip;
    
    public static bool RefreshFlag;
    
    List<AchievementData> _Achievements;
    List<DailyData> _Dailys;

    void Awake()
    {
        m_pIns = this;
        // The panel starts hidden; m_pIns is set first so other code can reach it while it is
        // inactive.
        gameObject.SetActive(false);
        RefreshFlag = false;
    }
    
    void Update()
    {
        if (RefreshFlag)
        {
            // Stopping any running rebuild keeps two rebuilds from adding rows to the same grid
            // together.
            StopAllCoroutines();
            StartCoroutine(InitData());
            RefreshFlag = false;
        }
    }

    void OnEnable()
    {
        // CurrPanel is set to DAILY so ShowPanelACHIEVEMENT passes its early return, hides the
        // daily tab and raises RefreshFlag.
        CurrPanel = MedalPanel.DAILY;
        ShowPanelACHIEVEMENT();
        RefreshPromptSystem();
        // The handler is added here and removed in OnDisable, so tab clicks reach this panel only
        // while it is active.
        MainButton.OnGroupButtonClick += OnButtonClick;
    }

    void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != 1)
            return;
        switch (which)
        {
            case 0:
                ShowPanelACHIEVEMENT();
                break;
            case 1:
                ShowPanelDAILY();
                break;
        }
    }

    IEnumerator InitData()
    {
        switch (CurrPanel)
        {
            case MedalPanel.ACHIEVEMENT:
                _Achievements = MedalControler.GetAllAchievementDataShouldShow();
                UIAchievementGridparent.transform.DestroyAllChild();
                for (var i = 0; i < _Achievements.Count; i++)
                {
                    AchievementItem _AchievementsItem = NGUITools.AddChild(UIAchievementGridparent,
                        _AchievementsItemPrefab).GetComponent<AchievementItem>();;
                    _AchievementsItem.InitData(_Achievements[i], MedalPanel.ACHIEVEMENT);
                    // Rows are spaced 110 units apart, so the third row (i=2) sits at y -220. Each
                    // row waits 0.1 seconds before the next.
                    _AchievementsItem.transform.localPosition = new Vector3(0, -110 * i, 0);
                    yield return new WaitForSeconds(0.1f);
                }
                break;
            case MedalPanel.DAILY:
                _Dailys = MedalControler.GetAllDailyDataShouldShow();
                UIGridDailyparent.transform.DestroyAllChild();
                DailyEmptyTip.SetActive(_Dailys.Count == 0);
                for (var i = 0; i < _Dailys.Count; i++)
                {
                    AchievementItem _AchievementsItem = NGUITools.AddChild(UIGridDailyparent,
                        _AchievementsItemPrefab).GetComponent<AchievementItem>();;
                    _AchievementsItem.InitData(_Dailys[i], MedalPanel.DAILY);
                    _AchievementsItem.transform.localPosition = new Vector3(0, -110 * i, 0);
                    yield return new WaitForSeconds(0.1f);
                }
                break;  
        }
    }

    public void ShowPanelACHIEVEMENT()
    {
        if (CurrPanel == MedalPanel.ACHIEVEMENT)
            return;
        HidePanel(MedalPanel.DAILY);
        m_Panel1.gameObject.SetActive(true);
        CurrPanel = MedalPanel.ACHIEVEMENT;
        RefreshFlag = true;
    }

    public void ShowPanelDAILY()
    {
        // The guide for zone 9 is attempted before the early return, so it runs even when the
        // daily tab is already showing. Its overlay is hidden again when the guide does not start.
        GuideUIControler.m_pIns.gameObject.SetActive(true);
        if (!GuideUIControler.m_pIns.StartGuideZoneByID(9))
        {
            GuideUIControler.m_pIns.gameObject.SetActive(false);
        }

        if (CurrPanel == MedalPanel.DAILY)
            return;
        HidePanel(MedalPanel.ACHIEVEMENT);
        m_Panel2.gameObject.SetActive(true);
        CurrPanel = MedalPanel.DAILY;
        RefreshFlag = true;
    }

    private void HidePanel(MedalPanel flag)
    {
        switch (flag)
        {
            case MedalPanel.ACHIEVEMENT:
                m_Panel1.gameObject.SetActive(false);
                // The hidden tab's rows are destroyed, so showing it again rebuilds from scratch.
                this.UIAchievementGridparent.transform.DestroyAllChild();
                break;
            case MedalPanel.DAILY:
                m_Panel2.gameObject.SetActive(false);
                this.UIGridDailyparent.transform.DestroyAllChild();
                break;
        }
    }

    public void Invoke_ShowMedal()
    {
        GuideUIControler.m_pIns.gameObject.SetActive(true);
        if (!GuideUIControler.m_pIns.StartGuideZoneByID(8))
        {
            GuideUIControler.m_pIns.gameObject.SetActive(false);
        }
    }


    public void RefreshGoldAndGem()
    {
        GameUIControler.m_pIns.RefreshGoldAndGem();
        RefreshPromptSystem();
    }

    private void RefreshPromptSystem()
    {
        // Both builders run again here and recompute Progress; an entry counts when it is at the
        // -100 finished marker.
        int achievements = MedalControler.GetAllAchievementDataShouldShow().FindAll(o => o.Progress == -100).Count;
        int dailys = MedalControler.GetAllDailyDataShouldShow().FindAll(o => o.Progress == -100).Count;

        m_Button1Point.gameObject.SetActive(achievements > 0 ? true : false);
        m_Button1Point.text = achievements.ToString();
        m_Button2Point.gameObject.SetActive(dailys > 0 ? true : false);
        m_Button2Point.text = dailys.ToString();
    }
}
