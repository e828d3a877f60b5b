/*
 * Drives one hero portrait in a horizontal list. InitData places it 108 units per id, builds its
 * head icon and applies the lock, equip and lock-overlay state. Locked heads are tinted dark grey
 * and restored to white when unlocked. Selecting a portrait that lies too far right or left
 * springs the scroll panel so it comes back into view.
 */
using UnityEngine;

public class ZhiwawaItemScript : MonoBehaviour {
	public enum CHARACHER_TATE{
		LOCK = 1,
		UNLOCK = 2,
		NO_EQUIP = 3,
		EQUIP = 4
	}
	public GameObject m_Select;
	private int m_id;
	public Transform m_Character_Head;
	private Transform Head;
	public GameObject m_Equip;
	public GameObject m_Lock;
	public GameObject m_Prompt;

	private HeroData m_characterData;
	
	public CHARACHER_TATE m_characterflag{get;set;}
	
	void Start(){
		
	}
	
	public void InitData(int id,HeroData characterData,CHARACHER_TATE characterflag){
		m_characterData = characterData;
		m_id = id;
		ShowSelect (false);

		// Any previous head is removed, and Head is cleared so a prefab-less hero leaves no tint
		// target.
		m_Character_Head.DestroyAllChild();
		Head = null;
		if (m_characterData.HeadPrefab != null) {
			GameObject go = Instantiate(m_characterData.HeadPrefab) as GameObject ;
			Head = go.transform ;
			m_Character_Head.AttachChild(Head,true);

			foreach(UI2DSprite sp in Head.GetComponentsInChildren<UI2DSprite>()){
				// Raising each sprite's depth by 2 draws the head above the item's own sprites.
				sp.depth = sp.depth+2;
			}
		}
		// For example, id 3 sits at x = 324.
		transform.localPosition = new Vector3 (108 * id, 0, 0);

		// This runs after Head is built so that the lock tint reaches the new sprites.
		SetCharacterState (characterflag);
	}
	
	public void SetCharacterState(CHARACHER_TATE characterflag){
		if (Head != null && characterflag == CHARACHER_TATE.LOCK) {
			foreach(UI2DSprite sp in Head.GetComponentsInChildren<UI2DSprite>()){
				sp.color = new Color(0.27f,0.27f,0.27f,1.0f);
			}
		}

		// White is restored only on a change away from LOCK. The check compares against the
		// previous flag, which is why m_characterflag is updated last.
		if (Head != null && m_characterflag == CHARACHER_TATE.LOCK && characterflag != CHARACHER_TATE.LOCK) {
			foreach(UI2DSprite sp in Head.GetComponentsInChildren<UI2DSprite>()){
				sp.color = new Color(1f,1f,1f,1f);
			}
		}

		m_Equip.SetActive (characterflag == CHARACHER_TATE.EQUIP);
		m_Lock.SetActive (characterflag == CHARACHER_TATE.LOCK);
		
		m_characterflag = characterflag;
	}
	
	public void ShowSelect(bool flag){
		m_Select.SetActive (flag);

		// Selecting also scrolls, but deselecting does not.
		if (flag) ScrollToThis ();
	}
	/// <summary>
	/// 点击角色头像
	/// </summary>
	public void OnClick(){
		// The click goes through the panel's ScrollByID rather than selecting this item directly.
		PanelZhiwawaControler.m_pIns.ScrollByID (m_id);
	}
	
	private void ScrollToThis(){
		// The on-screen x is the grandparent panel's offset plus this item's x. Beyond 300 to the
		// right, or -275 to the left, the list is sprung.
		if (transform.parent.parent.transform.localPosition.x + transform.localPosition.x > 300) {
				UIPanel panel = transform.parent.parent.GetComponent<UIPanel> ();
			
				if (panel != null) {
						UIScrollView sv = panel.GetComponent<UIScrollView> ();
					
						Vector3 constraint = -panel.cachedTransform.InverseTransformPoint (transform.position);
					
						if (!sv.canMoveHorizontally)
								constraint.x = panel.cachedTransform.localPosition.x;
						if (!sv.canMoveVertically)
								constraint.y = panel.cachedTransform.localPosition.y;
						// Scrolling right aims at -188 - 108*id, but no further than -830. For
						// example, id 5 gives -728, and id 7 gives -944, which is clamped to -830.
						constraint.x = Mathf.Max (-830, -188 - 108 * m_id);
						SpringPanel.Begin (panel.cachedGameObject, constraint, 6);
				}
		} else if(transform.parent.parent.transform.localPosition.x + transform.localPosition.x < -275){
			UIPanel panel = transform.parent.parent.GetComponent<UIPanel>();
			
			if (panel != null)
			{
				UIScrollView sv = panel.GetComponent<UIScrollView>();
				
				Vector3 constraint = -panel.cachedTransform.InverseTransformPoint(transform.position);
				
				if (!sv.canMoveHorizontally) constraint.x = panel.cachedTransform.localPosition.x;
				if (!sv.canMoveVertically) constraint.y = panel.cachedTransform.localPosition.y;
				// Scrolling left aims at -188 - 108*(id-4), but no higher than -188. For example,
				// id 6 gives -404, and id 2 gives 28, which becomes -188.
				constraint.x = Mathf.Min( -188,-188 - 108*(m_id-4));
				SpringPanel.Begin(panel.cachedGameObject, constraint, 6);
			}
		}
	}

	public void SetPrompt(bool promptFlag){
		// SetActive is called only when the badge's state actually changes.
		if (promptFlag && !m_Prompt.activeSelf) {
				m_Prompt.SetActive (true);
		} else if (!promptFlag && m_Prompt.activeSelf) {
			m_Prompt.SetActive (false);
		}
	}
}
