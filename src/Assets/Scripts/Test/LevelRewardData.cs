     /// <summary>
     /// Reward row for a level and score: gold and gems, plus an optional hero-fragment drop and an
     /// optional weapon-fragment drop. Each drop has an id, an amount and a float probability.
     /// DataManager.LevelRewads loads this table with no key column, so rows are found by scanning
     /// rather than by LevelId.
     /// </summary>
     public class LevelRewardData
     {
		public LevelRewardData ()
		{

		}

                [CsvColumn]
                public int LevelId
                {
                        get;set;
                }

                /// <summary>
                /// Nothing keys the table, so one level can have several rows at different scores.
                /// </summary>
                [CsvColumn]
                public int Score
                {
                        get;set;
                }

                [CsvColumn]
                public int Gold
                {
                        get;set;
                }

                [CsvColumn]
                public int Gem
                {
                        get;set;
                }

                [CsvColumn]
                public int LootHeroFragment
                {
                        get;set;
                }

                [CsvColumn]
                public int LootHeroFragmentAmount
                {
                        get;set;
                }

                [CsvColumn]
                public float LootHeroFragmentProbability
                {
                        get;set;
                }

                [CsvColumn]
                public int LootWeaponFragment
                {
                        get;set;
                }

                [CsvColumn]
                public int LootWeaponFragmentAmount
                {
                        get;set;
                }

                [CsvColumn]
                public float LootWeaponFragmentProbability
                {
                        get;set;
                }
     }
