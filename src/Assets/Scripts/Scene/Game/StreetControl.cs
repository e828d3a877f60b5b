/*
 * Rebuilds the street scenery when the scene loads. It clears existing children, finds the street
 * data rows for the current level, and creates one child holding a StaticObjectGenerator for each
 * distinct Type among them.
 */
using UnityEngine;


using System.Collections.Generic;





public class StreetControl : MonoBehaviour
{
    void Awake()
    {
        transform.DestroyAllChild();
        //获取当前关卡的数据
        LevelData levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);

        List<StreetData> streetData = DataManager.StreetDatas.Objects.FindAll(o => o.StreetId == levelData.StreetId);

        List<int> Types = new List<int>();
        Types.Clear();
        foreach (StreetData data in streetData)
        {
            //如果Types的列表里面没有当前的数据，创建该物体，添加组件
            if (!Types.Contains(data.Type))
            {
                //添加一种type ，并统计数量
                Types.Add(data.Type);

                GameObject GO = new GameObject();
                GO.name = "street" + data.Type;
                GO.transform.parent = transform;
                StaticObjectGenerator _So = GO.AddComponent<StaticObjectGenerator>();
                // TYPE is assigned right after AddComponent, before the generator's Start runs and
                // reads it.
                _So.TYPE = data.Type;

            }
        }
    }
}
