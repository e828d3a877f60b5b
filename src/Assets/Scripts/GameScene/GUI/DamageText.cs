/*
 * Shows a pooled damage number on the UI layer. Show borrows a label from PoolManager and Init
 * sets its text and position. Update holds the label still for the first half of duration, then
 * drifts it, and Die returns it to the pool. Unlike DamageOuch, any number of labels may be shown
 * at once.
 */
using UnityEngine;

public class DamageText : MonoBehaviour {
	
	public UILabel _uiLable;
	private float dx;
	private float timer;
	public float duration = 1;
	private string prefabPath;
	
	// Use this for initialization
	void Start () {
		gameObject.layer = BattleScene.Instance.uiCamera.gameObject.layer;
	}
	
	void Init(int damage, Vector3 pos)
	{
		timer = 0;
		dx = Random.Range(-1.0f,1.0f)/2.4f;
		transform.parent = BattleScene.Instance.uiCamera.transform.parent;
		_uiLable.text = damage.ToString();
		pos.z = 0;
		if (Camera.main.transform.localPosition.x > 0) {
			pos.x -= Camera.main.transform.localPosition.x;
		}
		// Same mapping as DamageOuch but without the random offset; for example, (2.4, 1.2)
		// becomes (1, 0.5).
		pos /= 2.4f;
		transform.position = pos;
		transform.localScale = Vector3.one;
		prefabPath = "Prefab/Effect/DamageText";
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= duration)
		{
			Die();
		}
		else if(timer > duration/2)
		{
			// In the second half the label rises 1 unit per second and moves sideways by dx, which
			// is within about ±0.42; with duration 1 it rises about 0.5 units.
			transform.Translate(dx*Time.deltaTime,Time.deltaTime,0);
		}
	}
	
	public void Die()
	{
		timer = 0;
		PoolManager.Instance.ReturnResource(prefabPath,gameObject);
	}
	
	public static GameObject Show(int damage, Vector3 pos)
	{
		GameObject damageText = PoolManager.Instance.BorrowResource(PoolManager.DamageTextFilePath);
		damageText.GetComponent<DamageText>().Init(damage, pos);
		return damageText;
	}
}
