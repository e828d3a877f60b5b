/*
 * Scatters scenery prefabs along x for one street type of the current level and keeps adding them
 * as the camera moves right. Start reads its settings from the street data rows that match the
 * level's street and TYPE, then spawns initGenerates objects. Update moves the container by
 * moveSpeed times the camera's x and spawns another object once the camera's reach passes the last
 * one.
 */
using UnityEngine;


using System.Collections.Generic;







public class StaticObjectGenerator : MonoBehaviour {

    public List<GameObject> prefabs;

    public float minSpacing;

    public float maxSpacing;

    public float initX;

    public int initGenerates;

    public float minY;

    public float maxY;

    private float _lastX;

    private float _heroMaxX;

    public float moveSpeed;
    public int TYPE;

    void Start() {
        List<StreetData> streetData = DataManager.StreetDatas.Objects.FindAll(o => o.StreetId == BattleScene.Instance.levelData.StreetId && o.Type == TYPE);
        prefabs = new List<GameObject>();
        // Each matching row adds its prefab, but the spacing, position and speed values are
        // overwritten row by row, so the last row's values apply.
        foreach (StreetData data in streetData)
        {
            prefabs.Add(data.Prefab);
            minSpacing = data.MinSpacing;
            maxSpacing = data.MaxSpacing;
            initX = data.InitX;
            initGenerates = data.InitGenerates;
            minY = data.MinY;
            maxY = data.MaxY;
            moveSpeed = data.MoveSpeed;
        }

        _lastX = initX;

        for (int i = 0; i < initGenerates; i++) {

            GenerateOne();

        }
    }



    public void GenerateOne() {

        GameObject prefab = prefabs[Random.Range(0, prefabs.Count)];

        GameObject go = Instantiate(prefab) as GameObject;

        go.transform.parent = transform;

        // Each x is the previous x plus a random gap: last x 10 with spacing 2–4 gives 12–14. z is
        // x times -0.01, so x 12 gives z -0.12.
        float newX = _lastX + Random.Range(minSpacing, maxSpacing);

        go.transform.localPosition = new Vector3(newX, Random.Range(minY, maxY), newX * -0.01f);

        _lastX = newX;

    }



    void Update() {

        transform.localPosition = new Vector3(Camera.main.transform.position.x * moveSpeed, 0, 0);

        // _heroMaxX holds the furthest camera x plus 4 seen so far and only grows.
        if (Camera.main.transform.position.x + 4 > _heroMaxX) {

            _heroMaxX = Camera.main.transform.position.x + 4;

            // _lastX is local, so the container's offset is added to compare in world terms. With
            // camera x 20, moveSpeed 0.5 and _lastX 15, reach 24 is more than 15 + 10 - 2 = 23, so
            // one object spawns. At most one spawns per frame.
            if (_heroMaxX > _lastX + Camera.main.transform.position.x * moveSpeed - minSpacing) {

                GenerateOne();

            }

        }

    }

}
