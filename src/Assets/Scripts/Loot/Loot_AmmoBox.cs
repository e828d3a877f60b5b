/*
 * Ammo box pickup: every filled hero slot gains value times its weapon's capacity, truncated to an
 * integer.
 */
using UnityEngine;

public class Loot_AmmoBox : Loot
{
    protected override void Start()
    {
        base.Start();
        pickUpSound = AudioManager.PickUpAmmoBoxFilePath;
    }

    protected override void PickUp()
    {
        if (value == 0)
        {
            // A value of 0 defaults to one full capacity.
            value = 1;
        }
        base.PickUp();

        // For hero 3, value is scaled by 1 + SkillParameter: value 1 with 0.5 gives 1.5, so a
        // 30-round weapon gains 45.
        if (Util.GetOriginalID(BattleScene.Instance.hero.id) == 3)
            value = value * (1 + DataManager.Heroes.GetObject(BattleScene.Instance.hero.id).SkillParameter);

        for (int i = 0; i < BattleScene.Instance.hero.weapons.Length; i++)
        {
            if (BattleScene.Instance.hero.weapons[i] == null || BattleScene.Instance.hero.weapons[i].WeaponId == 0) continue;
            BattleWeapon w = BattleScene.Instance.hero.weapons[i];
            WeaponData weaponData = DataManager.Weapons.GetObject(w.WeaponId);
            w.Ammo += (int)(weaponData.AmmoCapacity * value);
        }
        BattleScene.Instance.hero.RefreshAmmotext();
    }
}
