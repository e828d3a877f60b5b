/*
 * Sets up one level entry on the map and routes its button to the quest or TJL panel. Init loads
 * the LevelData for the ID. It then sets the type icon, the score or star icons, and the pass,
 * lock and new flags by comparing the level with NewLevel. Invoke_ChooseLevel is registered as the
 * click handler and opens the matching panel.
 */
using UnityEngine;

public class StreetItem : MonoBehaviour
{
    /// <summary>
    /// Indexed by the stored score value 0 to 3 and matched against child names under scoreIcons.
    /// </summary>
    private static string[] SCORE_NAMES = new string[] {
        "C",
        "B",
        "A",
        "S",
    };
    public LevelData m_LevelData;
    public GameObject passFlag;
    public GameObject LockFlag;
    public GameObject newFlag;
    public UILabel id;
    public Transform scoreIcons;
    public int NewLevel;
    public int LevelID;
    public void Init(int _LevelID, int degree, int _newLevel, int index)
    {
        NewLevel = _newLevel;
        LevelID = _LevelID;
        m_LevelData = DataManager.Levels.GetObject(LevelID);
        gameObject.SetActive(true);
        UIButton btn = null;
        btn = transform.GetComponentInChildren<UIButton>();
        if (m_LevelData.Type == DataTables.LevelDataType.Quest)
        {
            string questObjType = m_LevelData.QuestObjectiveType;
            
            // Activates the child of Type whose name equals the objective type and hides the rest.
            transform.FindChild("Type").SetChildActive(questObjType);
            int scoreIdx;
            if (GameRunningData.Instance.LevelScore.TryGetValue(LevelID, out scoreIdx))
                scoreIcons.SetChildActive(SCORE_NAMES[scoreIdx]);
            else
                scoreIcons.SetChildActive(string.Empty);
            passFlag.SetActive(LevelID != NewLevel);
            newFlag.SetActive(LevelID == NewLevel);
        }
        else
        {
            // Stars light cumulatively, e.g. degree 2 shows Star1light and Star2light; other
            // children are left unchanged.
            for (int i = 0; i < scoreIcons.childCount; ++i)
            {
                var child = scoreIcons.GetChild(i);
                if (child.name.Equals("Star1light"))
                    child.gameObject.SetActive(degree > 0);
                else if (child.name.Equals("Star2light"))
                    child.gameObject.SetActive(degree > 1);
                else if (child.name.Equals("Star3light"))
                    child.gameObject.SetActive(degree > 2);
            }

            // The hundreds part of the ID is the group, e.g. 1203 is group 12. Equal to NewLevel
            // marks it new, greater marks it locked, smaller marks it passed.
            if (LevelID / 100 == NewLevel)
            {
                passFlag.SetActive(false);
                newFlag.SetActive(true);
            }
            else if (LevelID / 100 > NewLevel)
            {
                passFlag.SetActive(true);
                LockFlag.SetActive(true);
                newFlag.SetActive(false);
            }
            else
            {
                passFlag.SetActive(true);
                LockFlag.SetActive(false);
                newFlag.SetActive(false);
            }
            if (this.id != null)
            {
                // The label shows the caller's display index, not the level ID.
                this.id.text = index.ToString();
            }
        }

        EventDelegate del = new EventDelegate(this, "Invoke_ChooseLevel");
        EventDelegate.Add(btn.onClick, del);
    }

    public void Invoke_ChooseLevel()
    {
        if (m_LevelData == null)
            m_LevelData = DataManager.Levels.GetObject(LevelID);
        // TJL levels open only for unlocked groups; locked TJL levels and other non-quest types do
        // nothing.
        if (m_LevelData.Type == DataTables.LevelDataType.Tjl && LevelID / 100 <= NewLevel)
        {
            int degree = 0;
            // Takes the degree from the last recorded score in this group at or above this level,
            // then opens the next degree, clamped to 1 to 3. For 1201, a recorded 1202 opens 1203,
            // nothing recorded opens 1201, and a recorded 1203 stays at 1203.
            foreach (var iter in GameRunningData.Instance.TJLScore)
            {
                if (iter / 100 == (m_LevelData.Id / 100) &&
                    iter >= m_LevelData.Id)
                {
                    degree = iter % 100;
                }
            }
            degree = Mathf.Clamp(degree + 1, 1, 3);
            MapUIControler.m_pIns.m_QuestTJLUIControler.InitData(
                DataManager.Levels.GetObject(m_LevelData.Id / 100 * 100 + degree));
        }
        else if (m_LevelData.Type == DataTables.LevelDataType.Quest)
            MapUIControler.m_pIns.m_QuestUIControler.InitData(m_LevelData);
    }
}
