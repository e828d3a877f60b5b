/*
 * Row type for the gift table, loaded by DataManager.GiftDatas keyed by Id. Each gift carries up
 * to three reward slots, each made of a type, an amount and a text, plus four display texts and a
 * gem price and a money price. Gift_Types holds one named value for Type.
 */
using System;

public class GiftData 
{
    public GiftData()
    {

    }

        [CsvColumn]
        public int Id
        {
                get;set;
        }

        [CsvColumn]
        public int Type
        {
                get;set;
        }

        [CsvColumn]
        public string Name
        {
                get;set;
        }

        [CsvColumn]
        public string TalkingDataID
        {
                get;set;
        }


        /// <summary>
        /// The first reward slot; an ExtraData column comes with Type and Amount in slots one and
        /// two.
        /// </summary>
        [CsvColumn]
        public int Gift1Type
        {
                get;set;
        }

        [CsvColumn]
        public int Gift1Amount
        {
                get;set;
        }

        [CsvColumn]
        public int Gift1ExtraData
        {
                get;set;
        }

        [CsvColumn]
        public string Gift1Text
        {
            get; set;
        }


        [CsvColumn]
        public int Gift2Type
        {
                get;set;
        }

        [CsvColumn]
        public int Gift2Amount
        {
            get; set;
        }

        [CsvColumn]
        public int Gift2ExtraData
        {
            get; set;
        }

        [CsvColumn]
        public string Gift2Text
        {
            get; set;
        }


        /// <summary>
        /// The third slot has no ExtraData column.
        /// </summary>
        [CsvColumn]
        public int Gift3Type
        {
            get; set;
        }

        [CsvColumn]
        public int Gift3Amount
        {
            get; set;
        }

        [CsvColumn]
        public string Gift3Text
        {
            get; set;
        }


        /// <summary>
        /// The text columns are declared in the order 1, 3, 4, 2, not numerically.
        /// </summary>
        [CsvColumn]
        public string Text1
        {
            get; set;
        }

        [CsvColumn]
        public string Text3
        {
            get; set;
        }

        [CsvColumn]
        public string Text4
        {
            get; set;
        }

        [CsvColumn]
        public string Text2
        {
            get; set;
        }


        [CsvColumn]
        public int PriceGem
        {
            get; set;
        }

        /// <summary>
        /// The money price is a float, unlike the integer gem price above.
        /// </summary>
        [CsvColumn]
        public float Pricemoney
        {
            get; set;
        }


}

//GiftData.Type
public static class Gift_Types
{
    public const int WUQI = 4;
}
