    /// <summary>
    /// A plain holder for one weapon entry: id, lock state, gold and gem prices, prefab name and
    /// level. The constructor copies its six arguments into these fields in order.
    /// </summary>
    public class WeaponItemUIData
    {
            public int id;
            public bool isLock;
            public int priceGold;
            public int priceGem;
            public string weaponPrefab;
            public int weaponLevel;
            public WeaponItemUIData(int m_id, bool m_isLock, int m_priceGold, int m_priceGem, string m_weaponPrefab, int m_weaponLevel)
            {
                    id = m_id;
                    isLock = m_isLock;
                    priceGold = m_priceGold;
                    priceGem = m_priceGem;
                    weaponPrefab = m_weaponPrefab;
                    weaponLevel = m_weaponLevel;
            }
    }
