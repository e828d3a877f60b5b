/*
 * Slot row with id, type, extra data, amount and probability, loaded by DataManager.SlotDatas
 * without a key column; EndSlotData extends it.
 */
using System;

public class SlotData 
{
    public SlotData()
    {

    }

    [CsvColumn]
    public int Id
    {
        get;
        set;
    }

    [CsvColumn]
    public int Type
    {
        get;
        set;
    }

    [CsvColumn]
    public int ExtraData
    {
        get;
        set;
    }

    [CsvColumn]
    public int Amount
    {
        get;
        set;
    }

    [CsvColumn]
    public float Probability
    {
        get;
        set;
    }

}
