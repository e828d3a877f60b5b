/// <summary>
/// No HeaderName is set, so each header must match the property name exactly. Numeric cells must
/// not be empty.
/// </summary>
public class BuyData {
	// 商品ID
	[CsvColumn]
	public int Id { get; set; }
	// 手机类型ID
	[CsvColumn]
	public int MobileType { get; set; }
	// 商品显示名字
	[CsvColumn]
	public string ShowName { get; set; }
	// 商品名字1
	[CsvColumn]
	public string Name1 { get; set; }
	// 商品名字2
	[CsvColumn]
	public string Name2 { get; set; }
	// 金币数量
	[CsvColumn]
	public int Gold { get; set; }
	// 宝石数量
	[CsvColumn]
	public int Gem { get; set; }
	// 商品价格
	[CsvColumn]
	public float Price { get; set; }
	// ios战役下的商品原始价格
	[CsvColumn]
	public float Original_Price { get; set; }
	// 理应给的奖励百分比
	[CsvColumn]
	public int OffSet { get; set; }
	// 提示标识 如：“超值” “最佳”
	[CsvColumn]
	public string ShowTip { get; set; }
	// 渠道商品排序显示X偏移量 
	[CsvColumn]
	public float LocalPosX { get; set; }
	// 渠道商品排序显示Y偏移量 
	[CsvColumn]
	public float LocalPosY { get; set; }
}
