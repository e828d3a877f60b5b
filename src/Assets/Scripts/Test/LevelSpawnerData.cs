     /// <summary>
     /// One spawner row from a level's own file, read by DataManager.GetLevelSpawners from
     /// Data/Level/Level&lt;id&gt; with no key column and no caching. Each row gives a prefab path
     /// and a zombie id, an attack mode, a start position and time, and an interval range. It also
     /// gives spawn coordinates, a capacity and count, and a loot prefab with a count and a value.
     /// </summary>
     public class LevelSpawnerData
     {
		public LevelSpawnerData ()
		{

		}

                /// <summary>
                /// A Level column, even though each file already belongs to one level.
                /// </summary>
                [CsvColumn]
                public int Level
                {
                        get;set;
                }

                /// <summary>
                /// The prefab is kept as a path string, unlike the resource-typed prefab columns in
                /// HeroData and StreetData.
                /// </summary>
                [CsvColumn]
                public string PrefabPath
                {
                        get;set;
                }

                [CsvColumn]
                public int ZombieId
                {
                        get;set;
                }

                [CsvColumn]
                public string AttackMode
                {
                        get;set;
                }

                [CsvColumn]
                public float StartX
                {
                        get;set;
                }

                [CsvColumn]
                public float StartY
                {
                        get;set;
                }

                [CsvColumn]
                public float StartTime
                {
                        get;set;
                }

                /// <summary>
                /// MinInterval and MaxInterval form a pair of float bounds; keep the minimum no
                /// larger than the maximum.
                /// </summary>
                [CsvColumn]
                public float MinInterval
                {
                        get;set;
                }

                [CsvColumn]
                public float MaxInterval
                {
                        get;set;
                }

                [CsvColumn]
                public float DistanceX
                {
                        get;set;
                }

                [CsvColumn]
                public float SpawnX
                {
                        get;set;
                }

                [CsvColumn]
                public float SpawnY
                {
                        get;set;
                }

                [CsvColumn]
                public int Capacity
                {
                        get;set;
                }

                [CsvColumn]
                public int Count
                {
                        get;set;
                }

                /// <summary>
                /// The loot prefab is also a path string, with an integer count and value beside
                /// it.
                /// </summary>
                [CsvColumn]
                public string LootPrefabPath
                {
                        get;set;
                }

                [CsvColumn]
                public int LootCount
                {
                        get;set;
                }

                [CsvColumn]
                public int LootValue
                {
                        get;set;
                }
     }
