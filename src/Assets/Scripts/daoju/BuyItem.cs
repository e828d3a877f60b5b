/*
 * Runs a shop button for a consumable: item 1 buys 10 medical kits for 30 gems and item 2 buys 10
 * grenades for 50 gems. In the Battle scene a click only saves. When gems are short, the starter
 * gift is offered until LuckyGiftIsBuy is set, and the buy-gems dialog after that. After any
 * outcome the button label and the shop and game gold/gem displays are refreshed, then the data is
 * saved.
 */
using UnityEngine;

public class BuyItem : MonoBehaviour {

	public int m_ItemID;

	void OnEnable () {
		RefreshUI();
	}
	
	public void OnClick () {
		
		if(Application.loadedLevelName.Equals("Battle")){
			GameRunningData.Save ();
			return;
		}
		int priceGold = 0;
		int priceGem = 10;
		switch (m_ItemID) {
		case 1:
			priceGold = 0;
			priceGem = 30;
			if (!Util.CanBuy (priceGold, priceGem)) {
				if(!GameRunningData.Instance.LuckyGiftIsBuy){
					GiftUIControl.Instance.ShowXINSHOU();
				}else{
					DialogUIControl.Instance.ShowBuyGemsDialogNoXINSHOU(true, priceGold, priceGem, false);
				}
			} else {
				GameRunningData.Instance.GemSize -= priceGem;
				Util.GetItem(Item_Type.Medical, 0, 10, true);
			}
			break;
		case 2:
			priceGold = 0;
			priceGem = 50;
			// During the guide step in zone 3 the player gets one grenade for free, with no gem
			// check.
			if(GuideUIControler.m_pIns.currGuide != null && GuideUIControler.m_pIns.currGuide.ZoneId == 3){
				Util.GetItem(Item_Type.Grenade, 0, 1, true);
			}else
			if (!Util.CanBuy (priceGold, priceGem)) {
				if(!GameRunningData.Instance.LuckyGiftIsBuy){
					GiftUIControl.Instance.ShowXINSHOU();
				}else{
					DialogUIControl.Instance.ShowBuyGemsDialogNoXINSHOU(true, priceGold, priceGem, false);
				}
			} else {
				GameRunningData.Instance.GemSize -= priceGem;
				Util.GetItem(Item_Type.Grenade, 0, 10, true);
			}
			break;
		}

		// Runs after every case, including a failed purchase and an unknown ID.
		RefreshUI ();
		GameRunningData.Save ();
	}

	public void RefreshUI () {
		switch (m_ItemID) {
		case 1:
			// The first UILabel among the children shows the owned count for this item.
			if (GetComponentInChildren<UILabel> () != null) {
				GetComponentInChildren<UILabel> ().text = GameRunningData.Instance.MedicalCount.ToString ();
			}
			break;
		case 2:
			if (GetComponentInChildren<UILabel> () != null) {
				GetComponentInChildren<UILabel> ().text = GameRunningData.Instance.GrenadesCount.ToString ();
			}
			break;
		}
		
		// Each money display is refreshed only if its singleton exists in the current scene.
		if(ShopUIControler.m_pIns != null){
			ShopUIControler.m_pIns.RefreshGoldAndGem();
		}
		
		if(GameUIControler.m_pIns != null){
			GameUIControler.m_pIns.RefreshGoldAndGem();
		}
	}

}
