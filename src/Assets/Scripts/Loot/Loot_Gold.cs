/*
 * Gold pickup that adds value, truncated to an integer, as battle gold.
 */
using UnityEngine;

public class Loot_Gold : Loot
{
    protected override void Start()
    {
        base.Start();
        //目标是地图生存，金币的吸收距离更远一些
        for (int i = 0; i < BattleScene.Instance.quest.objectives.Length; i++)
        {
            var obj = BattleScene.Instance.quest.objectives[i];
            if (obj is QuestObjective_Survive)
            {
                attachDistance = 100;
                break; 
            }
        }
        pickUpSound = AudioManager.SpendGoldFilePath;
    }

    protected override void PickUp()
    {
        base.PickUp();

        // Hero 4 scales value by 1 + SkillParameter before truncation, e.g. 10 with 0.25 gives
        // 12.5, added as 12.
        if (Util.GetOriginalID(BattleScene.Instance.hero.id) == 4)
            value *= (1 + DataManager.Heroes.GetObject(BattleScene.Instance.hero.id).SkillParameter);

        BattleScene.Instance.AddGold((int)value);
    }
}
