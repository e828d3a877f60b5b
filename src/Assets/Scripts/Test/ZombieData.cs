/*
 * Zombie row, loaded by DataManager.Zombies keyed by Id. It extends CharacterData with gold, view
 * and attack ranges, attack interval and damage, and sound, bullet, remains, prefab and armor
 * paths. It also adds a level-control flag, a death delay and a prefab scale. Explosive reuses
 * several of these columns as its blast settings.
 */
using UnityEngine;

public class ZombieData : CharacterData
{
        public ZombieData()
        {

        }

        [CsvColumn]
        public int Gold
        {
                get;
                set;
        }

        [CsvColumn]
		public float ViewRange
		{
			get;
			set;
		}

        /// <summary>
        /// Explosive.InitData turns AttackRangeX and AttackRangeY into the half-widths of its blast
        /// ellipse.
        /// </summary>
        [CsvColumn]
        public float AttackRangeX
        {
            get;
            set;
        }

        [CsvColumn]
        public float AttackRangeY
        {
            get;
            set;
        }

        /// <summary>
        /// Explosive uses this column as its hero damage multiplier, where 0 spares the hero.
        /// </summary>
        [CsvColumn]
        public float AttackInterval
        {
            get;
            set;
        }

        /// <summary>
        /// Explosive treats a value of 1 or less as a fraction of the target's lifeMax, and a
        /// larger value as flat points.
        /// </summary>
        [CsvColumn]
        public float Damage
        {
            get;
            set;
        }

        [CsvColumn]
        public string StartChastSoundPath
        {
                get;
                set;
        }

        [CsvColumn]
        public string BulletPath
        {
            get;
            set;
        }

        [CsvColumn]
        public string DieRemainsPrefab
        {
                get;
                set;
        }

        [CsvColumn]
        public string PrefabPath
        {
            get;
            set;
        }

        /// <summary>
        /// When true, Explosive multiplies Damage by the current level's DamageScale.
        /// </summary>
        [CsvColumn]
        public bool LevelControl
        {
            get;
            set;
        }
        /// <summary>
        /// Seconds Explosive waits before resolving its blast; 0 or less resolves it at once.
        /// </summary>
        [CsvColumn]
        public float DieDelay
        {
                get;
                set;
        }

        [CsvColumn]
        public string ArmorPath
        {
                get;
                set;
        }

        [CsvColumn]
        public float PrefabScale
        {
                get;
                set;
        }
}
