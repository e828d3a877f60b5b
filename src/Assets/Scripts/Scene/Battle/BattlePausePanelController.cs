/*
 * Fills the panel's QuestUI with the current battle's level data when the panel starts.
 */
using UnityEngine;




public class BattlePausePanelController : MonoBehaviour

{

    public QuestUI _questUI;

    // Use this for initialization

    void Start()

    {

       _questUI.InitData(BattleScene.Instance.levelData);

    }

}
