/// <summary>
/// A weapon upgrade step from FromId to ToId, with gold and gem costs and one-key full-upgrade
/// prices. DataManager.WeaponUpgrades keys this table by FromId, the same layout as HeroUpgrades
/// but without a description.
/// </summary>
public class WeaponUpgrades
{
    public WeaponUpgrades()
    {

    }

    [CsvColumn]
    public int FromId
    {
        get;
        set;
    }

    [CsvColumn]
    public int ToId
    {
        get;
        set;
    }

    [CsvColumn]
    public int Gold
    {
            get;
            set;
    }

    [CsvColumn]
    public int Gems
    {
            get;
            set;
    }

    [CsvColumn]
    public int OneKeyFullGold
    {
            get;
            set;
    }

    [CsvColumn]
    public int OneKeyFullGems
    {
            get;
            set;
    }

}
