/// <summary>
/// Declares shared game enums as plain value lists with no behavior; only Item_Type and MedalPanel
/// set explicit numbers.
/// </summary>
public enum Version
{
	EN,
	CH
}

public enum ZombieAttackMode {
    Static,
    Free,
    Passive,
    Attacking,
    Guard,
    Melee,
}

public enum Gender {
	UNKNOW,
	MALE,
	FEMALE
}

public enum Item_Type
{
	Gold = 0,
	Gem = 1,
	CharacterFragment = 2,
	WeaponFragment = 3,
	Medical = 4,
	Grenade = 5,
	Character = 6,
	Weapon = 7,
	TJL = 8
}

public enum MedalPanel
{
	ACHIEVEMENT = 0,
	DAILY = 1
}
