/// <summary>
/// Row of tasks.csv filled by CsvData; Progress has no CsvColumn attribute, so parsing never sets
/// it and it starts at 0.
/// </summary>
public class AchievementData {
	// tasks.csv
	[CsvColumn]
	public int Id { get; set; }
	[CsvColumn]
	public int Category { get; set; }
	[CsvColumn]
	public string Name { get; set; }
	[CsvColumn]
	public int Target { get; set; }
	[CsvColumn]
	public string Explain { get; set; }
	[CsvColumn]
	public int RewardGold { get; set; }
	[CsvColumn]
	public int RewardGems { get; set; }
	
	public int Progress { get; set; }
}
