public class GuideData 
{
    public GuideData()
    {

    }

    [CsvColumn]
    public int Id
    {
        get; set;
    }

    [CsvColumn]
    public int ZoneId
    {
        get; set;
    }

    /// <summary>
    /// NPCName and SoundPath are plain strings; nothing in this row turns them into assets.
    /// </summary>
    [CsvColumn]
    public string NPCName
    {
        get;set;
    }

    [CsvColumn]
    public string SoundPath
    {
        get; set;
    }

    /// <summary>
    /// The NPC position is stored as floats, while the arrow offsets below are integers.
    /// </summary>
    [CsvColumn]
    public float NPCPositionX
    {
        get; set;
    }

    [CsvColumn]
    public float NPCPositionY
    {
        get; set;
    }

    [CsvColumn]
    public string Text
    {
        get;set;
    }

    /// <summary>
    /// Several steps are controlled by boolean columns, so each CSV cell must parse as a bool.
    /// </summary>
    [CsvColumn]
    public bool TouchScreen
    {
        get;set;
    }

    [CsvColumn]
    public string CopyButton
    {
        get;set;
    }

    [CsvColumn]
    public bool ShowArrow
    {
        get;set;
    }

    [CsvColumn]
    public bool ShowFinger
    {
        get;set;
    }

    [CsvColumn]
    public bool UseButtonPos
    {
        get; set;
    }

    [CsvColumn]
    public int ShowArrowOffsetX
    {
        get;set;
    }

    [CsvColumn]
    public int ShowArrowOffsetY
    {
        get; set;
    }

    [CsvColumn]
    public float ArrowEulerAngles
    {
        get;set;
    }

    [CsvColumn]
    public float LocalScale
    {
        get;set;
    }

    /// <summary>
    /// Stored as an integer, so a fractional time scale can't be written in this column.
    /// </summary>
    [CsvColumn]
    public int TimeScale
    {
        get;set;
    }

    [CsvColumn]
    public string SimInput
    {
        get;set;
    }

    [CsvColumn]
    public float TouchScreenDelayTime
    {
        get;set;
    }

}
