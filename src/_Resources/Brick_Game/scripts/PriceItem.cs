/// <summary>
/// Serializable price entry pairing gold and gem amounts with a money price.
/// </summary>
[System.Serializable]
public class PriceItem
{
	public	int GoldSize;		// 金币数量
	public	int GemSize;		// 宝石数量
	public	float Money;		// 人民币价格
	
	public 	PriceItem(int goldSize, int gemSize, float moneySize)
	{
		GoldSize = goldSize;
		GemSize = gemSize;
		Money = moneySize;
	}
}
