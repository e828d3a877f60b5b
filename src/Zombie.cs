/*
 * Enemy behaviour built on Character. Stats are loaded from DataManager.Zombies by id, scaled by
 * the level's settings when the record allows. Each frame UpdateBehaviour keeps a target, uses the
 * attack mode to decide whether to start chasing, then either walks toward the target or starts
 * the attack animation. OnAttack then hits directly or fires a pooled bullet through Attack.
 * ZombieSkill components share the castingSkill and _chasing fields: OnCastSkill and OnFinishSkill
 * mark a skill as running, and while one runs the base movement and attacks stop. Subclasses add
 * exploding remains, moving away during a skill, and sprint collision damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Zombie : Character
{
    /// <summary>
    /// Key into DataManager.Zombies; while applyData is true, InitData throws if no record exists
    /// for this id.
    /// </summary>
    public int id;

    public ZombieAttackMode attackMode;
    /// <summary>
    /// When false, InitData keeps the inspector values instead of reading the data record, but it
    /// still re-enables armor and hides the life bar.
    /// </summary>
    public bool applyData = true;

    /// <summary>
    /// Guard and Free zombies compare the straight-line distance to their target against this
    /// before they start chasing.
    /// </summary>
    public float viewRange;
    /// <summary>
    /// Half-widths of the attack box: the absolute x and y offsets to the target must each be
    /// within these to attack.
    /// </summary>
    public float attackRangeX;
    public float attackRangeY;

    /// <summary>
    /// Seconds between attack starts; CheckAttackRange reloads _attackTiming with this value.
    /// </summary>
    public float attackInterval;

    public float damage;

    /// <summary>
    /// Pooled resource path for the projectile; an empty value makes Attack apply damage to the
    /// target directly.
    /// </summary>
    public string bullet;

    public GameObject hitEffect;
    public string remainsPrefab;

    public SpriteRenderer[] damageTintParts;

    public Character target;
    /// <summary>
    /// Tracks whether the ZombieSleep effect is attached, so it is added only once and removed when
    /// chasing begins.
    /// </summary>
    private bool sleepFlag=false;

    public ZombieSkill[] skills;
    /// <summary>
    /// Non-null while a skill runs; UpdateBehaviour then idles, and every ZombieSkill.CanCast
    /// refuses.
    /// </summary>
    public ZombieSkill castingSkill;

    public string startChasingSound;
    public string attackSound;

    public Transform bulletTransform;

    public GameObject armorGameObject;

    #region 一些别的内容
    public static string lootPrefabPath = "Prefab/Loot/Gold";

    /// <summary>
    /// Per-frame chance that an idle Free zombie picks a wander point; at 0.01 that is about one
    /// pick per 100 frames.
    /// </summary>
    public float wanderingProbability = 0.01f;

    /// <summary>
    /// Once true, the attack-mode checks are skipped; set when chasing starts and when damage is
    /// taken, and cleared only by Init.
    /// </summary>
    public bool _chasing;
    /// <summary>
    /// Counts down in CheckAttackRange; an attack can only start once it drops below zero.
    /// </summary>
    private float _attackTiming;
    private Animator _hitEffectAnimator;
    private Vector3? _wanderTarget;
    #endregion 一些别的内容

    #region init
    /// <summary>
    /// Prefab scale captured in Awake. InitData scales from it, so repeated pool inits do not
    /// compound. The ratio of the current x scale to it resizes bullets, remains and effects: a
    /// default of 1 with PrefabScale 1.5 makes them 1.5 times larger.
    /// </summary>
    Vector3 defaultlocalScale;

   /// <summary>
   /// Resets per-spawn state for a pooled object, loads stats through InitData, then calls
   /// base.Init; for a boss it may also swap in the shared boss bar.
   /// </summary>
   public override void Init(GameObjectPool pool)
    {
        _chasing = false;
        _wanderTarget = null;

        castingSkill = null;

        //初始化参数数据
        InitData();
        
        base.Init(pool);

        sleepFlag = false;

        //如果是BOSS类型，初始化BOSS血条
        if (defenceType == 4 && BattleScene.Instance != null)//4是BOSS
        {
            // Scans quest objectives for the first boss objective whose zombieId is 0 (any zombie)
            // or this id.
            foreach (QuestObjective o in BattleScene.Instance.quest.objectives)
            {
                if (o is QuestObjective_Boss)
                {
                    var o2 = o as QuestObjective_Boss;
                    if (o2.zombieId == 0 || o2.zombieId == id)
                    {
                        // The objective's target minus counter stays below 1.5 only when at most
                        // one kill remains, for example target 3 and counter 2. Only then is this
                        // zombie's own bar hidden and replaced by the scene's boss bar, with a
                        // warning in Quest levels.
                        if (o2.target - o2.counter < 1.5f)//快要杀死BOSS的时候才展现血条
                        {
                            if (BattleScene.Instance.levelData.Type == DataTables.LevelDataType.Quest)
                            {
                                BattleScene.Instance._warning.WarningStart();
                            }

                            this.lifeBar.SetActive(false);
                            this.lifeBar = BattleScene.Instance._bossBlood.gameObject;
                            BattleScene.Instance._bossBlood.ShowBossBlood();
                            UpdateLifeBar();
                        }

                        // Stops at the first matching objective, whether or not the bar was shown.
                        break ;
                    }
                 }
            }

        }
    }
   
   /// <summary>
   /// Copies the data record's fields. The level's life, damage and speed scales apply only when a
   /// BattleScene exists and the record's LevelControl is set: LifeMax 200 with LifeScale 1.5 gives
   /// lifeMax 300.
   /// </summary>
   public virtual void InitData()
   {
       if (applyData == true)
       {
           var data = DataManager.Zombies.GetObject(id);
           if (data == null)
           {
               throw new UnityException("Can't find zombie data by id:" + id);
           }

           this.defenceType = data.DefenceType;

           float lifeScale = 1.0f;
           float damageScale = 1.0f;
           float speedScale = 1.0f;

           if (BattleScene.Instance != null && data.LevelControl)
           {
               lifeScale = BattleScene.Instance.levelData.LifeScale;
               damageScale = BattleScene.Instance.levelData.DamageScale;
               speedScale = BattleScene.Instance.levelData.SpeedScale;
           }

           this.lifeMax = data.LifeMax * lifeScale;
           this.damage = data.Damage * damageScale;
           this.moveSpeed = data.MoveSpeed * speedScale;
           this.freezeTimeScale = data.FreezeTimeScale;
           this.knockDistanceScale = data.KnockDistanceScale;

           this.attackRangeX = data.AttackRangeX;
           this.attackRangeY = data.AttackRangeY;

           this.viewRange = data.ViewRange;
           this.attackInterval = data.AttackInterval;

           this.transform.localScale = defaultlocalScale * data.PrefabScale;

           this.hitSound = data.HurtSoundPath;
           this.attackSound = data.AttackSoundPath;
           this.dieSound = data.DieSoundPath;

           this.remainsPrefab = data.DieRemainsPrefab;
           this.startChasingSound = data.StartChastSoundPath;

           // Only a gold loot object with no value yet is filled in, giving one drop worth the
           // record's Gold.
           if (this.lootValue == 0 && this.lootObject != null && this.lootObject.GetComponent<Loot_Gold>() != null)
           {
               this.lootCount = 1;
               this.lootValue = data.Gold;
           }

           // The armor child is looked up by path only while no armor is assigned; later calls
           // keep the first one found.
           if (this.armorGameObject == null && !string.IsNullOrEmpty(data.ArmorPath))
           {
               var t = this.transform.Find(data.ArmorPath);
               if (t != null)
               {
                   this.armorGameObject = t.gameObject;
               }
           }

           this.bullet = data.BulletPath;

           // Each attached skill copies the attack ranges in its own InitData, so this must run
           // after attackRangeX and attackRangeY are set.
           ZombieSkill[] ss = GetComponents<ZombieSkill>();
           foreach (ZombieSkill s in ss)
           {
               s.InitData();
           }
       }

       // Brings back armor that TakeDamage hid below half life in a previous life of this pooled
       // object.
       if (armorGameObject != null)
       {
           armorGameObject.SetActive(true);
       }

       if (lifeBar != null)
       {
           SetLifeBarActive(false);
       }

   }
    #endregion init

    /// <summary>
    /// Captures the scale before InitData rescales it. Then adds a defence icon beside the life
    /// bar, showing the icon child named after defenceType.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        defaultlocalScale = transform.localScale;

        //动态添加敌人类型标记
        InitData();
        if (BattleScene.Instance != null && BattleScene.Instance.defenceIconPrefab != null)
        {
            GameObject go = Instantiate(BattleScene.Instance.defenceIconPrefab) as GameObject;
            go.transform.SetChildActive(this.defenceType + "");
            Vector3 v3 = this.lifeBar.transform.parent.localScale;
            // Cancels the parent's uneven scale: with a parent scale of (2, 1) the icon gets x
            // 0.565 and y 1.13, so it ends up 1.13 by 1.13 in the parent's space.
            go.transform.localScale = new Vector3(v3.y / v3.x, 1, 1) * 1.13f;

            this.lifeBar.transform.parent.AttachChild(go.transform, true);
        }
    }
    
    /// <summary>
    /// Picks a target if none was assigned, collects the skill components when none are listed,
    /// faces the target, and clears the hit animation flag.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (target == null)
        {
            target = FindTarget();
        }
        if (skills == null || skills.Length == 0)
        {
            skills = GetComponents<ZombieSkill>();
        }

        if (target != null)
        {
            UpdateFlipping(transform.position - target.transform.position);
        }

        if (hitEffect != null)
        {
            _hitEffectAnimator = hitEffect.GetComponentInChildren<Animator>();
            _hitEffectAnimator.SetBool("hit", false);
        }
    }

    /// <summary>
    /// Returns null once the scene is missing or complete; otherwise uses the scene's hero, or
    /// searches the scene for a Hero object.
    /// </summary>
    protected virtual Character FindTarget()
    {
        if (BattleScene.Instance == null || BattleScene.Instance.isComplete)
        {
            return null;
        }

        if (BattleScene.Instance.hero != null)
        {
            return BattleScene.Instance.hero;
        }
        else
        {
            //此处应该用GameObject.Find("Hero")，但是为了提高效率，这里假设同一时间场景中必然只有一个hero，所以用FindObjectOfType代替
            return GameObject.FindObjectOfType<Hero>();
        }

    }

    /// <summary>
    /// Early exits come in a set order: a finished scene clears everything; a missing or dying
    /// target idles and searches again (movement resumes next frame); a running skill idles. After
    /// that, the attack mode decides whether chasing starts.
    /// </summary>
    protected override void UpdateBehaviour()
    {
        if (BattleScene.Instance == null || BattleScene.Instance.isComplete)
        {
            target = null;
            animator.SetBool("moving", false);
            animator.SetBool("attacking", false);
            castingSkill = null;
            return;
        }

        if (target == null || target.Dying)
        {
            animator.SetBool("moving", false);
            animator.SetBool("attacking", false);
            //如果没目标了，看看是否有其他target（比如控制他的人已经死了）
            target = FindTarget();
            return;
        }

        if (castingSkill != null)
        {
            animator.SetBool("moving", false);
            animator.SetBool("attacking", false);
            return;

        }

        // Flat vector from zombie to target; used for the distance, for facing (negated) and for
        // the attack-box test.
        var move = target.transform.position - transform.position;
        move.z = 0;
        var distance = move.magnitude;
        // Melee zombies wait until the horizontal gap is at most 4 units. Guard zombies sleep
        // beyond viewRange, Free zombies wander beyond it, and Passive zombies sleep until
        // something else sets _chasing, such as damage. Any other mode starts chasing at once.
        if (!_chasing)
        {
            //对于近战类型的zombie，必须移动到一定范围内才开始行动
            if (attackMode == ZombieAttackMode.Melee && Mathf.Abs(move.x) > 4 )
            {
                return;
            }

            if (attackMode == ZombieAttackMode.Guard)
            {
                if (distance > viewRange)
                {
                    if (sleepFlag == false)
                    {
                        this.AddExtraPrefab("Prefab/Effect/ZombieSleep", new Vector3(0, 0.6f), -1);
                        sleepFlag = true;
                    }
                    //$创建一个ZZZ和一个zombie睡觉的动画
                    return;
                }

            }
            else if (attackMode == ZombieAttackMode.Free)
            {
                if (distance > viewRange)
                {
                    UpdateWandering();
                    return;
                }
            }
            else if (attackMode == ZombieAttackMode.Passive)
            {
                if (sleepFlag == false)
                {
                    this.AddExtraPrefab("Prefab/Effect/ZombieSleep", new Vector3(0, 0.6f), -1);
                    sleepFlag = true;
                }
                return;
            }

            // Chasing is one-way: later frames skip all of the checks above.
            _chasing = true;
            AudioManager.PlaySound(startChasingSound, 0.1f);
        }

        // Leaving sleep removes the sleep effect, but only for the two modes that add it.
        if (sleepFlag == true)
        {
            if (attackMode == ZombieAttackMode.Passive || attackMode == ZombieAttackMode.Guard)
            {
                this.DestroyExtraPrefab("Prefab/Effect/ZombieSleep");
                sleepFlag = false;
            }
        }

        UpdateFlipping(-move);

        CheckAttackRange(move);
    }

    #region Action
    /// <summary>
    /// Inside the box, the attack animation starts each time the timer falls below zero. Outside,
    /// the zombie steps toward the target and the timer keeps running, so it can attack at once on
    /// arrival. Example: ranges 1 and 0.5 with offset (0.8, 0.6) fail on y, so it moves.
    /// </summary>
    public virtual void CheckAttackRange(Vector3 move)
    {
        _attackTiming -= Time.deltaTime;
        if (Mathf.Abs(move.x) <= attackRangeX && Mathf.Abs(move.y) <= attackRangeY)
        {
            if (_attackTiming < 0)
            {
                _attackTiming = attackInterval;
                animator.SetBool("attacking", true);
                animator.SetBool("moving", false);
            }
        }
        else
        {
            transform.position += move.normalized * ActualMoveSpeed * Time.deltaTime;
            animator.SetBool("attacking", false);
            animator.SetBool("moving", true);
        }
    }

    /// <summary>
    /// Rolls for a new point within one unit (flattened to the plane) and drops it if it is outside
    /// the target's moveRange; the roll is retried on a later frame. The zombie then walks until it
    /// is within about 0.32 units (squared distance 0.1).
    /// </summary>
    private void UpdateWandering()
    {
        if (!_wanderTarget.HasValue)
        {
            if (Random.value < wanderingProbability)
            {
                var move = Random.insideUnitSphere;
                move.z = 0;
                _wanderTarget = transform.position + move;
                if (!target.moveRange.Contains(_wanderTarget.Value))
                {
                    _wanderTarget = null;
                    return;
                }
                UpdateFlipping(-move);
            }
            else
            {
                return;
            }
        }

        var remain = _wanderTarget.Value - transform.position;
        remain.z = 0;
        if (remain.sqrMagnitude < 0.1f)
        {
            _wanderTarget = null;
            animator.SetBool("moving", false);
        }
        else
        {
            transform.position += remain.normalized * ActualMoveSpeed * Time.deltaTime;
            animator.SetBool("moving", true);
        }
    }

    /// <summary>
    /// Does nothing while dying or without a target. With no bullet path, damage goes straight to
    /// the target. Otherwise a pooled bullet is launched from bulletTransform, carrying this damage
    /// and limited to attackRangeX in distance.
    /// </summary>
    public virtual void Attack(Character target)
    {
        if (Dying) return;//如果已经死亡直接返回
        if (target == null)
            return;

        AudioManager.PlaySound(attackSound, 0.1f);

        //如果没有发射物，默认近战
        if (string.IsNullOrEmpty(bullet))
        {
            target.TakeDamage(damage);
        }
        else
        {
            GameObject go = PoolManager.Instance.BorrowResource(bullet);
            Bullet b = go.GetComponent<Bullet>();
            b.Init(PoolManager.Instance._resourcePool[bullet]);
            b.damage = this.damage;
            b.maxDistance = attackRangeX;
            b.SetFlipped(!Flipped);
            go.transform.position = bulletTransform.position;
            // Scales the bullet by the same ratio as the zombie, so a zombie enlarged 1.5 times
            // fires bullets 1.5 times larger.
            go.transform.localScale = go.transform.localScale * transform.localScale.x / defaultlocalScale.x;
        }
    }
    #endregion Action

    #region Event Handler

    /// <summary>
    /// Touching a Fence-tagged character makes it the new target; the current target and other
    /// zombies never cause a switch.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (target != null && collision.gameObject == target.gameObject)
        {
            //碰到目标就不用再特别处理了
            return;
        }

        if (collision.gameObject.GetComponent<Zombie>() != null)
        {
            //不要碰到同类型的zombie就改变目标
            return;
        }

        var character = collision.gameObject.GetComponent<Character>();
        if (character != null && character.CompareTag("Fence"))
        {
            //碰到其他可能作为target的目标(在WIKI中称为破坏性上级目标)
            target = character;
        }
    }

    /// <summary>
    /// Each fixed step lerps toward the colour with a factor t/duration that climbs to 1, then
    /// snaps the parts back to white.
    /// </summary>
    private IEnumerator TintParts(SpriteRenderer[] parts, Color c, float duration)
    {
        float t = 0;
        while (t < duration)
        {
            t += Time.deltaTime;

            foreach (var part in damageTintParts)
            {
                part.color = Color.Lerp(part.color, c, t / duration);
            }

            yield return new WaitForFixedUpdate();
        }
        foreach (var part in damageTintParts)
        {
            part.color = Color.white;
        }
    }

    /// <summary>
    /// Runs only when the base accepts the damage. It plays the hit animation, tints red for 0.2 s,
    /// and hides armor below half life (life 140 of 300 gives 0.47). It also forces chasing and
    /// picks a target again, which wakes sleeping Guard and Passive zombies.
    /// </summary>
    public override bool TakeDamage(float damage, int attackType = 0)
    {
        if (base.TakeDamage(damage, attackType))
        {
            if (_hitEffectAnimator != null)
            {
                _hitEffectAnimator.SetTrigger("hit");
            }
            StartCoroutine(TintParts(damageTintParts, Color.red, 0.2f));

            if (armorGameObject != null && life / lifeMax < 0.5f)
            {
                armorGameObject.SetActive(false);
            }
            _chasing = true;
            target = FindTarget();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Hides the life bar and spawns remains after the base death handling.
    /// </summary>
    public override void Die()
    {
        base.Die();
        if (lifeBar != null)
        {
            SetLifeBarActive(false);
        }

        RemainsPrefab();
    }

    /// <summary>
    /// Borrows the remains from the pool and places it at the zombie under the scene's enemies
    /// root. It turns on one random child (the integer range excludes childCount) and returns null
    /// when no remains path is set.
    /// </summary>
    public virtual GameObject RemainsPrefab()
    {
        if (!string.IsNullOrEmpty(remainsPrefab))
        {
            var go = PoolManager.Instance.BorrowResource(remainsPrefab);
            go.transform.position = this.transform.position;
            go.transform.rotation = this.transform.rotation;
            go.transform.parent = BattleScene.Instance.enemiesRoot;
            go.transform.localScale = go.transform.localScale * transform.localScale.x / defaultlocalScale.x;
            go.transform.SetChildActive(Random.Range(0, go.transform.childCount));
            return go;
        }
        return null;
    }

    /// <summary>
    /// Checks the box again when called: a melee zombie hits only if the target is still inside,
    /// while a zombie with a bullet fires even when the target is outside.
    /// </summary>
    public override void OnAttack() 
    {
        if (target == null)
        {
            return;
        }

        Vector3 relativePos = target.transform.position - transform.position;
        if (Mathf.Abs(relativePos.x) <= attackRangeX && Mathf.Abs(relativePos.y) <= attackRangeY)
        {
            //在攻击范围内则打击
            Attack(target);
        }
        else if(!string.IsNullOrEmpty(bullet))
        {
            //不在攻击范围内，但是属于远程攻击
            Attack(target);
        }
    }

    /// <summary>
    /// Called by ZombieSkill.Cast and ActivateEffect; OnFinishSkill clears the mark, which lets
    /// movement, attacks and other skills resume.
    /// </summary>
    public virtual void OnCastSkill(ZombieSkill skill)
    {
        castingSkill = skill;
    }

    public virtual void OnFinishSkill()
    {
        castingSkill = null;
    }
#endregion Event Handler

    // Called by Animation Events
    public void HeadBoom()
    {
        // Plays the head-burst effect one unit above the zombie, then dies 0.1 s later through the
        // coroutine.
        AddExtraPrefab("Prefab/Effect/HeadBoom", new Vector3(0, 1), -1);
        StartCoroutine(HeadBoomDie(0.1f));
    }

    private IEnumerator HeadBoomDie(float duration)
    {
        yield return new WaitForSeconds(duration);
        Die();
    }

    /// <summary>
    /// A boss (defenceType 4) whose bar carries BossBlood shows life over lifeMax, clamped at 0;
    /// every other zombie uses the base bar.
    /// </summary>
    public override void UpdateLifeBar() 
    {
        if (lifeBar == null)
            return;

        if (this.defenceType == 4)
        {
            var bossBldd = lifeBar.GetComponent<BossBlood>();
            if (bossBldd != null)
            {
                bossBldd.UpdateLifeBar(Mathf.Max(0, this.life / this.lifeMax));
                return;
            }
        }
        base.UpdateLifeBar();
    }

    /// <summary>
    /// Resizes every attached effect by the zombie's scale ratio to its default.
    /// </summary>
    public override GameObject AddExtraPrefab(string PrefabPath, Vector3 pos, float lasttime = -1)
    {
        GameObject go = base.AddExtraPrefab(PrefabPath, pos, lasttime);
        if (go != null)
        {
            go.transform.localScale = go.transform.localScale * transform.localScale.x / defaultlocalScale.x;
        }
        return go;
    }
    public override void DestroyExtraPrefab(string PrefabPath)
    {
        base.DestroyExtraPrefab(PrefabPath);
    }
}

/// <summary>
/// Remains get this blood damage scale when they carry ButcherBoom, and play the explosion sound;
/// without remains it returns null.
/// </summary>
public class Zombie_Butcher : Zombie
{
    public float ZombieBloodDamage = 0.02f;

    public override GameObject RemainsPrefab()
    {
        GameObject go = base.RemainsPrefab();
        if (go != null)
        {
            ButcherBoom b = go.GetComponent<ButcherBoom>();
            if (b != null)
            {
                b.GreenDamageScale = this.ZombieBloodDamage;
            }

            AudioManager.PlaySound(AudioManager.ExplosionFilePath, 0.1f);
            return go;
        }

        return null;
    }
}

/// <summary>
/// While the skill with id skill1 runs, moves away from the target along the target-to-zombie
/// direction, with the flip vector reversed from the one used while chasing.
/// </summary>
public class ZombieNurseBoss : Zombie
{
    protected override void UpdateBehaviour()
    {
        base.UpdateBehaviour();
        if (target != null && castingSkill != null && castingSkill.id.Equals("skill1"))
        {
            var move = transform.position - target.transform.position;
            move.z = 0;
            UpdateFlipping(-move);
            transform.position += move.normalized * ActualMoveSpeed * Time.deltaTime;
        }
    }
}

public class Zombie_Mechanic : Zombie
{

}
/// <summary>
/// Inclusive on both ends: a value equal to min or max counts as inside.
/// </summary>
[System.Serializable]
public struct Range
{
    public float min;
    public float max;

    public bool Contains(float value)
    {
        return value >= min && value <= max;
    }
}

/// <summary>
/// One weighted option for the follow-up skill drawn in ZombieSkill.TakeEffects.
/// </summary>
[System.Serializable]
public class ComboZombieSkill
{
    public float _Probability;
    public ZombieSkill _zombieSkill;
}


/// <summary>
/// Hides the life bar as soon as any skill starts.
/// </summary>
public class Zombie_Nurse_Explosion : Zombie
{
    public override void OnCastSkill(ZombieSkill skill)
    {
        base.OnCastSkill(skill);
        SetLifeBarActive(false);
    }
}
public class Zombie_Dr_Beauty_Boss : Zombie
{

}
/// <summary>
/// Deals damage on collisions while Sprinting, and stops physics motion whenever the zombie is
/// outside the hero's moveRange.
/// </summary>
public class ZombieUncle : Zombie
{
    public AudioClip hitCharacterSound;

    public float sprintDamageScale;

    public bool Sprinting;
    /// <summary>
    /// Once true, later sprint contacts with the hero deal no damage until something clears it;
    /// other characters are not limited this way.
    /// </summary>
    public bool isHitHero;

    protected override void Start() 
    {
        base.Start();
    }

    protected override void UpdateBehaviour()
    {

        base.UpdateBehaviour();

        // Any movement from the rigidbody outside the hero's move area sets velocity to zero.
        if (this.rigidbody2D.velocity.sqrMagnitude > 0)
        {
            if (BattleScene.Instance.hero.moveRange.Contains(transform.position) == false)
            {
                this.rigidbody2D.velocity = Vector2.zero;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        if (Sprinting == false)
        {
            return;
        }

        // Hitting something without a rigidbody stops the sprint, but a Character on it can still
        // take damage below.
        if (c.rigidbody == null)
        {
            this.rigidbody2D.velocity = Vector2.zero;
        }

        Character target = c.gameObject.GetComponent<Character>();
        if (target == null)
        {
            return;
        }
        //目前鼠叔只会拍打英雄
        if (target.Equals(BattleScene.Instance.hero))
        {
            if (isHitHero == true)
            {
                return;
            }
            else
            {
                isHitHero = true;//保证一次Hit只会产生一次伤害
            }
        }


        // Sprint damage is sprintDamageScale times damage, so 2 and 15 give 30.
        target.TakeDamage(sprintDamageScale*damage);
        AudioManager.PlaySound(hitCharacterSound);
    }
}

/// <summary>
/// Inherits the sprint collision and move-area clamp unchanged.
/// </summary>
public class ZombieMech : ZombieUncle 
{

}
