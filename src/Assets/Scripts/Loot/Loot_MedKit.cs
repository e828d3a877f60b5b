/*
 * Medkit pickup that heals the hero through HealByScale, reading value as a percentage.
 */
using UnityEngine;

public class Loot_MedKit : Loot
{
    protected override void Start()
    {
        base.Start();
        pickUpSound = "";
    }

    protected override void PickUp()
    {
        if (value == 0)
        {
            // The default of 20 becomes a scale of 0.2; for hero 6 with SkillParameter 0.5 it
            // becomes 30, so 0.3.
            value = 20;
        }
        base.PickUp();
        if (Util.GetOriginalID(BattleScene.Instance.hero.id) == 6)
            value *= (1 + DataManager.Heroes.GetObject(BattleScene.Instance.hero.id).SkillParameter);
        BattleScene.Instance.hero.HealByScale(value / 100);

    }
}
