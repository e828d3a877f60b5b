/// <summary>
/// Empty cells in value-type columns such as LifeMax make CsvData throw. Empty sound paths become
/// "".
/// </summary>
public class CharacterData {
	[CsvColumn]
	public int Id { get; set; }
	[CsvColumn]
	public string Name { get; set; }
	[CsvColumn]
	public int DefenceType { get; set; }
	[CsvColumn]
	public float LifeMax { get; set; }
	[CsvColumn]
	public float MoveSpeed { get; set; }
	/// <summary>
	/// 受击音效
	/// </summary>
	[CsvColumn]
	public string HurtSoundPath { get; set; }
	/// <summary>
	/// 攻击/尖号音效
	/// </summary>
	[CsvColumn]
	public string AttackSoundPath { get; set; }
	/// <summary>
	/// 死亡音效
	/// </summary>
	[CsvColumn]
	public string DieSoundPath { get; set; }
	/// <summary>
	/// 受到攻击的冰冻时间缩放系数
	/// </summary>
	[CsvColumn]
	public float FreezeTimeScale { get; set; }
	/// <summary>
	/// 受到冰冻的击退系数
	/// </summary>
	[CsvColumn]
	public float KnockDistanceScale { get; set; }
}
