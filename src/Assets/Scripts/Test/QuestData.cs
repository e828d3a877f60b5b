    /// <summary>
    /// Quest row with an id, a coin reward, and an objective given by type, float target, parameter
    /// and status format. LevelData carries the same four objective columns with a Quest prefix.
    /// </summary>
    public class QuestData
    {
            public QuestData()
            {

            }

            [CsvColumn]
            public int Id
            {
                    get;set;
            }

            [CsvColumn]
            public int RewardCoin
            {
                    get;set;
            }

    [CsvColumn]
    public string ObjectiveType
    {
        get;
        set;
    }

    [CsvColumn]
    public float ObjectiveTarget
    {
        get;
        set;
    }

    [CsvColumn]
    public string ObjectiveParam
    {
        get;
        set;
    }

    [CsvColumn]
    public string StatusTextFormat
		{
			get;
			set;
		}

    
}
