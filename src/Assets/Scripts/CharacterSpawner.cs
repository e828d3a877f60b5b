/*
 * Spawns characters or loot into the battle from one LevelSpawnerData entry. Start resolves the
 * prefab and chooses a private pool when Capacity is set, or the shared PoolManager resources
 * otherwise. Update waits for the hero to reach a trigger point, then waits a start delay, then
 * calls Spawn at random intervals, capped by Capacity for pooled objects. After Count successes
 * the component removes itself. Spawn places the object relative to the hero's walking band and
 * sets its zombie data, loot and pool.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class CharacterSpawner : MonoBehaviour
{
    public Transform parent;
    public LevelSpawnerData data;
    /// <summary>
    /// Becomes true once the hero reaches the trigger point and stays true.
    /// </summary>
    private bool _activated = false;
    /// <summary>
    /// Successful spawns so far, compared against data.Count.
    /// </summary>
    private int _counter = 0;
    private float _interval = 0;
    private GameObjectPool _pool = null;
    /// <summary>
    /// Hero PlayTime at activation; data.StartTime is measured from this.
    /// </summary>
    private float StartTime;

    void Start() {
        // A non-zero ZombieId replaces any PrefabPath with the one from zombie data.
        if(data.ZombieId != 0) {
            data.PrefabPath = DataManager.Zombies.GetObject(data.ZombieId).PrefabPath;
        }

        // Capacity above 0 gives this spawner its own pool so BorrowedCount can enforce the cap;
        // otherwise the prefab and loot go to the shared pools.
        if (data.Capacity > 0) {
            _pool = new GameObjectPool(data.PrefabPath);
        } else {
            if (!string.IsNullOrEmpty(data.PrefabPath)) {
                PoolManager.Instance.InitResource(data.PrefabPath);
            }
            if (!string.IsNullOrEmpty(data.LootPrefabPath)) {
                PoolManager.Instance.InitResource(data.LootPrefabPath);
            }
        }

        StartTime = 0f;
    }

    void Update() {
        if (BattleScene.Instance.isComplete) {
            return;
        }

        if (!_activated) {
            // StartY 0 means trigger once the hero passes StartX; otherwise the hero must stand
            // within 0.30 on Y and 0.40 on X of the point.
            if (data.StartY == 0) {
                if (BattleScene.Instance.hero.transform.position.x < data.StartX) {
                    return;
                }
            } else {
                if (Mathf.Abs(BattleScene.Instance.hero.transform.position.y - data.StartY) > 0.30F
                  || Mathf.Abs(BattleScene.Instance.hero.transform.position.x - data.StartX) > 0.40F) {
                    return;
                }
            }
            
            StartTime = BattleScene.Instance.hero.PlayTime;
            _activated = true;
        }


        // Example: with data.StartTime 3, nothing spawns until 3 seconds of hero PlayTime after
        // activation.
        if (BattleScene.Instance.hero.PlayTime - StartTime < data.StartTime) {
            return;
        }
        if (_interval > 0) {
            _interval -= Time.deltaTime;
            return;
        }
        // The cap counts only objects currently borrowed, so spawning resumes once pooled objects
        // are returned.
        if (data.Capacity > 0 && _pool.BorrowedCount >= data.Capacity) {
            //达到数量，跳过
            return;
        }
        if (this.Spawn()) {
            // 成功
            if (data.Count > 0) {
                _counter++;
                // Count 0 or less means unlimited spawns.
                if (_counter >= data.Count) {
                    this.enabled = false;
                    Destroy(this);
                }
            }
        }
        // A new interval is drawn after every attempt, whether or not Spawn succeeded.
        _interval = Random.Range(data.MinInterval, data.MaxInterval);
    }

    // 出产东西。失败返回假。
    public bool Spawn() {
        Hero hero = BattleScene.Instance.hero;
        Vector2 position = Vector2.zero;
        // A non-zero SpawnX is an absolute position; otherwise the spawn point is offset from the
        // hero by DistanceX.
        if (data.SpawnX != 0) {
            position.x = data.SpawnX;
        } else {
            position.x = hero.transform.position.x + data.DistanceX;
        }
        if (data.SpawnY == 0) {
            position.y = Random.Range(hero.moveRange.yMin, hero.moveRange.yMax);
        } else {
            // Example: SpawnY 1.0 with a hero band ending at 0.5 becomes 0.49, keeping the object
            // just inside the band.
            position.y = Mathf.Clamp(data.SpawnY, hero.moveRange.yMin + 0.01f, hero.moveRange.yMax - 0.01f);
        }

        // create
        GameObject target = null;
        // With no prefab, the entry describes loot that is placed once; the spawner then removes
        // itself and reports failure either way.
        if (string.IsNullOrEmpty(data.PrefabPath)) {
            if (!string.IsNullOrEmpty(data.LootPrefabPath)) {
                target = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
                
                Loot c = target.GetComponent<Loot>();
                c.Init(PoolManager.Instance._resourcePool[data.LootPrefabPath]);
                c.value = data.LootValue;
                c.resourcePath = data.LootPrefabPath;

                target.transform.position = position;
                if (parent != null) {
                    target.transform.parent = parent;
                }
            } else {
                Debug.LogWarning("Spawned Nothing!!!!!!!");
            }

            this.enabled = false;
            Destroy(this);
            return false;
        }
        if (data.Capacity > 0) {
            target = _pool.Borrow();
        } else {
            target = PoolManager.Instance.BorrowResource(data.PrefabPath);
        }
        if (target == null) {
            Debug.LogError("Can't load prefab at:" + data.PrefabPath);
            return false;
        }
        if (parent != null) {
            target.transform.parent = parent;
        }
        target.transform.position = position;
        Character character = target.GetComponent<Character>();
        // init
        if (character != null) {
            if (data.ZombieId != 0) {
                if (character is Zombie) {
                    ((Zombie)character).id = data.ZombieId;
                    if (string.IsNullOrEmpty(data.AttackMode)) {
                        // 不改变，使用默认的
                    } else if (data.AttackMode.Equals("Static")) {
                        ((Zombie)character).attackMode = ZombieAttackMode.Static;
                    } else if (data.AttackMode.Equals("Attacking")) {
                        ((Zombie)character).attackMode = ZombieAttackMode.Attacking;
                    } else if (data.AttackMode.Equals("Free")) {
                        ((Zombie)character).attackMode = ZombieAttackMode.Free;
                    } else if (data.AttackMode.Equals("Passive")) {
                        ((Zombie)character).attackMode = ZombieAttackMode.Passive;
                    } else if (data.AttackMode.Equals("Guard")) {
                        ((Zombie)character).attackMode = ZombieAttackMode.Guard;
                    } else {
                        Debug.LogError("Can't find ZombieAttackMode:" + data.AttackMode);
                    }
                    ((Zombie)character).applyData = true;
                } else if (character is Roadblock) {
                    ((Roadblock)character).id = data.ZombieId;
                    ((Roadblock)character).applyData = true;
                }
            }
            // 特殊处理Zombie的掉落物,否则默认是关卡的掉落物
            if (data.LootCount > 0) {
                // Borrowing and then returning at once keeps the object only as a template;
                // Character.LootObj borrows fresh copies by resourcePath when it dies.
                character.lootObject = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
                PoolManager.Instance.ReturnResource(data.LootPrefabPath, character.lootObject);
                character.lootValue = data.LootValue;
                character.lootCount = data.LootCount;

                Loot lootScrip = character.lootObject.GetComponent<Loot>();
                lootScrip.resourcePath = data.LootPrefabPath;
            } else if (data.LootCount == 0 && character is Zombie && data.LootValue == 0) {
                // 是Zombie并且数据表中没表明掉落物的特殊情况
                data.LootPrefabPath = Zombie.lootPrefabPath;
                // This writes Zombie.lootPrefabPath into the shared data entry, so later spawns
                // from it use that path too.
                character.lootObject = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
                PoolManager.Instance.ReturnResource(data.LootPrefabPath, character.lootObject);
                character.lootValue = data.LootValue;
                character.lootCount = data.LootCount;

                Loot lootScrip = character.lootObject.GetComponent<Loot>();
                lootScrip.resourcePath = data.LootPrefabPath;
            } else {
                // Clears loot left over from the object's previous use in the pool.
                character.lootObject = null;
                character.lootValue = 0;
                character.lootCount = 0;
            }
            // The pool given to Init is the same one the object came from, so OnDead returns it to
            // the right place.
            if (data.Capacity > 0) {
                character.Init(_pool);
            } else {
                character.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
            }
        } else {
            // HUCK:是Loot......
            Loot c = target.GetComponent<Loot>();
            // Targets with no Character are set up as loot when they have a Loot component;
            // anything else is placed without setup.
            if (c != null) {
                if (data.Capacity > 0) {
                    c.Init(_pool);
                } else {
                    c.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
                }
            }
        }
        // end
        return true;
    }
}
