/*
 * A slot row with an added IsGeneral flag, loaded from Data/EndSlot.
 */
using UnityEngine;

public class EndSlotData : SlotData
{

    public EndSlotData()
    {

    }

    [CsvColumn]
    public bool IsGeneral
    {
        get;
        set;
    }
}
