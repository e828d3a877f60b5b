/*
 * Drives one end-of-battle card. TweenFlop turns it edge-on, swaps its content by building a prize
 * cell or clearing it, and turns it back. OnClick asks the panel for a draw and reveals it, and
 * isUse blocks another click on the card until ShowOver clears it.
 */
using UnityEngine;
using System.Collections;

public class EndSlotUI : MonoBehaviour
{
    public bool isUse; //是否能用

    void Start()
    {
        isUse = false;
    }


    private SlotData _slotData;
    /// <summary>
    /// Does nothing when no data was passed, so a flop without data only turns the card.
    /// </summary>
    void InitUI()
    {
        if (_slotData == null)
            return;
        EndItem temp = new EndItem(_slotData);
        temp.InitUI(BattleStatsPanelEndSlot.m_pIns.item_Transform, transform, 0);
    }

    public bool ScaleIng; //防止卡牌出bug

    float scaleTemp;
    float speed = 800;
    /// <summary>
    /// Rotates about Y at 800 degrees per second of RealTime, so each half of the flip takes about
    /// 90 / 800 ≈ 0.11 s; a method name other than the two below turns the card with no content
    /// change.
    /// </summary>
    public IEnumerator TweenFlop(string mothodName, SlotData slotData = null)
    {
        _slotData = slotData;
        float scaleTemp = 0;
        while (scaleTemp < 90)
        {
            transform.localEulerAngles = new Vector3(0, scaleTemp, 0);
            scaleTemp += RealTime.deltaTime*speed;

            yield return new WaitForFixedUpdate();
        }
        if (mothodName.Equals("InitUI"))
        {
            InitUI();
        }
        else if (mothodName.Equals("DeletChild"))
        {
            DeletChild();
        }

        scaleTemp = 90;
        while (scaleTemp > 0)
        {
            transform.localEulerAngles = new Vector3(0, scaleTemp, 0);
            scaleTemp -= RealTime.deltaTime * speed;
            yield return new WaitForFixedUpdate();
        }
        transform.localEulerAngles = new Vector3(0, 0,  0);

    }

    void DeletChild()
    {
        transform.DestroyAllChild();
        isUse = false;
    }



    /// <summary>
    /// The card's object name picks the pool: names starting with General draw from the general
    /// pool, any other from the high pool.
    /// </summary>
    void OnClick()
    {

        if (!isUse)
        {
           string  isGeneral = gameObject.name;
            SlotData slotDatatemp = BattleStatsPanelEndSlot.m_pIns.GetOneData(isGeneral.StartsWith("General"));
            if (slotDatatemp == null)
            {
                return;
            }

            StartCoroutine(TweenFlop("InitUI", slotDatatemp));
            isUse = true;
            BattleStatsPanelEndSlot.m_pIns.SlotResult(new EndItem(slotDatatemp));
            //开始特效
            AudioManager.PlaySound(AudioManager.EndSlotFilePath,0.1F);

            Transform parent = transform;
            Transform getEffect = (Instantiate(Resources.Load("Prefab/Effect/GETAnim")) as GameObject).transform;
            parent.AttachChild(getEffect);
        }
    }
}
