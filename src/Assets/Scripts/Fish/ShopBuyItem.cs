/*
 * A shop entry that shows one BuyData's gold, gem, price and tip in its child labels, and opens a
 * purchase dialog with those amounts from OnClick. InitData stores the data that OnClick later
 * reads.
 */
using UnityEngine;

public class ShopBuyItem : MonoBehaviour {

	public BuyData _buyData ;

	public ShopBuyItem()
	{

	}

	public void InitData(BuyData buyData)
	{

		_buyData = buyData;

		int gold = _buyData.Gold;
		int gem = _buyData.Gem;
		// Children are matched by exact name; children with any other name are left as they are.
		for (int i = 0; i < transform.childCount; ++i) {
			
			
			GameObject child = transform.GetChild (i).gameObject;

			
			
			if (child.name.Equals ("Gold")) {

				// A zero or negative amount hides its label, so a pack with Gold 0 and Gem 50
				// shows only the gem label.
				if (gold <= 0) {
					child.SetActive (false);

				} else {
					child.SetActive (true);
					child.GetComponent<UILabel>().text = gold.ToString();
				}
				
			} else if (child.name.Equals ("Gem")) {
				
				
				if (gem <= 0) {
					child.SetActive (false);
					
				} else {
					child.SetActive (true);
					child.GetComponent<UILabel>().text = gem.ToString();
				}
			
			} else if (child.name.Equals ("Price")) {
				
				
				
				child.SetActive (true);
				
				child.GetComponent<UILabel>().text = string.Format (GlobalText.BuyPrice,_buyData.Price.ToString());

				
				
			} else if (child.name.Equals ("AdFree")) {
				
			
				
				child.SetActive (false);
				

				
			} else if (child.name.Equals ("Tip")) {
				
				
				
				child.SetActive (true);
				
				child.GetComponent<UILabel>().text = _buyData.ShowTip.ToString();
				
				
				
			}
		}
	
	}

	void OnClick()
	{
		// Reads the stored _buyData, so InitData must run before a click.
		DialogUIControl.Instance.ShowBuyGemsDialogNoXINSHOU (false,_buyData.Gold,_buyData.Gem,true,null);
	}

}
