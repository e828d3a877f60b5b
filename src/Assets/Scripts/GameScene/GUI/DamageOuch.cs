/*
 * Shows a pooled hit effect on the UI layer, one at a time. ShowOuch returns null while the static
 * ouchFlag is set. InitOuch sets the flag and places the effect, and Update calls Die after
 * duration seconds to return it to PoolManager and clear the flag.
 */
using UnityEngine;

public class DamageOuch : MonoBehaviour {
	public static bool ouchFlag = false;

	private float dx;
	private float timer;
	private string prefabPath;
	public float duration = 1;

	// Use this for initialization
	void Start () {
		gameObject.layer = BattleScene.Instance.uiCamera.gameObject.layer;
	}
	
	void InitOuch(Vector3 pos)
	{
		ouchFlag = true;
		timer = 0;
		dx = Random.Range(-1.0f,1.0f);
		transform.parent = BattleScene.Instance.uiCamera.transform.parent;


		pos.z = 0;
		if (Camera.main.transform.localPosition.x > 0) {
			pos.x -= Camera.main.transform.localPosition.x;
		}
		// dx, in the range -1 to 1, shifts x and y by up to 0.25 before scaling; for example, pos
		// (2.4, 0) with dx 0 ends at (1, 0).
		pos = (pos + new Vector3(dx,dx)/4)/2.4f;
		transform.position = pos;
		transform.localScale = Vector3.one;
		prefabPath = "Prefab/Effect/DamageOuch";
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= duration)
		{
			Die();
		}
	}
	
	public void Die()
	{
		timer = 0;
		PoolManager.Instance.ReturnResource(prefabPath,gameObject);
		ouchFlag = false;
	}
	public static GameObject ShowOuch(Vector3 pos)
	{
		if (ouchFlag) {
			return null;
		}
		GameObject damageOuch = PoolManager.Instance.BorrowResource(PoolManager.DamageOuchFilePath);
		damageOuch.GetComponent<DamageOuch>().InitOuch(pos);

        return damageOuch;
	}
}
