/*
 * Row type for one level, loaded by DataManager.Levels keyed by Id. It covers zone and street
 * placement, a quest objective, scoring weights, recommended weapons and heroes, difficulty
 * scales, camera range, tips and a star requirement. DataTables.LevelDataType gives named values
 * for Type. Explosive.InitData reads DamageScale from the current battle's level when a zombie is
 * flagged LevelControl.
 */
using System;

     public class LevelData
     {
             public LevelData()
             {

             }

                [CsvColumn]
                public int Id
                {
                        get;
                        set;
                }

                /// <summary>
                /// Integer matched against the constants in DataTables.LevelDataType.
                /// </summary>
                [CsvColumn]
                public int Type
                {
                        get;set;
                }

                /// <summary>
                /// Zone and street appear both as names and as integer ids. GuideData and
                /// StreetData carry integer columns named ZoneId and StreetId.
                /// </summary>
                [CsvColumn]
                public string ZoneName
                {
                        get;set;
                }

                [CsvColumn]
                public int ZoneId
                {
                        get;set;
                }
                [CsvColumn]
                public string StreetName
                {
                        get;set;
                }

                [CsvColumn]
                public float StreetLocX
                {
                        get;set;
                }

                [CsvColumn]
                public float StreetLocY
                {
                        get;set;
                }

                [CsvColumn]
                public int StreetId
                {
                        get;set;
                }
                [CsvColumn]
                public float StartX
                {
                        get;set;
                }
                /// <summary>
                /// The objective is split into a type string, a float target and a string
                /// parameter, the same shape as the Objective columns of QuestData.
                /// </summary>
                [CsvColumn]
                public string QuestObjectiveType
                {
                        get;set;
                }

                [CsvColumn]
                public float QuestObjectiveTarget
                {
                        get;set;
                }

                [CsvColumn]
                public string QuestObjectiveParam
                {
                        get;set;
                }

                [CsvColumn]
                public string QuestStatusTextFormat
                {
                        get;set;
                }

                [CsvColumn]
                public float ScoreLife
                {
                        get;set;
                }

                [CsvColumn]
                public float ScoreTime
                {
                        get;set;
                }

                [CsvColumn]
                public float ScoreHitRate
                {
                        get;set;
                }

                /// <summary>
                /// Recommendations come in fixed triples, so a fourth one needs a new property and
                /// a new CSV column.
                /// </summary>
                [CsvColumn]
                public int Recommend1
                {
                        get;set;
                }
                [CsvColumn]
                public int Recommend2
                {
                        get;set;
                }
                [CsvColumn]
                public int Recommend3
                {
                        get;set;
                }

                [CsvColumn]
                public int RecommendHero1
                {
                        get;set;
                }
                [CsvColumn]
                public int RecommendHero2
                {
                        get;set;
                }
                [CsvColumn]
                public int RecommendHero3
                {
                        get;set;
                }

                /// <summary>
                /// Multiplies ZombieData.Damage in Explosive.InitData when the zombie's
                /// LevelControl is true. A value of 1.0 leaves damage unchanged and 2.0 doubles it,
                /// so 30 becomes 60.
                /// </summary>
                [CsvColumn]
                public float DamageScale
                {
                        get;set;
                }

                /// <summary>
                /// LifeScale and SpeedScale are float columns stored next to DamageScale.
                /// </summary>
                [CsvColumn]
                public float LifeScale
                {
                        get;set;
                }

                [CsvColumn]
                public float SpeedScale
                {
                        get;set;
                }

                /// <summary>
                /// An integer, unlike the float positions above.
                /// </summary>
                [CsvColumn]
                public int CameraRangeX
                {
                        get;set;
                }


                [CsvColumn]
                public string MissionTips
                {
                        get;set;
                }

                [CsvColumn]
                public int OpenStars
                {
                        get;set;
                }
     }

/// <summary>
/// A container for named integer values of table columns that have no enum type.
/// </summary>
public static class DataTables
{
    //LevelData.Type
    public static class LevelDataType
    {
        /// <summary>
        /// Quest is 1 and Tjl is 2; any other Type matches neither name.
        /// </summary>
        public const int Quest = 1;
        public const int Tjl = 2;
    }
}
