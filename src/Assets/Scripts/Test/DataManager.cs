/*
 * A static, lazily loaded cache of the game's CSV tables. On first access, each property reads its
 * TextAsset from a Resources path under Data/ and builds a CsvData with the named key column, or
 * with no key column when the name is null. Every later call returns that same instance. The
 * attack/defence matrix is cached the same way, but level spawner tables are parsed again on every
 * request. Resources.Load returns null for a missing asset, so a wrong path shows up as a
 * NullReferenceException on the first read of that table.
 */
using UnityEngine;

public static class DataManager
{
        /// <summary>
        /// Backing caches; each stays null until its property is first read, and nothing in this
        /// class clears them afterwards.
        /// </summary>
        private static CsvData<WeaponData> _weapons;
        private static CsvData<WeaponUpgrades> _weaponUpgrades;
        private static CsvData<HeroUpgrades> _heroUpgrades;
       
        private static CsvData<HeroData> _heroes;
        private static CsvData<ZombieData> _zombies;
        private static CsvData<AchievementData> _achievements;

        private static CsvData<DailyData> _dailyDatas;
        private static CsvData<ItemData> _itemDatas;
        private static CsvData<BuyData> _buyDatas;

        private static CsvData<GuideData> _guideDatas;
        private static CsvData<LevelData> _levels;
        private static CsvData<LevelRewardData> _levelRewards;
        private static CsvData<SlotData> _slotDatas;
        private static CsvData<GiftData> _giftDatas;
        private static CsvData<DailyAwardsData> _dailyAwardsDatas;
        private static CsvData<EndSlotData> _endSlotDatas;
        private static CsvData<StreetData> _streetDatas;
       
        /// <summary>
        /// Jagged matrix indexed [attackType][defenceType], parsed once on the first lookup.
        /// </summary>
        private static float[][] _attackDefenceFactors;

        public static CsvData<WeaponData> Weapons
        {
            get
            {
                // The first access pays the cost of loading and parsing; later reads reuse the
                // parsed table.
                if (_weapons == null)
                    _weapons = new CsvData<WeaponData>(Resources.Load<TextAsset>("Data/Weapons").text, "Id");
                return _weapons;
            }
        }

        public static CsvData<WeaponUpgrades> WeaponUpgrades
        {
            get
            {
                // Upgrade tables are keyed by FromId rather than Id, matching their row type.
                if (_weaponUpgrades == null)
                    _weaponUpgrades = new CsvData<WeaponUpgrades>(Resources.Load<TextAsset>("Data/WeaponUpgrades").text, "FromId");
                return _weaponUpgrades;
            }
        }

        public static CsvData<HeroUpgrades> HeroUpgrades
        {
            get
            {
                if (_heroUpgrades == null)
                    _heroUpgrades = new CsvData<HeroUpgrades>(Resources.Load<TextAsset>("Data/HeroUpgrades").text, "FromId");
                return _heroUpgrades;
            }
        }

        public static CsvData<HeroData> Heroes
        {
            get
            {
                if (_heroes == null)
                    _heroes = new CsvData<HeroData>(Resources.Load<TextAsset>("Data/Heroes").text, "Id");
                return _heroes;
            }
        }

        public static CsvData<ZombieData> Zombies
        {
            get
            {
                if (_zombies == null)
                    _zombies = new CsvData<ZombieData>(Resources.Load<TextAsset>("Data/Zombies").text, "Id");
                return _zombies;
            }
        }

        public static CsvData<AchievementData> Achievements
        {
            get
            {
                if (_achievements == null)
                    _achievements = new CsvData<AchievementData>(Resources.Load<TextAsset>("Data/Achievement").text, "Id");
                return _achievements;
            }
        }

        public static CsvData<DailyData> DailyDatas
        {
            get
            {
                if (_dailyDatas==null)
                    _dailyDatas = new CsvData<DailyData>(Resources.Load<TextAsset>("Data/Daily").text, "Id");
                return _dailyDatas;
            }
        }

        public static CsvData<ItemData> ItemDatas
        {
            get
            {
                if (_itemDatas == null)
                    _itemDatas = new CsvData<ItemData>(Resources.Load<TextAsset>("Data/Item").text, "Id");
                return _itemDatas;
            }
        }

        public static CsvData<BuyData> BuyDatas
        {
            get
            {
                if (_buyDatas == null)
                    _buyDatas = new CsvData<BuyData>(Resources.Load<TextAsset>("Data/Buy").text, null);
                return _buyDatas;
            }
        }

        public static CsvData<GuideData> GuideDatas
        {
            get
            {
                if (_guideDatas == null)
                    _guideDatas = new CsvData<GuideData>(Resources.Load<TextAsset>("Data/Guide").text, "Id");
                return _guideDatas;
            }
        }

        public static CsvData<LevelData> Levels
        {
            get
            {
                if (_levels == null)
                    _levels = new CsvData<LevelData>(Resources.Load<TextAsset>("Data/Levels").text, "Id");
                return _levels;
            }
        }

        public static CsvData<LevelRewardData> LevelRewads
        {
            get
            {
                if (_levelRewards == null)
                    _levelRewards = new CsvData<LevelRewardData>(Resources.Load<TextAsset>("Data/LevelRewards").text, null);
                return _levelRewards;
            }
        }

        public static CsvData<SlotData> SlotDatas
        {
            get
            {
                if (_slotDatas == null)
                    _slotDatas = new CsvData<SlotData>(Resources.Load<TextAsset>("Data/Slot").text, null);
                return _slotDatas;
            }
        }

        public static CsvData<GiftData> GiftDatas
        {
            get
            {
                if (_giftDatas == null)
                    _giftDatas = new CsvData<GiftData>(Resources.Load<TextAsset>("Data/Gift").text, "Id");
                return _giftDatas;
            }
        }

        public static CsvData<DailyAwardsData> DailyAwardsDatas
        {
            get
            {
                if (_dailyAwardsDatas == null)
                    _dailyAwardsDatas = new CsvData<DailyAwardsData>(Resources.Load<TextAsset>("Data/DailyAwards").text, "Id");
                return _dailyAwardsDatas;
            }
        }

        public static CsvData<EndSlotData> EndSlotDatas
        {
            get
            {
                if (_endSlotDatas == null)
                    _endSlotDatas = new CsvData<EndSlotData>(Resources.Load<TextAsset>("Data/EndSlot").text, null);
                return _endSlotDatas;
            }
        }

        public static CsvData<StreetData> StreetDatas
        {
            get
            {
                if (_streetDatas == null)
                    _streetDatas = new CsvData<StreetData>(Resources.Load<TextAsset>("Data/Street").text, null);
                return _streetDatas;
            }
        }

        public static float GetAttackDefenceFactor(int attackType, int defenceType)
        {
            if (_attackDefenceFactors == null)
                _attackDefenceFactors = CsvData<float>.ParseMatrix(Resources.Load<TextAsset>("Data/AttackDefenceFactors").text, 1, 1);
            return _attackDefenceFactors[attackType][defenceType];
        }

        public static CsvData<LevelSpawnerData> GetLevelSpawners(int levelID)
        {
            // Not cached: every call loads and parses the file again, so levelID 3 reads
            // Data/Level/Level3 each time. Callers should keep the result.
            return new CsvData<LevelSpawnerData>(Resources.Load<TextAsset>("Data/Level/Level" + levelID).text, null);
        }

    public static BuyData GetBuyDataByID(int id)
    {
        int MobileType = 1;
        // Falls back to type 1 when PGIAPManager.sharedInstance is null.
        if (PGIAPManager.sharedInstance != null) MobileType = PGIAPManager.sharedInstance.MobileType;
        // Returns the first row matching both MobileType and id, or null when none matches.
        BuyData data = DataManager.BuyDatas.Objects.Find(o => o.MobileType == MobileType && o.Id == id);
        return data;
    }
}
