/*
 * Street row, loaded by DataManager.StreetDatas without a key column. It gives a prefab resource,
 * spacing and vertical bounds, an initial x and an initial count, and a move speed.
 */
using System;
using UnityEngine;


public class StreetData  
{
    public StreetData()
    {

    }

    [CsvColumn]
    public int StreetId
    {
        get;
        set;
    }

    [CsvColumn]
    public int Type
    {
            get;set;
    }

    /// <summary>
    /// The attribute sets IsResource with the header Prefab, and the property is typed GameObject
    /// rather than string.
    /// </summary>
    [CsvColumn(HeaderName = "Prefab", IsResource = true)]
    public UnityEngine.GameObject Prefab
    {
        get;
        set;
    }

    /// <summary>
    /// Spacing and Y each come as a min/max pair; keep each min no larger than its max.
    /// </summary>
    [CsvColumn]
    public float MinSpacing
    {
        get;
        set;
    }

    [CsvColumn]
    public float MaxSpacing
    {
        get;
        set;
    }

    [CsvColumn]
    public float MinY
    {
        get;
        set;
    }

    [CsvColumn]
    public float MaxY
    {
        get;
        set;
    }

    [CsvColumn]
    public float InitX
    {
        get;
        set;
    }

    [CsvColumn]
    public int InitGenerates
    {
        get;
        set;
    }

    [CsvColumn]
    public float MoveSpeed
    {
        get;
        set;
    }
}
