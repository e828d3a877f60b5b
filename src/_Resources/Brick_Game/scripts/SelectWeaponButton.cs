/*
 * Weapon slot button whose slot index is its input value. It shows the hero's weapon icon, level
 * and ammo for that slot and highlights when that slot is active. Press and release are ignored
 * while the slot is empty. Update reruns Start when the slot becomes filled or its weapon id
 * changes.
 */
using UnityEngine;

/// <summary>
/// Select weapon button.
/// </summary>
public class SelectWeaponButton : InputAxisButton {
	public UILabel ammoInfo;		// 弹药余量
	public bool optional = false; 	// 可选
	private int weaponId;
	UI2DSprite _bg;
	bool _selectable;

	public Sprite select;
	public Sprite unSelect;

	
	WeaponData weapon;
	public WeaponLevel _weaponLevel;
	
	void Start() 
	{
		_bg = GetComponent<UI2DSprite>();
		weapon = BattleScene.Instance.hero.GetWeaponData((int)this.value);
		if(null==weapon)
		{
			// An empty slot hides the background only on optional buttons, and always clears the
			// ammo and level displays.
			_selectable = false;
			if(optional)
				_bg.enabled = false;
			ammoInfo.text					= string.Empty;
			_weaponLevel.gameObject.SetActive(false);
			return;
		}
		else
		{
			_bg.enabled = true;
		}
		
		_selectable = true;
		GameObject weaponGameObject = Instantiate(weapon.IconPrefab) as GameObject;
		transform.Find("Weapons").DestroyAllChild();
		transform.Find("Weapons").AttachChild(weaponGameObject.transform,true);
		weaponGameObject.transform.localScale = weaponGameObject.transform.localScale*1.3f;
		weaponGameObject.transform.localEulerAngles = Vector3.zero;
		_weaponLevel.UpdateLevel(weapon.Id,5);
	}
	
	void Update () 
	{
		// The slot index is the axis button's value truncated to int.
		int index = (int)this.value;
		BattleWeapon battleWeapon = BattleScene.Instance.hero.weapons[index];
		if(battleWeapon == null || battleWeapon.WeaponId == 0)
			return;
		
		if(!_selectable)
		{
			Start();
			return;
		}
		else
		{
			if(weaponId!=battleWeapon.WeaponId)
			{
				Start();
				weaponId = battleWeapon.WeaponId;
				return;
			}
		}
		
		if(BattleScene.Instance.hero.weaponIndex == index)
		{
			if(!_bg.sprite2D.Equals(select))
				_bg.sprite2D = select;
		}
		else
		{
			if(!_bg.sprite2D.Equals(unSelect))
				_bg.sprite2D = unSelect;
		}
		
		// Negative capacity hides the count and zero shows the unlimited label; otherwise the text
		// reads ammo over capacity, e.g. 12/30.
		if(weapon.AmmoCapacity < 0)
		{
			ammoInfo.text = string.Empty;	
		}
		else if(weapon.AmmoCapacity == 0)
		{
			ammoInfo.text = "无限";
		}
		else
		{
			ammoInfo.text = 	battleWeapon.Ammo.ToString()+
							"/"+
							weapon.AmmoCapacity;
		}
	}
	
	public override void Release ()
	{
		if(!_selectable)
			return;
		base.Release ();
		// A valid release also clicks the SwitchButton two levels up.
		transform.parent.parent.GetComponent<SwitchButton>().OnClick();
	}
	
	public override void Press ()
	{
		if(!_selectable)
			return;
		base.Press ();
	}
}
