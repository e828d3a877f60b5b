     /// <summary>
     /// Row type for items, loaded by DataManager.ItemDatas keyed by Id. Each item has a name, a
     /// float parameter, an x/y range, a description, a link to the item it upgrades into, and the
     /// gem prices for that upgrade.
     /// </summary>
     public class ItemData 
     {
             public ItemData()
             {

             }

                [CsvColumn]
                public int Id
                {
                        get;set;
                }

                [CsvColumn]
                public string Name
                {
                        get;set;
                }

                [CsvColumn]
                public float Parameter
                {
                        get;set;
                }

                /// <summary>
                /// Separate x and y ranges, the same pairing Explosive uses for its elliptical
                /// blast.
                /// </summary>
                [CsvColumn]
                public float RangeX
                {
                        get;set;
                }

                [CsvColumn]
                public float RangeY
                {
                        get;set;
                }


                /// <summary>
                /// Holds another row's Id; UpgradesPriceGem and UpgradesToMAXPriceGem are the gem
                /// costs stored alongside it.
                /// </summary>
                [CsvColumn]
                public int UpgradesToID
                {
                        get;set;
                }

                [CsvColumn]
                public int UpgradesPriceGem
                {
                        get;set;
                }

                [CsvColumn]
                public int UpgradesToMAXPriceGem
                {
                        get;set;
                }

                [CsvColumn]
               public string Describe
               {
                       get; set;
               }

     }
