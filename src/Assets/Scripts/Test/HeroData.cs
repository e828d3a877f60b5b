/*
 * Hero row type, loaded by DataManager.Heroes keyed by Id. It extends CharacterData with a weapon
 * path prefix, display ordering and display stats, armor, unlock and purchase costs, and fragment
 * totals. It also adds a favorite weapon with a buff, and talent text with a skill parameter. Two
 * columns are typed as GameObject and flagged as resources instead of holding path strings.
 */
using UnityEngine;

public class HeroData : CharacterData
{
    public HeroData()
    {

    }

    [CsvColumn]
    public string WeaponPathPrefix
    {
        get;
        set;
    }

    [CsvColumn]
	public int DisplayIndex
	{
		get;
		set;
	}

    /// <summary>
    /// The attribute names the header PrefabHeadPath and sets IsResource, and the property holds a
    /// GameObject, not the path text.
    /// </summary>
    [CsvColumn(HeaderName = "PrefabHeadPath", IsResource = true)]
       public GameObject HeadPrefab
       {
               get;
               set;
       }

    [CsvColumn(HeaderName = "PrefabPath", IsResource = true)]
    public GameObject Prefab
    {
            get;
            set;
    }

    [CsvColumn]
    public int Armor
    {
        get;
        set;
    }
   
    [CsvColumn]
    public int UnlockLevel
    {
        get;
        set;
    }

    [CsvColumn]
    public int UnlockGold
    {
        get;
        set;
    }

    [CsvColumn]
    public int UnlockGems
    {
        get;
        set;
    }

    [CsvColumn]
    public int PriceGold
    {
        get;
        set;
    }

    /// <summary>
    /// Spelled PriceGem here, while WeaponData uses PriceGems for its matching column.
    /// </summary>
    [CsvColumn]
    public int PriceGem
    {
            get;
            set;
    }

    [CsvColumn]
    public int PriceMoney
    {
            get;
            set;
    }
	/// <summary>
	/// The Display columns are integers kept apart from the stats they sit beside, such as Armor.
	/// </summary>
	[CsvColumn]
	public int DisplayHealth
	{
		get;
		set;
	}
	[CsvColumn]
	public int DisplaySpeed
	{
		get;
		set;
	}
	[CsvColumn]
	public int DisplayArmor
	{
		get;
		set;
	}
	[CsvColumn]
	public int DisplayOverall
	{
		get;
		set;
	}

        [CsvColumn]
        public int FragmentTotal
        {
                get;set;
        }

        [CsvColumn]
        public int FragmentExchangePrice
        {
                get;set;
        }

        [CsvColumn]
        public int FavoriteWeaponID
        {
                get;set;
        }

        [CsvColumn]
        public float WeaponBuff
        {
                get;set;
        }

        [CsvColumn]
        public string TalentName
        {
                get;set;
        }

        [CsvColumn]
        public string TalentText
        {
                get;set;
        }

        [CsvColumn]
        public float SkillParameter
        {
                get;set;
        }

}
