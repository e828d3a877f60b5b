/*
 * Weapon pickup. On start it replaces its child model with a glow effect holding a scaled copy of
 * the weapon prefab. On pickup, a hero slot with the same original weapon gains the ammo and is
 * upgraded if the pickup's id is higher; otherwise the first empty slot receives the weapon. In
 * both cases the hero switches to that slot.
 */
using System;
using UnityEngine;
using Random=UnityEngine.Random;

public class Loot_Weapon : Loot
{
	public int weaponId;

	public int Ammo
	{
		get
		{
			// value scales the weapon's ammo capacity and the int cast truncates any fraction,
			// e.g. value 2 with capacity 30 gives 60.
			return (int)(value * DataManager.Weapons.GetObject(weaponId).AmmoCapacity);
		}
	}

	protected override void Start ()
	{
		base.Start();
		
		pickUpSound = AudioManager.WeaponSwitchFilePath;
		
		//更换Model
		transform.DestroyAllChild();
		WeaponData weaponData = DataManager.Weapons.GetObject(weaponId);
		if(weaponData!=null)
		{
			GameObject prefabLight = Resources.Load<GameObject>("Prefab/Effect/WeaponLight");
			GameObject goLight = Instantiate(prefabLight) as GameObject;
			Transform wLight = goLight.transform;
			wLight.parent = transform;
			wLight.localPosition = Vector3.zero;
			wLight.localRotation =Quaternion.identity;
			wLight.localScale = Vector3.one;
			goLight.layer = gameObject.layer;
			goLight.SetActive(true);

			GameObject prefab = Resources.Load<GameObject>("Prefab/Weapons/Boy/" + weaponData.PrefabName);
			GameObject go = Instantiate(prefab) as GameObject;
			Transform t = go.transform;
			// The weapon model hangs under the Weapon node of the effect's first child, so the
			// effect prefab needs that hierarchy.
			t.parent = wLight.GetChild(0).Find("Weapon");
			t.localPosition = Vector3.zero;
			t.localEulerAngles = new Vector3(0,0,15);
			t.localScale = Vector3.one * 0.004f;
			go.layer = gameObject.layer;
			go.SetActive(true);
			
			// Zeroes rotation on the model's direct children, so only the 15-degree tilt on its
			// root remains.
			for(int i = 0;i<t.childCount;++i)
			{
				t.GetChild(i).localRotation = Quaternion.identity;
			}
		}
		GuideUIControler.m_pIns.StartGuideZoneByID(24);
	}
	
	protected override void PickUp ()
	{
		// A zero value would yield zero ammo; with 1, Ammo equals the full AmmoCapacity.
		if (value==0)
			value = 1;		// 默认为子弹道具,最低刷新一个子弹
		
		base.PickUp ();
		BattleScene.Instance.LootWeaponID = weaponId;

		Hero hero = BattleScene.Instance.hero;
		// Remembers the first empty slot; it is reset to -1 when a matching weapon is found, so no
		// new slot gets filled.
		int oIndex = -1;
		// 出现相同武器， 弹药数量累加
		for(int i = 0; i < hero.weapons.Length; i ++)
		{
			BattleWeapon weapon = hero.weapons[i];
			if (weapon == null || weapon.WeaponId == 0)
			{
				if (oIndex < 0)
					oIndex = i;
				continue;
			}
			if (Util.GetOriginalID(weapon.WeaponId)==Util.GetOriginalID(weaponId))
			{
				// Keeps the slot's weapon when its id is at least the pickup's; otherwise replaces
				// it with the pickup id and carries the old ammo over.
				if(weapon.WeaponId >= weaponId)
				{
					weapon.Ammo += Ammo;
				}
				else
				{
					hero.weapons[i] = new BattleWeapon { WeaponId = weaponId, Ammo = weapon.Ammo + Ammo };
					hero.AttachWeapon(weaponId, i);
				}
				hero.weaponIndex = i;
				hero.UpdateWeapon(hero.GetWeaponData(i), false);
				SimInput.SetAxis("Fire", 0);
				
				oIndex = -1;
				break;
			}
		}
		
		if(oIndex >=0)
		{
			hero.weapons[oIndex] = new BattleWeapon { WeaponId = weaponId, Ammo = Ammo };
			hero.AttachWeapon(weaponId, oIndex);
			
			hero.weaponIndex = oIndex;
			hero.UpdateWeapon(hero.GetWeaponData(oIndex), false);
			SimInput.SetAxis("Fire", 0);
		}
		
		BattleScene.Instance.hero.RefreshAmmotext();
	}
}
