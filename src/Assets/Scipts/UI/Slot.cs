/*
 * Runs one prize reel. Start loads the rows for SlotID, InitUI stacks a cell per prize with
 * wrap-around copies, and StartScroll picks the result by weight and sets a target offset. Update
 * scrolls the strip down to that offset, then StopScroll reports the prize to SlotUIControler.
 * SlotButton starts spins, and scrollFlag marks a spin in progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// 全部奖品的manger
/// </summary>
public class Slot : MonoBehaviour
{
    /// <summary>
    /// 转卷数据
    /// </summary>
    public List<Item> m_SlotData;

    /// <summary>
    /// 间隙
    /// </summary>
    public int item_Space;

    /// <summary>
    /// 奖券图片
    /// </summary>
    public Transform item_Transform;
    /// <summary>
    /// 转卷主节点
    /// </summary>
    public Transform Slot_Root;
    /// <summary>
    /// 转卷是否在运动
    /// </summary>
    public bool scrollFlag = false;
    /// <summary>
    /// 转卷 目标距离
    /// </summary>
    private float scrollDistance = 0;
    private float scrollDistanceTemp = 0;
    private int Result = 0;

    public int scrollSpeedScale = 15;

    public SlotButton _slotButton;
    public GameObject Front;

    public GameObject Laohuji_Animation;

    public int SlotID;//老虎机ID


    /// <summary> 开始抽奖 </summary>
    void Start()
    {

  

        m_SlotData = new List<Item>();
        List<SlotData> slotDatas = DataManager.SlotDatas.Objects.FindAll(o => o.Id == SlotID);
        foreach (var d in slotDatas)
	    {
            m_SlotData.Add(new Item(d));
		}

        InitUI();
    }
    /// <summary> 初始化UI </summary>
    private void InitUI()
    {
     


        scrollFlag = false;

        if (Slot_Root == null)
            Slot_Root = transform;

        Slot_Root.DestroyAllChild();
      
        float probabilitySum = 0;
        foreach (var item in m_SlotData)
        {
            probabilitySum += item.Probability;
        }
        if (probabilitySum == 0)
        {
            Debug.LogError("Probability Sum is 0!");
            return;
        }

         // The last prize also sits one cell below the first, and the first two prizes repeat
         // after the end, so the strip looks continuous when its offset wraps. E.g. 4 prizes with
         // spacing 100: last at -100, prizes 0 to 3 at 0 to 300, prizes 0 and 1 again at 400 and
         // 500.
         Item lastOne = m_SlotData[m_SlotData.Count - 1];
            lastOne.InitUI(item_Transform, Slot_Root, item_Space*-1);

            for (int i = 0; i < m_SlotData.Count + 2; i++)
            {
                Item item = m_SlotData[i % m_SlotData.Count];
                // Only the first pass rescales weights to sum to 1; the wrap copies are the same
                // objects and are not divided again.
                if (i < m_SlotData.Count)
                    item.Probability = item.Probability / probabilitySum;
                item.InitUI(item_Transform, Slot_Root, item_Space * i);
            }

    }

    void OnEnable()
    {
        scrollFlag = false;
        Front.SetActive(true);
        _slotButton.InitButton();
        Laohuji_Animation.SetActive(false);
         _slotButton.RefreshButton(GameRunningData.Instance.SlotTime[SlotID] == 0);
    }

    void Update()
    {
        if (scrollFlag == true)
        {
            
            // Within five cells of the target the speed drops to a third.
            if ((scrollDistanceTemp - scrollDistance) < item_Space * 5) //速度减慢
            {
                scrollDistanceTemp -= item_Space * scrollSpeedScale * Time.deltaTime / 3;
            }
            else
            {
                scrollDistanceTemp -= item_Space * scrollSpeedScale * Time.deltaTime;
            }

            // Overshoot is clamped to the target before stopping, so the strip ends exactly on the
            // chosen cell.
            if (scrollDistanceTemp < scrollDistance)
            {
                scrollDistanceTemp = scrollDistance;
                StopScroll();
            }
            SlotUIGridPos(Slot_Root, scrollDistanceTemp);
            Vector3 pos = Slot_Root.localPosition;
            // The offset wraps modulo the strip length; C# % keeps the sign, so y stays in
            // (-(Count * space), 0].
            pos.y = scrollDistanceTemp % (m_SlotData.Count * item_Space);
            Slot_Root.localPosition = pos;
        }

    }


    private void SlotUIGridPos(Transform transform, float Increment)
    {
        Vector3 pos = transform.localPosition;
        pos.y = Increment % (m_SlotData.Count * item_Space);
        transform.localPosition = pos;
    }
    public void StartScroll()
    {

        if (scrollFlag == true)
        {
            return;
        }

        // Random.value is matched against running totals of the normalized weights; if rounding
        // leaves it above the last total, Result stays 0.
        float probabilityCounter = UnityEngine.Random.value;
        float probabilityHolder = 0; //保存前面元素的总的概率
        scrollDistance = 0;
        scrollDistanceTemp = 0;
        Result = 0;

        int i = 0;
        int count = m_SlotData.Count;
        for (i = 0; i < count; i++)
        {
            Item item = m_SlotData[i];
            probabilityHolder += item.Probability;
            if (probabilityCounter < probabilityHolder)
            {
                Result = i;
                break;
            }
        }

        scrollDistanceTemp = Slot_Root.localPosition.y;
        // The target lies one full loop plus Result cells below zero. E.g. 4 prizes, spacing 100,
        // Result 2: -600, which wraps to y = -200 and puts prize 2's cell, at local y 200, on the
        // reel origin.
        scrollDistance = -(Result + count * 1) * item_Space;
        scrollFlag = true;

        Front.SetActive(false);
        Laohuji_Animation.SetActive(false);

    }
    public void StopScroll()
    {
        scrollFlag = false;
        _slotButton.ButtonUp();

        SlotUIControler.m_pIns.SlotResult(m_SlotData[Result]);

        if (GameRunningData.Instance.SlotTime[SlotID] == 1)
        {
            _slotButton.RefreshButton(false);
        }

        Laohuji_Animation.SetActive(true);
    }
}
