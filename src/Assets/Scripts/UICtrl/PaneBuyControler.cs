/*
 * Fills the shop's general box with eight purchase boxes for buy IDs 1 through 8. Each box is
 * positioned from its BuyData and then handed that data.
 */
using UnityEngine;

public class PaneBuyControler : MonoBehaviour {

	public static PaneBuyControler m_pIns;
	public Transform m_GeneralBox;
	public GameObject buyBoxPrefab;
	public GameObject buyBoxBigPrefab;

	// Use this for initialization
	void Start () {
		m_pIns = this;
		m_GeneralBox.DestroyAllChild();

		GameObject box;
		Transform tf;

		for(int i=1;i<9;i++) {
			BuyData data = DataManager.GetBuyDataByID(i);
			// IDs 7 and 8 use the big prefab; IDs 1 to 6 use the normal one.
			if(i>6) {
				box = Instantiate(buyBoxBigPrefab) as GameObject;
			}
			else {
				box = Instantiate(buyBoxPrefab) as GameObject;
			}
			
			tf = box.transform;
			tf.parent = m_GeneralBox;
			tf.localScale = Vector3.one;
			tf.localRotation = Quaternion.identity;
			tf.localPosition = new Vector3(data.LocalPosX,data.LocalPosY);
			box.GetComponent<ShopBuyItem>().InitData(data);
		}
	}
}
