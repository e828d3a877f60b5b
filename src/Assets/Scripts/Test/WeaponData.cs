/*
 * Weapon row, loaded by DataManager.Weapons keyed by Id. It covers display order and name,
 * animation and attack type, ammo and cooldown, range, damage bounds and on-hit effects, and
 * bullet settings. It also holds prefab and sound paths, display stats, and unlock and purchase
 * costs. Only IconPrefab is typed as a GameObject resource with a path prefix; the other prefab
 * and sound columns stay strings. Damage is computed rather than read from a column, and it rolls
 * a new value on every read.
 */
using System;
using UnityEngine;

public class WeaponData 
{
  

        public WeaponData()
        {

        }
        [CsvColumn]
        public int Id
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
        [CsvColumn]
        public string Name
        {
                get;
                set;
        }

        [CsvColumn]
        public int AnimType
        {
                get;
                set;
        }

        /// <summary>
        /// If passed to DataManager.GetAttackDefenceFactor as attackType, it must be a valid row
        /// index of that matrix.
        /// </summary>
        [CsvColumn]
        public int AttackType
        {
            get;
            set;
        }

        [CsvColumn]
        public int AmmoCapacity
        {
                get;
                set;
        }

        [CsvColumn]
        public float Cooldown
        {
            get;
            set;
        }

        [CsvColumn]
        public float RangeX
        {
            get;
            set;
        }

        [CsvColumn]
        public float RangeY
        {
            get;
            set;
        }

        /// <summary>
        /// DamageMin and DamageMax bound the random roll in Damage below.
        /// </summary>
        [CsvColumn]
        public float DamageMin
        {
            get;
            set;
        }

        [CsvColumn]
        public float DamageMax
        {
            get;
            set;
        }

        [CsvColumn]
        public float FreezingTime
        {
            get;
            set;
        }

        [CsvColumn]
        public float Knockback
        {
            get;
            set;
        }

        [CsvColumn]
        public float Piercing
        {
            get;
            set;
        }
            [CsvColumn]
            public float Attenuation
            {
                    get;set;
            }
        
        [CsvColumn]
        public bool TriggerFireByAnimation
        {
            get;
            set;
        }

        [CsvColumn]
        public float BulletsSpeed
        {
                get;
                set;
        }

        [CsvColumn]
        public float BulletsMaxRange
        {
            get;
            set;
        }

        [CsvColumn]
        public string BulletPrefab
        {
                get;
                set;
        }


        [CsvColumn]
        public string BulletLinePrefab
        {
                get;
                set;
        }

        [CsvColumn]
        public string HitEffectPrefab
        {
                get;
                set;
        }

        [CsvColumn]
        public string PrefabName
        {
                get;
                set;
        }

        /// <summary>
        /// The attribute adds PathPrefix Prefab/Weapons/UI/ and IsResource, unlike the string
        /// prefab columns above.
        /// </summary>
        [CsvColumn(PathPrefix = "Prefab/Weapons/UI/", IsResource = true)]
        public GameObject IconPrefab
        {
                get;
                set;
        }

        [CsvColumn]
        public string FireSoundPath
        {
                get;
                set;
        }

        [CsvColumn]
        public string EquipSoundPath
        {
            get;
            set;
        }

        [CsvColumn]
        public string HitSoundPath
        {
                get;
                set;
        }

        [CsvColumn]
        public string OutOfAmmoSoundPath
        {
                get;
                set;
        }

		/// <summary>
		/// Integer display values, kept separate from the float combat columns above.
		/// </summary>
		[CsvColumn]
		public int DisplayRate
		{
			get;
			set;
		}
		[CsvColumn]
		public int DisplayRange
		{
			get;
			set;
		}
		[CsvColumn]
		public int DisplayAttack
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
        /// Spelled PriceGems here, while HeroData's matching column is PriceGem.
        /// </summary>
        [CsvColumn]
        public int PriceGems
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

        [CsvColumn]
        public string WeaponDescribe
        {
                get;
                set;
        }

        /// <summary>
        /// Has no CsvColumn attribute and only a getter.
        /// </summary>
        public float Damage
        {
            get
            {
                // Unity's float Random.Range includes both ends. With DamageMin 10 and DamageMax
                // 20, each read returns a value from 10 to 20, so read it once per hit and reuse
                // that value.
                return UnityEngine.Random.Range(DamageMin, DamageMax);
            }
        }
}
