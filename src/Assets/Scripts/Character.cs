/*
 * Models a scene combatant whose life, damage intake, freezing, invincibility, knockback and loot
 * drop are all driven from per-frame Update and from calls made by other game code. Init resets
 * state when an instance is reused, and Update ticks the invincibility and freeze timers, clamps
 * position to moveRange and then hands off to UpdateBehaviour. TakeDamage lowers life and calls
 * Die once it reaches zero. Die starts the loot coroutine and the dying animation, whose OnDead
 * event returns the object to its pool or destroys it. Extra effect objects are kept in one
 * dictionary keyed by prefab path, so there is at most one instance per path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

public class Character : SceneObject
{
    #region 状态相关的成员变量
    public float moveSpeed = 1;
    public float moveSpeedScale = 1;
    public int defenceType;
    public float life = 100;
    public float lifeMax = 100;
    public float damageScale = 1;
    /// <summary>
    /// Holds the damageScale saved when invincibility starts, so Update can restore it once
    /// invincibility ends.
    /// </summary>
    private float damageScaleTemp = 1;
    #endregion

    #region 其它战斗相关的成员变量
    /// <summary>
    /// Any bound left at 0 means no limit on that side; Update clamps position only against
    /// non-zero bounds.
    /// </summary>
    public Rect moveRange;
    public GameObject lootObject;
    public float lootValue = 0;
    public int lootCount = 1;

    public GameObject lifeBar;
    public string hitSound;
    public string dieSound;
    public Action<Character> Dead;

    private Animator _animator;
    protected GameObjectPool pool;
    private Transform _pivot;
    private bool _flipped = false;
    /// <summary>
    /// check if dying.
    /// </summary>
    protected bool _dying = false;
    /// <summary>
    /// Seconds of invincibility left; while above 0, Update forces damageScale to 0.
    /// </summary>
    private float _invincibleingDuration = 0;
    public float freezeTimeScale = 1;
    /// <summary>
    /// Seconds of freeze left; while above 0, Update skips clamping and UpdateBehaviour and the
    /// animator is stopped.
    /// </summary>
    private float _freezingDuration = 0;

    /// <summary>
    /// Life bar X scale at full life, read in Awake so UpdateLifeBar can scale relative to the
    /// prefab's own size.
    /// </summary>
    private float LifebarDefScale;

    // property

    public float ActualMoveSpeed {
        get {
            // Negative products are floored to 0, so a negative moveSpeedScale stops the character
            // rather than reversing it.
            return Mathf.Max(moveSpeed * moveSpeedScale, 0);
        }
    }
    public bool IsStatic {
        get { return moveSpeed == 0; }
    }

    public Animator animator
    {
        get {
            if (this._animator == null) {
                this._animator = GetComponentInChildren<Animator>();
            }

            return _animator;
        }
    }

    public Transform Pivot
    {
        get {
            return _pivot;
        }
    }

    public bool Flipped
    {
        get {
            return _flipped;
        }
        set {
            // true maps to a leftward direction and false to a rightward one, so the flip goes
            // through the same mirroring logic as movement.
            this.UpdateFlipping(value ? Vector3.left : Vector3.right);
        }
    }

    public bool Dying {
        get {
            return _dying;
        }
    }

    public bool Freezed {
        get {
            return _freezingDuration > 0;
        }
    }
    #endregion

    // functions
    protected virtual void Awake() {
        LifebarDefScale = 1;
        if (lifeBar != null) {
            LifebarDefScale = lifeBar.transform.localScale.x;
        }
    }

    /// <summary>
    /// Resets per-life state so a pooled instance can be reused; the life bar stays hidden until
    /// the first damage or heal shows it.
    /// </summary>
    public virtual void Init(GameObjectPool pool) {
        this.pool = pool;
        _dying = false;
        _freezingDuration = 0;
        life = lifeMax;
        collider2D.enabled = true;

        if (lifeBar != null) {
            SetLifeBarActive(false);
        }
        animator.speed = 1f;
    }

    /// <summary>
    /// Mirrors Pivot by negating its X scale only when the direction changes side; a zero X leaves
    /// the facing unchanged.
    /// </summary>
    public void UpdateFlipping(Vector3 moveDir)
    {
        Vector3 localScale = _pivot.localScale;
        if (moveDir.x < 0 && !_flipped) {
            _flipped = true;
            localScale.x = -localScale.x;
        } else if (moveDir.x > 0 && _flipped) {
            _flipped = false;
            localScale.x = -localScale.x;
        }
        _pivot.localScale = localScale;
    }

    protected virtual void Start() {
        _pivot = transform.Find("Pivot");
        life = lifeMax;
        // The vertical walking band is fixed here and overrides any Y bounds set on the component.
        moveRange.yMin = -2.2F;
        moveRange.yMax = 0.5F;
    }

    protected override void Update() {
        if (Dying) {
            return;
        }

        base.Update();
        // This timer runs before the freeze check, so invincibility keeps counting down while the
        // character is frozen.
        if (_invincibleingDuration > 0) {
            _invincibleingDuration -= Time.deltaTime;
            if (_invincibleingDuration > 0) {
                damageScale = 0;
            } else {
                damageScale = damageScaleTemp;
                DestroyExtraPrefab("Prefab/Effect/Resurrection");
            }
        }
        if (_freezingDuration > 0) {
            _freezingDuration -= Time.deltaTime;
            // Returning here skips clamping and UpdateBehaviour for the whole freeze.
            if (_freezingDuration > 0) return;
            _freezingDuration = 0;
            animator.speed = 1f;
        }
        Vector3 pos = transform.position;
        // Example: with xMin 0 and xMax 10, a position of 12 becomes 10, while -5 stays at -5
        // because a zero xMin is treated as no limit.
        if (moveRange.xMin != 0 && pos.x < moveRange.xMin) {
            pos.x = moveRange.xMin;
        } else if (moveRange.xMax != 0 && pos.x > moveRange.xMax) {
            pos.x = moveRange.xMax;
        }

        if (moveRange.yMin != 0 && pos.y < moveRange.yMin) {
            pos.y = moveRange.yMin;
        } else if (moveRange.yMax != 0 && pos.y > moveRange.yMax) {
            pos.y = moveRange.yMax;
        }
        transform.position = pos;

        this.UpdateBehaviour();
    }

    protected virtual void UpdateBehaviour() {
        // @virtual
    }

    protected void SetLifeBarActive(bool value) {
        lifeBar.transform.parent.gameObject.SetActive(value);
    }

    public virtual void UpdateLifeBar() {
        if (lifeBar != null) {
            if (!lifeBar.activeInHierarchy) {
                SetLifeBarActive(true);
            }
            Vector3 localScale = lifeBar.transform.localScale;
            // Example: life 25, lifeMax 100 and a default scale of 2 give a width of 0.5; negative
            // life is floored to 0 width.
            localScale.x = Mathf.Max(0,life / lifeMax) * LifebarDefScale;
            lifeBar.transform.localScale = localScale;
        }
    }

    /// <summary>
    /// Does nothing when dying or already at full life; any excess above lifeMax is cut off.
    /// </summary>
    public virtual void Heal(float value) {
        if (Dying) {
            return;
        }
        //超过血量则取消
        if (life == lifeMax) {
            return;
        }
        //超过血量未超过回血值，则取至血量
        life += value;
        if (life > lifeMax) {
            life = lifeMax;
        }
        UpdateLifeBar();
    }
    public virtual void HealByScale(float value, float min = 0) {
        // Heals by a fraction of lifeMax with a floor; e.g. lifeMax 200, value 0.1 and min 30 heal
        // 30, not 20.
        Heal(Mathf.Max(lifeMax * value, min));
    }

    public void TakeDamageByScale(float damageByScale, int attackType=0) {
        TakeDamage(lifeMax * damageByScale, attackType);
    }

    public virtual bool TakeDamage(float damage, int attackType = 0) {
        if (this.Dying) {
            return false;
        }

        //通过攻防属性值调整
        damage *= DataManager.GetAttackDefenceFactor(attackType, defenceType); 
        // 无敌
        if (damageScale == 0 ) {
            // Zero damageScale means invincible: the hit is refused and the method returns false,
            // after the attack/defence factor has already been applied.
            return false;
        }

        // 免伤
        damage *= damageScale;

        // 最小伤害
        if (damage <= 1) {
            // Any accepted hit costs at least 1 life; e.g. 0.4 becomes 1.
            damage = 1;
        }

        life -= damage;

        this.UpdateLifeBar();

        // 死亡
        if (life <= 0) {
            life = 0;
            // Die runs before the hit sound and damage number, so the killing blow still shows
            // both.
            this.Die();
        }

        // 声音
        AudioManager.PlaySound(hitSound, 0.1F);

        // 伤害值
        DamageText.Show((int)damage, transform.position + new Vector3(0, 1, 0));

        return true;
    }

    public virtual void Die() {
        if (Dying) {
            return;
        }

        _dying = true;

        // Kill events and loot are produced only while the battle is still running.
        if (!BattleScene.Instance.isComplete) {
            // 生成物品
            if(BattleScene.Instance.EventBus.listeners != null)
                BattleScene.Instance.EventBus.listeners(EventBus.EventType.Kill, this);

            Vector3 position = transform.position;
            StartCoroutine(LootObj(lootObject, position, lootValue, lootCount));
        }

        // 声音
        AudioManager.PlaySound(dieSound, 0.1F);
        // The collider is turned off so no more hits land while the dying animation plays.
        collider2D.enabled = false;
        animator.speed = 1f;
        animator.SetBool("dying", true);

        // 消除额外特效
        if (_ExtraPrefab != null) {
            // The keys are copied first because DestroyExtraPrefab removes entries from the
            // dictionary being walked.
            List<string> aliveKey = new List<string>(_ExtraPrefab.Keys);
            foreach (string key in aliveKey) {
                DestroyExtraPrefab(key);
            }
            _ExtraPrefab = null;
        }
    }

    #region AboutLootBox

    private IEnumerator LootObj(GameObject lootGameObject, Vector3 position, float value, int count) {
        if (lootGameObject != null) {
            // Mathf.Lerp clamps its factor, so the spread grows from 0 to 2 for 0 to 20 items and
            // stays at 2 above that; e.g. 5 items spread 0.5.
            float lootRange = Mathf.Lerp(0.0F, 2.0F, count/20.0F);

            for (int i = 0; i < count; i++) {
                Loot lootS = lootGameObject.GetComponent<Loot>();
                GameObject loot = null;
                if (!string.IsNullOrEmpty(lootS.resourcePath)) {
                    // Pooled loot templates are not instantiated directly; a fresh copy is
                    // borrowed from the shared pool under the template's resourcePath.
                    loot = PoolManager.Instance.BorrowResource(lootS.resourcePath);
                    loot.GetComponent<Loot>().Init(PoolManager.Instance._resourcePool[lootS.resourcePath]);
                } else {
                    loot = Instantiate(lootGameObject) as GameObject;
                }
                
                loot.transform.parent = BattleScene.Instance.enemiesRoot;

                if (count == 1) {
                    loot.transform.position = position;
                } else {
                    loot.transform.position = new Vector3(
                        position.x + (Random.value - 0.5F) * lootRange, position.y + (Random.value - 0.5F) * lootRange, 0);
                }
                // The total value is split evenly, e.g. value 10 across 4 items gives 2.5 each.
                loot.GetComponent<Loot>().value = value / count;
                loot.SetActive(true);
            }
        }
        yield return null;
    }
    #endregion

    #region AboutEffects

    public virtual void Freeze(float duration) {
        if (Dying) {
            return;
        }
        duration *= freezeTimeScale;
        // A shorter freeze never cuts a longer one that is already running; the duration is scaled
        // by freezeTimeScale first.
        if (_freezingDuration < duration) {
            _freezingDuration = duration;
            animator.speed = 0f;
        }
    }
    public virtual void Invincible(float duration) {
        if (Dying) {
            return;
        }else if(duration <= 0) {
            return;
        }
        // damageScale is saved only when no invincibility is active, otherwise the 0 forced during
        // invincibility would be saved instead.
        if(_invincibleingDuration <= 0) {
            damageScaleTemp = damageScale;
        }
        if(_invincibleingDuration < duration) {
            _invincibleingDuration = duration;
        }
    }
    public float knockDistanceScale = 1;
    public virtual void Knockback(float dist) {
        if (Dying) {
            return;
        }

        // Static characters (moveSpeed 0) are never pushed.
        if (IsStatic) {
            return;
        }
        dist *= knockDistanceScale;
        StartCoroutine(Push(dist));
    }

    // 沿X轴水平平移固定的dx
    IEnumerator Push(float dx) {
        if (dx > 0) {
            // Moves in 0.05 steps, one per physics step; any remainder under 0.05 is dropped, e.g.
            // dx 0.12 moves 0.10.
            while (dx > 0.05F) {
                transform.Translate(0.05F, 0, 0);
                dx -= 0.05F;
                yield return new WaitForFixedUpdate();
            }
        } else {
            while (dx < -0.05F) {
                transform.Translate(-0.05F, 0, 0);
                dx -= -0.05F;
                yield return new WaitForFixedUpdate();
            }
        }
    }

    #endregion

    #region funcs called by animations

    public virtual void OnAttack() {
        // @virtual
    }
    public virtual void OnDead() {
        // @virtual
        if (pool != null) {
            // The pool is the one passed to Init; objects created without Init are destroyed
            // instead.
            pool.Return(this.gameObject);
        } else {
            Destroy(gameObject);
        }
    }
    #endregion

    #region AboutEffects
    // 动态的添加特效，这些特效随着物体的消失而消失
    // PrefabPath - 特效的路径
    // pos - 位置
    // lasttime - 持续时间。-1为永久持续
    Dictionary<string, GameObject> _ExtraPrefab = null;

    public virtual GameObject AddExtraPrefab(string PrefabPath,Vector3 pos,float lasttime=-1) {
        if (_ExtraPrefab == null) {
            _ExtraPrefab = new Dictionary<string, GameObject>();
        }
        
        GameObject ret = null;
        // A path that is already present returns the existing instance without moving it, though a
        // new timed removal can still be scheduled.
        if (!_ExtraPrefab.TryGetValue(PrefabPath,out ret)) {
            ret = Instantiate(Resources.Load(PrefabPath)) as GameObject;
            ret.transform.parent = Pivot;
            ret.transform.localPosition = pos;
            _ExtraPrefab[PrefabPath] = ret;
        }
        
        // A lasttime of 0 or less keeps the effect until it is destroyed explicitly or the
        // character dies.
        if (lasttime > 0) {
            StartCoroutine(CoroutineDestroyExtraPrefab(PrefabPath, lasttime));
        }

        return ret;
    }

    IEnumerator CoroutineDestroyExtraPrefab(string PrefabPath, float lastTime) {
        yield return new WaitForSeconds(lastTime);
        DestroyExtraPrefab(PrefabPath);
    }

    public virtual void DestroyExtraPrefab(string PrefabPath) {
        GameObject targetPrefab = null;
        
        // Unknown paths and an empty dictionary are ignored.
        if (_ExtraPrefab != null && _ExtraPrefab.TryGetValue(PrefabPath, out targetPrefab)) {
            _ExtraPrefab.Remove(PrefabPath);
            Destroy(targetPrefab);
        }
    }
    #endregion

}
