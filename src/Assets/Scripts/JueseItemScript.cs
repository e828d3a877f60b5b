/*
 * Builds and drives one entry of a horizontal character carousel. InitData clears hero_root, puts
 * a copy of the hero prefab under it, equips the stored weapon, turns off its 2D collider, sets
 * the name label and places the entry by its index. SetHeroShow raises and animates the hero or
 * drops and freezes it, and SetCharacterState greys the sprites for LOCK or restores them when the
 * entry leaves LOCK. ScrollToThis springs the parent panel so this entry is centred and then
 * notifies PanelZhiwawaControler; a click only asks that controller to scroll by id.
 */
using UnityEngine;

public class JueseItemScript : MonoBehaviour {
	public int m_id;
	public UILabel hero_name;
	public Transform hero_root;
	
	/// <summary>
	/// heroTransform and hero stay null when the data has no prefab, and SetHeroShow and the sprite
	/// work in ChangeWeapon then do nothing.
	/// </summary>
	private Transform heroTransform;
	private HeroData m_HeroData;
	private Hero hero;

	/// <summary>
	/// Current lock state. ChangeWeapon reads it to grey newly attached weapon sprites, and
	/// SetCharacterState compares against it to detect a change out of LOCK.
	/// </summary>
	public ZhiwawaItemScript.CHARACHER_TATE m_characterflag{get;set;}

	void Start(){

	}
	
	public void InitData(int id,HeroData characterData,ZhiwawaItemScript.CHARACHER_TATE characterflag){
		m_id = id;
		m_HeroData = characterData;

		// Clearing first keeps a second InitData call from stacking a second model under the same
		// root.
		hero_root.DestroyAllChild();
		
		if(characterData.Prefab != null){
			heroTransform = (Instantiate(characterData.Prefab) as GameObject).transform;
			hero_root.AttachChild(heroTransform);
			heroTransform.localPosition = Vector3.zero;
			
			hero = heroTransform.GetComponent<Hero>();
			hero.ignoreUpdate = true;
			
			// This runs before SetCharacterState, so its LOCK check sees the flag from the
			// previous call (the enum default on the first call); the colour for the new flag is
			// applied at the end.
			ChangeWeapon(characterData.FavoriteWeaponID);
			
			BoxCollider2D collider = heroTransform.GetComponent<BoxCollider2D>();
			if(collider != null){
				collider.enabled = false;
			}
		}
		hero_name.text = characterData.Name;

		// Entries sit 250 units apart by index, so id 3 is placed at x = 750.
		transform.localPosition = new Vector3(250 * m_id,0,0);

		SetCharacterState(characterflag);
	}

	public void ScrollToThis(){
		UIPanel panel = transform.parent.parent.GetComponent<UIPanel>();
		if (panel != null)
		{
			UIScrollView scrollView = panel.GetComponent<UIScrollView>();
			// Negating the entry's position in panel space gives the panel offset that brings the
			// entry to the panel origin; an axis the scroll view cannot move keeps the panel's
			// current value.
			Vector3 constraint = -panel.cachedTransform.InverseTransformPoint(transform.position);
			
			if (!scrollView.canMoveHorizontally) constraint.x = panel.cachedTransform.localPosition.x;
			if (!scrollView.canMoveVertically)   constraint.y = panel.cachedTransform.localPosition.y;
			
			SpringPanel.Begin(panel.cachedGameObject, constraint, 6f);
			PanelZhiwawaControler.m_pIns.OnCenterCallback(gameObject);
		}
	}

	public void SetHeroShow(bool isShow){
		if(hero == null){
			return;
		}
		
		Animator animator = hero.animator;
		if(isShow){
			// The shown hero sorts at order 2 in "Characters", above hidden ones at 0; its
			// animator resumes at speed 1 and gets weaponType from the favourite weapon's
			// AnimType.
			SpriteRenderer[] srenders = heroTransform.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sr in srenders){
				sr.sortingLayerName = "Characters";
				sr.sortingOrder = 2;
			}
			
			if(animator != null){
				animator.speed = 1;
				animator.SetInteger("weaponType", DataManager.Weapons.GetObject(m_HeroData.FavoriteWeaponID).AnimType);
			}
		}else{
			SpriteRenderer[] srenders = heroTransform.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sr in srenders){
				sr.sortingLayerName = "Characters";
				sr.sortingOrder = 0;
			}
			
			if(animator != null){
				animator.speed = 0;
			}
		}
	}

	public void ChangeWeapon(int WeaponID){
		// The ID is stored even without a model, so SetHeroShow later reads the newest weapon.
		m_HeroData.FavoriteWeaponID = WeaponID;
		if(hero == null){
			return;
		}
		
		hero.AttachWeapon(WeaponID, 0);
		// A newly attached weapon's sprites have their own colour, so a locked hero's renderers
		// are all set to the 0.27 grey again.
		if (m_characterflag == ZhiwawaItemScript.CHARACHER_TATE.LOCK) {
			SpriteRenderer[] sprites = heroTransform.GetComponentsInChildren<SpriteRenderer> ();
			foreach (SpriteRenderer sprite in sprites) {
				sprite.color = new Color (0.27f, 0.27f, 0.27f);
			}
		}
	}
	
	void OnClick(){
		PanelZhiwawaControler.m_pIns.ScrollByID(m_id);
	}

	public void SetCharacterState(ZhiwawaItemScript.CHARACHER_TATE characterflag){
		// LOCK always greys. The second check restores white only on a change from LOCK to another
		// state; going from one unlocked state to another leaves the colours alone.
		if (heroTransform != null && characterflag == ZhiwawaItemScript.CHARACHER_TATE.LOCK) {
			SpriteRenderer[] sprites = heroTransform.GetComponentsInChildren<SpriteRenderer> ();
			foreach (SpriteRenderer sprite in sprites) {
				sprite.color = new Color (0.27f, 0.27f, 0.27f);
			}
		}
		if (heroTransform != null && m_characterflag == ZhiwawaItemScript.CHARACHER_TATE.LOCK && characterflag != ZhiwawaItemScript.CHARACHER_TATE.LOCK) {
			SpriteRenderer[] sprites = heroTransform.GetComponentsInChildren<SpriteRenderer> ();
			foreach (SpriteRenderer sprite in sprites) {
				sprite.color = new Color (1.0f, 1.0f, 1.0f);
			}
		}

		// Stored last, because the check above must compare against the old flag.
		m_characterflag = characterflag;
	}
}
