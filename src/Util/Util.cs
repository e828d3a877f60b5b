/*
 * Two helpers: FragmentUtils reads and changes the hero and weapon fragment counts held in
 * GameRunningData, and GameObjectPool reuses instances of one prefab. Fragment IDs pack a base
 * item ID times 100 plus a piece index, so 1203 is piece 3 of item 12. GetFragmentBaseID and
 * GetWhichFragment split these IDs, and the stored fragment dictionaries are keyed by the base
 * part. AddFragment and BuildByFragment write changes back into GameRunningData, and AddFragment
 * also calls GameRunningData.Save. The pool hands out stored instances and creates a new one only
 * when every existing instance is out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class FragmentUtils
{
    /// <summary>
    /// 获取指定ID碎片的名称
    /// </summary>
    public static string GetFragmentName(Fragment_Type type, int FragmentID)
    {
        string Name = string.Empty;

        // A type other than Hero or Weapon matches no case, and the method returns the empty
        // string.
        switch(type)
        {
            case Fragment_Type.Hero:
                HeroData data = DataManager.Heroes.GetObject(GetFragmentBaseID(FragmentID));
                Name = data.Name + GlobalText.HeroFragmentName;
                break;
            case Fragment_Type.Weapon:
                WeaponData data2 = DataManager.Weapons.GetObject(GetFragmentBaseID(FragmentID));
                // Weapon names also append the piece index, so 1203 gives the weapon name, the
                // parts word and 3; hero DNA names carry no index.
                Name = data2.Name + GlobalText.WeaponFragmentName + GetWhichFragment(FragmentID);
                break;
        }
        return Name;
    }

    /// <summary>
    /// 获取DNA的ID
    /// </summary>
    public static int GetFragmentIDByHeroID(int heroID)
    {
        // Hero DNA always uses piece index 1, so the original ID 12 becomes fragment 1201.
        return Util.GetOriginalID(heroID) * 100 + 1;
    }

    /// <summary>
    /// 基础ID
    /// </summary>
    public static int GetFragmentBaseID(int FragmentID)
    {
        return FragmentID / 100;
    }

    /// <summary>
    /// 当前ID
    /// </summary>
    public static int GetWhichFragment(int FragmentID)
    {
        return FragmentID % 100;
    }

    /// <summary>
    /// 增加碎片
    /// </summary>
    public static void AddFragment(Fragment_Type type, int FragmentID, int Amount)
    {
        int _id = GetFragmentBaseID(FragmentID);

        switch (type)
        {
            case Fragment_Type.Hero:
                Fragment fragment;
                if (!GameRunningData.Instance.HeroFragments.TryGetValue(_id, out fragment))
                {
                    fragment = new Fragment(Fragment_Type.Hero, _id);
                }
                // AddWeaponFragment below receives only the ID, so Amount is not used in the
                // weapon branch.
                fragment.AddHeroFragment(FragmentID, Amount);
                // Removing and then adding stores the entry under _id whether it was just created
                // or already present; Add alone would throw on an existing key.
                GameRunningData.Instance.HeroFragments.Remove(_id);
                GameRunningData.Instance.HeroFragments.Add(_id, fragment);
                break;
            case Fragment_Type.Weapon:
                Fragment fragment2;
                if (!GameRunningData.Instance.WeaponFragments.TryGetValue(_id, out fragment2))
                {
                    fragment2 = new Fragment(Fragment_Type.Weapon, _id);
                }
                fragment2.AddWeaponFragment(FragmentID);
                GameRunningData.Instance.WeaponFragments.Remove(_id);
                GameRunningData.Instance.WeaponFragments.Add(_id, fragment2);
                break;
        }
        GameRunningData.Save();
    }

    /// <summary>
    /// 获取武器碎片
    /// </summary>
    public static int[] GetWeaponFragment(int id)
    {
        int _id = Util.GetOriginalID(id);
        Fragment fragment;
        // A missing entry yields the counts of a fresh Fragment that is never stored, so this read
        // does not add to the saved data.
        if (!GameRunningData.Instance.WeaponFragments.TryGetValue(_id, out fragment))
        {
            fragment = new Fragment(Fragment_Type.Hero, _id);
        }

        return fragment.WeaponFragmentNum;
    }

    /// <summary>
    /// 获取DNA
    /// </summary>
    public static int GetHeroFragment(int id)
    {
        int _id = Util.GetOriginalID(id);
        Fragment fragment;
        if (!GameRunningData.Instance.HeroFragments.TryGetValue(_id, out fragment))
        {
            fragment = new Fragment(Fragment_Type.Hero, _id);
        }
        return fragment.HeroFragmentNum;
    }

    /// <summary>
    /// 使用碎片构建角色武器
    /// </summary>
    public static bool BuildByFragment(Fragment_Type type, int baseId)
    {
        int _id = Util.GetOriginalID(baseId);

        if (type.Equals(Fragment_Type.Hero))
        {
            int Num = GetHeroFragment(_id);
            HeroData heroData = DataManager.Heroes.GetObject(_id);

            // At least FragmentTotal DNA is required. With 35 owned and 30 required, 5 remain
            // after the build. With 29 owned, the method returns false before anything is written.
            if (heroData.FragmentTotal > Num)
            {
                return false;
            }

            Num -= heroData.FragmentTotal;

            Fragment fragment;
            if (!GameRunningData.Instance.HeroFragments.TryGetValue(_id, out fragment))
            {
                fragment = new Fragment(Fragment_Type.Hero, _id);
            }
            fragment.HeroFragmentNum = Num;
            GameRunningData.Instance.HeroFragments.Remove(_id);
            GameRunningData.Instance.HeroFragments.Add(_id, fragment);

            Util.GetItem(Item_Type.Character, _id, 1, true);

            return true;
        }
        else
        {
            int[] numArray = GetWeaponFragment(_id);
            bool b = true;
            // Every piece slot must be nonzero. An empty array leaves b true, so the build
            // succeeds.
            for (int i = 0; i < numArray.Length; i++)
			{
                if (numArray[i] == 0)
                {
                    b = false;
                    break;
                }
			}

            if (b)
            {
                // The whole entry is dropped, including any extra copies of pieces, before the
                // weapon is granted.
                GameRunningData.Instance.WeaponFragments.Remove(_id);
                Util.GetItem(Item_Type.Weapon, _id, 1, true);
            }

            return b;
        }
    }
}


    public class GameObjectPool
    {
        #region variables
        private GameObject _prefab;
        private List<Poolable> _poolables = new List<Poolable>();
        /// <summary>
        /// Equals the number of Poolable entries whose borrowable flag is false. Borrow relies on
        /// this: while the count is below the list size, a free entry exists.
        /// </summary>
        private int _borrowedCount = 0;
        #endregion

        #region getter/setter
        public int BorrowedCount { get { return _borrowedCount; } }
        #endregion

        #region constructor
        public GameObjectPool(string prefabPath)
        {
            GameObject loadedPrefab = Resources.Load<GameObject>(prefabPath);
            if(loadedPrefab == null)
            {
                Debug.LogError("Can't load prefab at:" + prefabPath);
            }//if
            _prefab = loadedPrefab;
            loadedPrefab = null;
        }

        public GameObjectPool(GameObject prefab)
        {
            _prefab = prefab;
        }
        #endregion

        #region private methods
        private Poolable CreateObject()
        {
            return new Poolable() { obj = (GameObject.Instantiate(_prefab) as GameObject), borrowable = true
            };
        }
        #endregion

        #region public methods
        public GameObject Borrow()
        {
            // When every entry is out, one new instance is added, so the loop below finds a free
            // entry as long as the count invariant holds.
            if(_borrowedCount >= _poolables.Count)
            {
                _poolables.Add(CreateObject());
            }//if
            foreach(Poolable item in _poolables)
            {
                if(item.borrowable)
                {
                    item.borrowable = false;
                    _borrowedCount++;
                    item.obj.SetActive(true);
                    return item.obj;
                }//if
            }//foreach
            return null;
        }

        public void Return(GameObject obj)
        {
            foreach(Poolable item in _poolables)
            {
                // Lookup is a linear search through the list. Each borrowed object must come back
                // exactly once, since a second Return of the same object decrements the count
                // again.
                if(item.obj.Equals(obj))
                {
                    item.obj.SetActive(false);
                    item.borrowable = true;
                    _borrowedCount--;
                    return;
                }//if
            }//foreach
            Debug.LogWarning("Returning object does not below the pool:" + obj.name);
        }
        #endregion

        #region private class
        private class Poolable
        {
            public GameObject obj;
            public bool borrowable;
        }
        #endregion
    }
