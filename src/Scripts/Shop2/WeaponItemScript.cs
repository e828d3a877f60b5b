/*
 * Drives one row of the weapon list. Its state switches the owned, equipped and lock overlays, and
 * a click hands the row's id to PanelWeaponControler.m_pIns. InitData places the row by id and
 * replaces its icon, and ScrollToThis springs the list so the row is in view before selecting it.
 */
using UnityEngine;

public class WeaponItemScript : MonoBehaviour {
	public enum WEAPON_STATE{
		LOCK_BUY = 1,
		UNLOCK_BUY = 2,
		NO_EQUIP = 3,
		EQUIP = 4
	}
	public GameObject m_Own;
	public GameObject m_Equip;
	public GameObject m_Select;
	public GameObject m_Lock;
	public GameObject m_Weapon;
	public GameObject m_Prompt;

	private int m_id;
	private WeaponData m_WeaponData;

	public WEAPON_STATE m_weaponflag{get;set;}
	
	void Start(){
	
	}
	
	public void InitData(int id,WeaponData weaponData,WEAPON_STATE weaponflag){
		m_id = id;
		m_WeaponData = weaponData;
		SetWeaponState (weaponflag);
		ShowSelect (false);
		// Any old icon is destroyed first, so reusing a row does not stack icons. The copy takes
		// the row's layer and is shown at a scale of 1/2.1.
		if (m_WeaponData.IconPrefab != null) {
			m_Weapon.transform.DestroyAllChild();
			GameObject go = Instantiate(m_WeaponData.IconPrefab) as GameObject ;
			Transform tr = go.transform ;
			tr.parent = m_Weapon.transform;
			tr.localPosition = Vector3.zero;
			tr.localRotation = Quaternion.identity;
			tr.localEulerAngles = Vector3.zero;
			tr.localScale = Vector3.one/2.1f;
			go.layer = m_Weapon.layer;
			go.SetActive(true);
		}
		// Rows stack downward 88 units apart; for example, id 3 sits at y = -264.
		transform.localPosition = new Vector3 (0, -88 * id, 0);
	}
	
	public void SetWeaponState(WEAPON_STATE weaponflag){
		switch (weaponflag) {
		// LOCK_BUY shows only the lock and UNLOCK_BUY shows no overlay. EQUIP shows the equip mark
		// without the owned mark. Any other value changes no overlay but is still stored.
		case WEAPON_STATE.LOCK_BUY:
			ShowOwn(false);
			ShowEquip(false);
			ShowLock(true);
			break;
		case WEAPON_STATE.UNLOCK_BUY:
			ShowOwn(false);
			ShowEquip(false);
			ShowLock(false);
			break;
		case WEAPON_STATE.NO_EQUIP:
			ShowOwn(true);
			ShowEquip(false);
			ShowLock(false);
			break;
		case WEAPON_STATE.EQUIP:
			ShowOwn(false);
			ShowEquip(true);
			ShowLock(false);
			break;
		}
		
		m_weaponflag = weaponflag;
	}
	
	void Update(){

	}
	
	public void ShowSelect(bool flag){
		m_Select.SetActive (flag);
	}
	
	public void ShowLock(bool flag){
		m_Lock.SetActive (flag);
	}
	
	public void ShowOwn(bool flag){
		m_Own.SetActive (flag);
	}
	
	public void ShowEquip(bool flag){
		m_Equip.SetActive (flag);
	}
	
	/// <summary>
	/// 点击武器图片
	/// </summary>
	public void OnClick(){
		PanelWeaponControler.m_pIns.ItemOnClick (m_id);
	}
	
	public void ScrollToThis(){
		UIPanel panel = transform.parent.parent.GetComponent<UIPanel>();
		
		if (panel != null)
		{
			UIScrollView sv = panel.GetComponent<UIScrollView>();
			
			// The grandparent panel is moved by the negated local position of this row, which
			// brings the row to the panel's origin. Axes that cannot scroll keep their current
			// value.
			Vector3 constraint = -panel.cachedTransform.InverseTransformPoint(transform.position);
			
			if (!sv.canMoveHorizontally) constraint.x = panel.cachedTransform.localPosition.x;
			if (!sv.canMoveVertically) constraint.y = panel.cachedTransform.localPosition.y;
			// The vertical target is clamped to 97..1945 so the spring stays inside the list.
			if(constraint.y < 97) constraint.y = 97;

			if(constraint.y > 1945) constraint.y = 1945;

			SpringPanel.Begin(panel.cachedGameObject, constraint, 6);
		}
		// Selection is forwarded even when no panel is found.
		OnClick ();
	}
	
	public void SetPrompt(bool promptFlag){
		m_Prompt.SetActive (promptFlag);
	}
}
