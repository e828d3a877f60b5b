/*
 * Sets up one day's tile in the daily sign-in view. Start picks the day, which is recomputed in
 * the MainMenu scene from Last_Award_Which. It loads that row, swaps in row Day+7 in the cases
 * below, and builds a DayItem through DailyAwardsItem.InitUI. If the controller exists and its
 * whichDay equals this tile's Day, the row becomes the controller's currSlotData and the tile is
 * highlighted.
 */
using UnityEngine;

public class DailyAwardsUI : MonoBehaviour
{
    public int Day;
    public UILabel AwardsText;

    private DailyAwardsData _slotData;


    void Start()
    {
        int Application_Day = GameRunningData.Instance.Last_Award_Which;
        if (Application.loadedLevelName.Equals("MainMenu"))
        {
            if (!GameRunningData.Instance.DailyAwardsHasReceived)
            {
                // Example: Last_Award_Which 5 gives Day ((6)%7)+1 = 7 when not yet received, and
                // (5%7)+1 = 6 when received; both stay in 1 to 7.
                Day = ((GameRunningData.Instance.Last_Award_Which + 1) % 7) + 1;
            }
            else
            {
                Day = (GameRunningData.Instance.Last_Award_Which % 7) + 1;
            }
        }
        // From Last_Award_Which 7 on, rows Day+7 are always used. Below that, the Day row is
        // replaced by Day+7 when its hero, weapon or fragment base item is already owned.
        if (Application_Day >= 7)
        {
            _slotData = DataManager.DailyAwardsDatas.GetObject(Day + 7);
        }
        else
        {
            _slotData = DataManager.DailyAwardsDatas.GetObject(Day);
            // A missing row leaves the tile empty and skips the controller hand-off.
            if (_slotData == null)
            {
                return;
            }
            if (_slotData.Type == (int)Item_Type.Character)
            {
                if (GameRunningData.Instance.CharactersBuyFlag.Contains(_slotData.ExtraData))
                {
                    _slotData = DataManager.DailyAwardsDatas.GetObject(Day + 7);
                }
            }
            else if (_slotData.Type == (int)Item_Type.Weapon)
            {
                if (GameRunningData.Instance.WeaponsBuyFlag.Contains(_slotData.ExtraData))
                {
                    _slotData = DataManager.DailyAwardsDatas.GetObject(Day + 7);
                }
            }
            else if (_slotData.Type == (int)Item_Type.WeaponFragment)
            {
                if (GameRunningData.Instance.WeaponsBuyFlag.Contains(FragmentUtils.GetFragmentBaseID(_slotData.ExtraData)))
                {
                    _slotData = DataManager.DailyAwardsDatas.GetObject(Day + 7);
                }
            }
            else if (_slotData.Type == (int)Item_Type.CharacterFragment)
            {
                if (GameRunningData.Instance.CharactersBuyFlag.Contains(FragmentUtils.GetFragmentBaseID(_slotData.ExtraData)))
                {
                    _slotData = DataManager.DailyAwardsDatas.GetObject(Day + 7);
                }
            }
        }
        if (_slotData != null && (_slotData.Type == (int)Item_Type.Weapon || _slotData.Type == (int)Item_Type.Character)) 
        {
            // Whole weapon and hero rewards make the tile 1.2 times larger.
            this.transform.localScale = Vector3.one * 1.2f;
        }
        if (_slotData == null)
        {
            return;
        }
        DailyAwardsItem dailyAwardsItem = new DailyAwardsItem(_slotData);
        #region Init Transform
        Transform tranItem = (Instantiate(Resources.Load("Prefab/Effect/DayItem")) as GameObject).transform;
        dailyAwardsItem.InitUI(tranItem, transform, 0);
        #endregion
        #region 奖励文字显示
        if (AwardsText != null)
        {
            AwardsText.text = _slotData.Text;
        }
        #endregion
        #region 是否要签到
        if (DailyAwardsUIControler.m_pIns != null && DailyAwardsUIControler.m_pIns.whichDay == Day)
        {
            // OnDailyReceiveClick grants whatever row is stored here, so only the tile matching
            // whichDay sets it.
            DailyAwardsUIControler.m_pIns.currSlotData = _slotData;
            GetComponent<UI2DSprite>().sprite2D = DailyAwardsUIControler.m_pIns.currDay;
            transform.FindChild("Text").GetComponent<UILabel>().color = new Color(1,1,0,1);
        }
        #endregion
    }
}
