/*
 * Rotates an ad banner through three weapons every 15 seconds, skipping any that have been bought.
 * Once all three are owned, the banner is blanked and rechecked every 150 seconds. Clicking the
 * banner scrolls the weapon panel to the weapon shown and starts its purchase.
 */
using UnityEngine;

public class WeaponADControler : MonoBehaviour {
	public static WeaponADControler m_pIns;

	private string[] weaponSpriteName = { "Banner_Pulse destroyer", "Banner_Gold AK47", "Banner_Jiatelin" };
	/// <summary>
	/// Matches weaponSpriteName index for index.
	/// </summary>
	private int[] _weaponId = { 19,7,23 };

	private string spriteName = string.Empty;

	public int whichWeapon;

	private float coolDownTimeTemp = 0;

	void Start () {
		m_pIns = this;
	}

	void OnEnable() {
		spriteName = string.Empty;
		coolDownTimeTemp = 0;
	}

	void Update () {
		if (coolDownTimeTemp > 0) {
			coolDownTimeTemp -= Time.deltaTime;
		} else {

			if(GameRunningData.Instance.WeaponsBuyFlag.Contains(_weaponId[0]) &&
			   GameRunningData.Instance.WeaponsBuyFlag.Contains(_weaponId[1]) &&
			   GameRunningData.Instance.WeaponsBuyFlag.Contains(_weaponId[2])){
				spriteName = string.Empty;
				coolDownTimeTemp = 150;
			}else{
				coolDownTimeTemp = 15;
				whichWeapon ++;
				if(whichWeapon > 2)
					whichWeapon = 0;

				if(GameRunningData.Instance.WeaponsBuyFlag.Contains(_weaponId[whichWeapon])){
					// Zero cooldown makes the next frame advance straight past an owned weapon.
					coolDownTimeTemp = 0;
				}else{
					spriteName = weaponSpriteName[whichWeapon];
				}

			}
		}
		// The sprite is assigned only when the name changes, so it is not reset every frame.
		if(!spriteName.Equals(gameObject.GetComponent<UISprite>().spriteName)){
			gameObject.GetComponent<UISprite>().spriteName = spriteName;
		}
	}

	public void RefreshAD(){
		coolDownTimeTemp = 0;
	}

	void OnClick() {
		int weaponID = _weaponId[whichWeapon];
		PanelWeaponControler.m_pIns.ScrollToWeapon(weaponID, delegate{
			PanelWeaponControler.m_pIns.OnBuyClick();
		});
	}
}
