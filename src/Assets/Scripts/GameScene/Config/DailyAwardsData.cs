/// <summary>
/// Adds a CsvColumn-mapped Text property, which CsvData fills from a Text column.
/// </summary>
public class DailyAwardsData : SlotData {
	[CsvColumn]
	public string Text { get; set; }
}
