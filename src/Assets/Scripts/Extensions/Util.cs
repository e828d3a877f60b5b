/*
 * Helpers for formatting numbers and times, decoding item IDs, pricing items, and granting items
 * into the shared GameRunningData singleton. IDs below 100 are base IDs. Larger IDs keep the base
 * ID in the hundreds and above and an upgrade step in the last two digits. GetItem handles
 * rewards: it updates the singleton, may show a dialog, then saves. For weapons it calls
 * EquipWeapon, which first uses RemoveWeapon to clear a slot holding the same base weapon.
 */
using UnityEngine;

public static class Util
{
    public static int RandomSign
    {
        get
        {
            // Random.value lies in [0, 1], so each sign comes up about half the time.
            return Random.value < 0.5 ? -1 : 1;
        }
    }

    public static string ToPercentage(float f)
    {
        // The small offset lifts values sitting just below a whole percent before the int cast
        // truncates, e.g. 0.5 gives "50%" and 0.999 gives "99%".
        return (int)((f + 0.0001f) * 100f) + "%";
    }

    public static string ToTimeMinutes(float seconds)
    {
        // The int cast drops the fractional second, so 125.7 gives "02:05". D2 only sets a minimum
        // width, so 6000 seconds or more prints three minute digits.
        int minute = (int)seconds / 60;
        int second = (int)seconds % 60;
        return string.Format("{0:D2}:{1:D2}", minute, second);
    }

    public static string NumToString(int x)
    {
        string[] _string = new string[]{
            "零",
            "一",
            "二",
            "三",
            "四",
            "五",
            "六",
            "七",
            "八",
            "九",
            "十"
        };
        // Only 0 through 10 have entries; larger values return an empty string.
        if (x < _string.Length)
            return _string[x];
        else
            return string.Empty;
    }

    /// <summary>
    /// Gets the original item ID.
    /// </summary>
    /// <returns>Original ID.</returns>
    /// <param name="currentID">Current ID.</param>
    public static int GetOriginalID(int currentID)
    {
        if (currentID > 0 && currentID < 100)
        {
            return currentID;
        }
        else if (currentID > 100)
        {
            // Upgraded IDs drop their last two digits, e.g. 1203 gives 12.
            return currentID / 100;
        }
        else
        {
            // Zero, negative IDs and exactly 100 end up here.
            Debug.LogError("Error ID" + currentID);
            return -1;
        }
    }

    public static int GetWeaponHeroLevelID(int currentID)
    {
        if (currentID > 0 && currentID < 100)
        {
            return 1;
        }
        else if (currentID > 100)
        {
            // The last two digits count upgrades from level 1, e.g. 1203 gives 4 and 1200 gives 1.
            return currentID % 100 + 1;
        }
        else
        {
            Debug.LogError("Error ID" + currentID);
            return -1;
        }
    }

    /// <summary>
    /// Gets the level by level data id.
    /// </summary>
    /// <returns>The level.</returns>
    /// <param name="currentID">Current ID.</param>
    public static int GetLevel(int currentID)
    {
        // Unlike GetWeaponHeroLevelID, any ID below 100, including zero or negative ones, gives
        // level 1 without logging; 1202 gives 3.
        return currentID < 100 ? 1 : currentID % 100 + 1;
    }

    public static int GetTJLDegree(int levelID)
    {
        // Returns the last decimal digit, e.g. 1203 gives 3.
        return levelID % 10;
    }

    /// <summary>
    /// Determines whether the player can afford the specified price.
    /// </summary>
    /// <returns><c>true</c> if the player has enough gold and gems; otherwise, <c>false</c>.</returns>
    /// <param name="Gold">Gold.</param>
    /// <param name="Gem">Gems.</param>
    public static bool CanBuy(int Gold, int Gem)
    {
        // Both balances must cover the price; an exact match counts as affordable.
        return !(GameRunningData.Instance.GoldSize < Gold ||
            GameRunningData.Instance.GemSize < Gem);
    }

    public static BuyData GetBuyDataByGoldOrGem(int Gold, int Gem, bool constFlag = false)
    {
        if (!constFlag)
        {
            // By default the price becomes the shortfall, e.g. a 500 gold price with 200 held
            // leaves 300. If the balance already covers a gold price, Gold drops to zero or below
            // and the loop then compares the unchanged Gem instead.
            if (Gold > 0)
                Gold -= GameRunningData.Instance.GoldSize;
            else
                Gem -= GameRunningData.Instance.GemSize;
        }
        // Scans buy entries 1 to 8 in order and returns the first whose amount of the chosen
        // currency covers the need.
        for (int i = 1; i <= 8; i++)
        {
            var iter = DataManager.GetBuyDataByID(i);
            if (Gold > 0)
            {
                if (Gold <= iter.Gold)
                    return iter;
            }
            else
            {
                if (Gem <= iter.Gem)
                    return iter;
            }
        }
        // When no entry is large enough, entry 8 is the gold fallback and entry 7 the gem
        // fallback.
        if (Gold > 0)
            return DataManager.GetBuyDataByID(8);
        else
            return DataManager.GetBuyDataByID(7);
    }

    /// <summary>
    /// Gets the weapon price.
    /// </summary>
    /// <returns>The weapon price.</returns>
    /// <param name="_weapon">Weapon data.</param>
    public static PriceItem GetWeaponPrice(WeaponData _weapon)
    {
        PriceItem _weaponPrice = new PriceItem(0, 0, 0.0f);
        // While the current level is below the unlock level, the unlock costs plus the real-money
        // price apply; afterwards only the regular price applies, with Money 0.
        if (_weapon.UnlockLevel > GameRunningData.Instance.CurrLevel)
        {
            _weaponPrice.GoldSize = _weapon.UnlockGold;
            _weaponPrice.GemSize = _weapon.UnlockGems;
            _weaponPrice.Money = _weapon.PriceMoney;
        }
        else
        {
            _weaponPrice.GoldSize = _weapon.PriceGold;
            _weaponPrice.GemSize = _weapon.PriceGems;
            _weaponPrice.Money = 0;
        }
        return _weaponPrice;
    }

    /// <summary>
    /// Gets the hero price.
    /// </summary>
    /// <returns>The hero price.</returns>
    /// <param name="_hero">Hero data.</param>
    public static PriceItem GetHeroPrice(HeroData _hero)
    {
        PriceItem _heroPrice = new PriceItem(0, 0, 0.0f);
        if (_hero.UnlockLevel > GameRunningData.Instance.CurrLevel)
        {
            _heroPrice.GoldSize = _hero.UnlockGold;
            _heroPrice.GemSize = _hero.UnlockGems;
            _heroPrice.Money = _hero.PriceMoney;
        }
        else
        {
            _heroPrice.GoldSize = _hero.PriceGold;
            _heroPrice.GemSize = _hero.PriceGem;
            _heroPrice.Money = 0;
        }
        return _heroPrice;
    }

    /// <summary>
    /// Gets the current time
    /// </summary>
    public static int GetCurrentTime()
    {
        // Returns the date as an eight-digit year-month-day integer, so later days compare
        // greater; the local clock is used only when no ServerTime instance exists.
        if (ServerTime.m_pIns == null)
            return int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
        else
            return int.Parse(ServerTime.m_pIns.GetTime().ToString("yyyyMMdd"));
    }

    //获取道具
    public static void GetItem(Item_Type type, int ExtraData, int Num, bool showDialog = true)
    {
        // A zero amount returns before any change, dialog or save.
        if (Num == 0) return;
        switch (type)
        {
            case Item_Type.Gold:
                GameRunningData.Instance.GoldSize += Num;
                AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f);
                break;
            case Item_Type.Gem:
                GameRunningData.Instance.GemSize += Num;
                AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
                break;
            case Item_Type.Medical:
                GameRunningData.Instance.MedicalCount += Num;
                AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
                break;
            case Item_Type.Grenade:
                GameRunningData.Instance.GrenadesCount += Num;
                AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
                break;
            case Item_Type.WeaponFragment:
                // For fragments ExtraData is the target weapon or hero ID and Num the count.
                FragmentUtils.AddFragment(Fragment_Type.Weapon, ExtraData, Num);
                break;
            case Item_Type.CharacterFragment:
                FragmentUtils.AddFragment(Fragment_Type.Hero, ExtraData, Num);
                break;
            case Item_Type.Character:
                // Characters and weapons take their ID from ExtraData and ignore Num. An owned one
                // returns early, with no dialog or save.
                if (GameRunningData.Instance.CharactersBuyFlag.Contains(ExtraData))
                    return;

                GameRunningData.Instance.CharactersBuyFlag.Add(ExtraData);
                // A newly granted character also becomes the selected hero.
                GameRunningData.Instance.HeroId = ExtraData;
                break;
            case Item_Type.Weapon:
                if (GameRunningData.Instance.WeaponsBuyFlag.Contains(ExtraData))
                    return;

                GameRunningData.Instance.WeaponsBuyFlag.Add(ExtraData);
                EquipWeapon(ExtraData);
                // Only base IDs below 100 count toward the weapon-ownership achievement.
                if(ExtraData < 100)
                    GameRunningData.Instance.AchievementWeaponOwn ++;
                break;
            case Item_Type.TJL:
                GameRunningData.Instance.TJLSize += Num;
                break;
            default:
                // Unknown types return without a dialog or save.
                return;
        }
        if (showDialog)
        {
            SimpleDialog.Instance.ShowItem(type, ExtraData, Num);
        }
        GameRunningData.Save();
    }

    public static void RemoveWeapon(int weaponID)
    {
        // Clears only the first slot holding the same base weapon, so 1203 matches an equipped 12;
        // empty slots and weapon ID 0 are skipped.
        for (int index = 0; index < 3; ++index)
        {
            if (GameRunningData.Instance.Weapons[index] != null && 
                GameRunningData.Instance.Weapons[index].WeaponId != 0 && 
                GetOriginalID(GameRunningData.Instance.Weapons[index].WeaponId) == GetOriginalID(weaponID))
            {
                GameRunningData.Instance.Weapons[index] = null;
                break;
            }
        }
    }

    /// <summary>
    /// Puts the weapon in slot 0 and shifts existing weapons right until an empty slot takes the
    /// carried one. [A, B, empty] becomes [X, A, B], and [A, B, C] becomes [X, A, B] with C
    /// dropped. The gap RemoveWeapon leaves stops the shift there.
    /// </summary>
    public static void EquipWeapon(int weaponID)
    {
        RemoveWeapon(weaponID);

        int tempID = weaponID;
        int temp;
        for (int index = 0; index < 3; ++index)
        {
            if (tempID == -1)
                return;

            if (GameRunningData.Instance.Weapons[index] != null && GameRunningData.Instance.Weapons[index].WeaponId != 0)
            {
                temp = GameRunningData.Instance.Weapons[index].WeaponId;
                // Shifted weapons are recreated with Ammo 100 rather than moved, so earlier ammo
                // is not kept.
                GameRunningData.Instance.Weapons[index] = 
                    new BattleWeapon()
                    { 
                        WeaponId = tempID, 
                        Ammo = 100
                    };
                tempID = temp;
            }
            else
            {
                GameRunningData.Instance.Weapons[index] = 
                    new BattleWeapon()
                    { 
                        WeaponId = tempID, 
                        Ammo = 100
                    };
                // A carry of -1 ends the loop at the next slot.
                tempID = -1;
            }
        }
    }
}
