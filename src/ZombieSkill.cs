/*
 * Skills that sit beside a Zombie and trigger themselves. Each frame an active skill counts down
 * its cooldown. When CanCast passes (zombie alive and chasing, no other skill running, life inside
 * the window, a random roll, an optional range box), Cast marks it as the zombie's castingSkill,
 * sets its animator flag and, unless animation triggers them, runs TakeEffects. TakeEffects places
 * a copy of each effect on the chosen targets and draws a follow-up skill; OnFinishCasting clears
 * the flag and the zombie's state, then casts that follow-up. Subclasses change cast conditions,
 * spawn zombies, end casting on a timer, swap visuals or shake the screen.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Zombie))]
public class ZombieSkill : MonoBehaviour
{
    public string id;

    /// <summary>
    /// A passive skill returns at the top of Update, so it never counts down or casts itself,
    /// though another skill's follow-up can still call Cast on it.
    /// </summary>
    public bool passive;
    public float cooldown;
    /// <summary>
    /// Per-frame chance, checked after the cheaper tests; the cast fails when Random.value exceeds
    /// it, so 1 always passes.
    /// </summary>
    public float probability;
    /// <summary>
    /// Values from 0 to 1 mean a fraction of lifeMax; any other value is an absolute life amount.
    /// </summary>
    public float minLife;
    public float maxLife;

    public string animationParameter;

    /// <summary>
    /// When true, Cast leaves TakeEffects to be called from elsewhere.
    /// </summary>
    public bool triggerEffectsByAnimation;
    
    //使用技能的范围
    public Range rangeX;
    public Range rangeY;
    public bool castInRange;
    /// <summary>
    /// When set, InitData replaces both ranges with the zombie's attack box and forces castInRange
    /// on.
    /// </summary>
    public bool useAttackRange;
    
    //产生效果
    public SkillEffectInstance[] effects;
    
    //下一个准备使用的技能
    public ZombieSkill _NextZombieSkill;

    /// <summary>
    /// Weighted follow-up choices; one entry is taken without a roll.
    /// </summary>
    public List<ComboZombieSkill> _ComboZombieSkill;

    
    //使用技能的声音
    public AudioClip castSound;

    //产生效果时候的声音
    public AudioClip makeTakeEffectSound;

    //在敌方或自己身上受到效果时候的声音
    public AudioClip takeEffectSound;


    #region Getter
    /// <summary>
    /// With lifeMax 300, minLife 0.5 gives 150, while 50 stays 50; note that 1 means full life, not
    /// 1 point.
    /// </summary>
    public float minLifeTemp
    {
        get
        {
            if (minLife >= 0 && minLife <= 1)
            {
                return zombie.lifeMax * minLife;
            }
            else
            {
                return minLife;
            }
        }
    }
    public float maxLifeTemp
    {
        get
        {
            if (maxLife >= 0 && maxLife <= 1)
            {
                return zombie.lifeMax * maxLife;
            }
            else
            {
                return maxLife;
            }
        }

    }
    #endregion Getter

    /// <summary>
    /// Resolved in Awake or InitData, whichever runs first.
    /// </summary>
    protected Zombie zombie;
    /// <summary>
    /// Starts at 0, so a fresh skill can cast on its first frame.
    /// </summary>
    private float _cooldownRemaining;

    void Awake()
    {
        if (zombie == null)
        {
            zombie = GetComponent<Zombie>();
        }
    }

    public virtual void OnEnable()
    {
    }
    //初始化数据
    public void InitData()
    {
        // Zombie.InitData calls this, possibly before this component's Awake has run, so the
        // zombie is fetched here too.
        if (zombie == null)
        {
            zombie = GetComponent<Zombie>();
        }
        if (useAttackRange)
        {
            // An attackRangeX of 1.5 gives rangeX from -1.5 to 1.5.
            castInRange = true;
            rangeX.min = -zombie.attackRangeX;
            rangeX.max = zombie.attackRangeX;
            rangeY.min = -zombie.attackRangeY;
            rangeY.max = zombie.attackRangeY;
        }
    }

    /// <summary>
    /// The cooldown is reduced only while positive, and CanCast is tried every frame after that.
    /// </summary>
    public virtual void Update()
    {
        // 不是主动技能
        if (passive)
        {
            return;
        }

        // 冷却中
        if (_cooldownRemaining > 0)
        {
            _cooldownRemaining -= Time.deltaTime;
        }

        if (CanCast())
        {
            Cast();
        }
    }

    /// <summary>
    /// Checks run in order from cheapest to the random roll and the range test; any failure stops
    /// the cast for this frame.
    /// </summary>
    public virtual bool CanCast()
    {
        if (zombie.Dying)
        {
            return false;
        }

        if (!zombie._chasing)
        {
            return false;
        }

        if (zombie.castingSkill != null)
        {
            return false;
        }

        if (_cooldownRemaining > 0)//冷却中
        {
            return false;
        }

        // With lifeMax 200, minLife 0 and maxLife 0.5, the skill casts only while life is 100 or
        // less.
        if (zombie.life < minLifeTemp || zombie.life > maxLifeTemp)
        {
            return false;
        }

        if (Random.value > probability)
        {
            return false;
        }

        if (castInRange && !IsInRange(zombie.target))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The cooldown starts at cast time, not when casting finishes.
    /// </summary>
    public void Cast()
    {
        _cooldownRemaining = cooldown;
        zombie.OnCastSkill(this);
        AudioManager.PlaySound(castSound);

        if (!string.IsNullOrEmpty(animationParameter))//如果使用技能的时候播放动画
        {
            zombie.animator.SetBool(animationParameter, true);
        }

        if (!triggerEffectsByAnimation)//如果技能的效果是直接触发的，不是基于动画帧的
        {
            TakeEffects();
        }
    }
    #region 
    //根据源（包括施放技能的zombie自己）和攻击目标的位置相对关系判断是否在攻击范围内
    protected virtual bool IsInRange(Character target)
    {
        // The offset runs from target to zombie, and x is mirrored while the zombie is flipped, so
        // ranges are relative to facing. Zombie at x 2 and target at x 0, not flipped, gives 2,
        // which lies inside -1..3.
        if (!castInRange)
        {
            return true;
        }

        if (target == null)
        {
            return false;
        }

        Vector3 offset = zombie.transform.position - target.transform.position;
        if (zombie.Flipped)
        {
            offset.x = -offset.x;
        }
        return rangeX.Contains(offset.x) && rangeY.Contains(offset.y);
    }

    /// <summary>
    /// Measures from the given source and its facing, and ignores castInRange.
    /// </summary>
    protected virtual bool IsInRange(Character source, Character target)
    {
        if (target == null)
        {
            return false;
        }

        Vector3 offset = source.transform.position - target.transform.position;
        if (source.Flipped)
        {
            offset.x = -offset.x;
        }
        return rangeX.Contains(offset.x) && rangeY.Contains(offset.y);
    }
    #endregion 
    /// <summary>
    /// Plays the effect sound, applies each effect according to its target type, then draws the
    /// follow-up skill.
    /// </summary>
    public virtual void TakeEffects()
    {
        AudioManager.PlaySound(makeTakeEffectSound);

        foreach (var effect in effects)
        {
            // Target needs the target in range; Self always applies; Both always hits self and the
            // target when in range; Zombie does nothing; Area hits every Zombie returned by
            // GetEnemies that is inside the range.
            if (effect.targetType == SkillEffectInstance.TargetType.Target  && IsInRange(zombie.target))
            {
                ActivateEffect(effect, zombie, zombie.target);
            }
            else if (effect.targetType == SkillEffectInstance.TargetType.Self)
            {
                ActivateEffect(effect, zombie, zombie);
            }
            else if (effect.targetType == SkillEffectInstance.TargetType.Both)
            {
                if (IsInRange(zombie.target))
                {
                    ActivateEffect(effect, zombie, zombie.target);
                }

                ActivateEffect(effect, zombie, zombie);
            }
            else if (effect.targetType == SkillEffectInstance.TargetType.Zombie)
            {
                // do nothing
            }
            else if (effect.targetType == SkillEffectInstance.TargetType.Area)
            {
                Character[] all = BattleScene.Instance.GetEnemies();
                foreach (Character target in all)
                {
                    if (target is Zombie && IsInRange(target))
                    {
                        ActivateEffect(effect, zombie, target);
                    }
                }
            }
        }

        // The follow-up is cleared first, so an empty list leaves none. A zero weight total logs
        // an error and also leaves none.
        _NextZombieSkill = null;
        float totalProbability = 0.0f;
        if (_ComboZombieSkill == null || _ComboZombieSkill.Count == 0)
        {
            return;
        }
        else if (_ComboZombieSkill.Count == 1)
        {
            _NextZombieSkill = _ComboZombieSkill[0]._zombieSkill;
            return ;
        }
        else
        {
            foreach (ComboZombieSkill cz in _ComboZombieSkill)
            {
                totalProbability += cz._Probability;
            }
            if (totalProbability == 0)
            {
                Debug.LogError("Probability Sum is 0!");
                return ;
            }

            // Cumulative pick: weights 1 and 3 give a total of 4; a roll of 2.5 passes 1 and lands
            // below 4, choosing the second.
            float count = Random.value * totalProbability;
            float tempCount = 0.0f;
            foreach (ComboZombieSkill cz in _ComboZombieSkill)
            {
                tempCount += cz._Probability;
                if (count < tempCount)
                {
                    _NextZombieSkill = cz._zombieSkill;

                    break;
                }
            }
        }

    }

    /// <summary>
    /// Skipped when source or target is null. Marks the zombie as casting if it is not yet, then
    /// clones the effect, attaches it under the target and activates it.
    /// </summary>
    void ActivateEffect(SkillEffectInstance effect, Character source, Character target)
    {
        if (target == null || source == null)
        {
            return;
        }
        if (zombie.castingSkill == null) 
        {
            zombie.OnCastSkill(this);
        }

        SkillEffectInstance e = Instantiate(effect) as SkillEffectInstance;
        target.transform.AttachChild(e.transform, false);
        e.Activate(source, target);

        AudioManager.PlaySound(takeEffectSound);
    }

    /// <summary>
    /// Must be called to release castingSkill; until then the zombie idles and no other skill can
    /// start.
    /// </summary>
    virtual public void OnFinishCasting()
    {
        if (!string.IsNullOrEmpty(animationParameter))
        {
            zombie.animator.SetBool(animationParameter, false);
        }

        zombie.OnFinishSkill();

        // The follow-up is cast directly, without CanCast, so cooldown, life window and range are
        // not checked.
        if (_NextZombieSkill != null)
        {
            _NextZombieSkill.Cast();
        }
    }
}

/// <summary>
/// Casts only when the base checks pass and no other living zombie, with a name different from this
/// object's, is inside this skill's range measured from the zombie's target.
/// </summary>
public class ZombieSkill_RunAway : ZombieSkill
{
    public override bool CanCast()
    {
        // 满足父类条件，且自己在某敌人攻击范围内
        if (base.CanCast())
        {
            Character[] others = BattleScene.Instance.GetEnemies();
            foreach (Character other in others)
            {
                if (other.Dying)
                {
                    continue;
                }
                else if (!(other is Zombie))
                {
                    continue;
                }
                else if (other.name.Equals(this.name))
                {
                    continue;
                }
                else if (IsInRange(zombie.target, other))
                {
                    return false;                    
                }
            }

            return true;
        }
        else
        {
            return false;
        }
    }
}

/// <summary>
/// Spawns count zombies of spawnZombieId from a pool built from that record's prefab path, after
/// the base effects run.
/// </summary>
public class ZombieSkill_Spawn : ZombieSkill
{
    public int count = 1;
    public int spawnZombieId;

    public Transform spawnPosition;

    private GameObjectPool _pool;

    /// <summary>
    /// The pool is created once, on first enable, and reused on later enables.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        if (_pool == null)
        {
            _pool = new GameObjectPool(DataManager.Zombies.GetObject(spawnZombieId).PrefabPath);
        }
    }

    public override void TakeEffects()
    {
        base.TakeEffects();

        for (int i = 0; i < count; i++)
        {
            var go = _pool.Borrow();
            go.transform.parent = BattleScene.Instance.enemiesRoot;
            if (spawnPosition != null)
            {
                go.transform.position = spawnPosition.position;
            }
            else
            {
                // Without a spawn point, the offset is random within the skill's ranges: rangeX
                // -1..1 places spawns up to one unit to either side.
                go.transform.position = transform.position + new Vector3(Random.Range(rangeX.min, rangeX.max), Random.Range(rangeY.min, rangeY.max));
            }
            // Spawned zombies reload data for the new id and use the Attacking mode, which none of
            // the attack-mode checks hold back, so they chase at once. Each gets one gold drop,
            // whose value InitData fills in.
            var c = go.GetComponent<Character>();
            (c as Zombie).id = spawnZombieId;
            (c as Zombie).applyData = true;
            (c as Zombie).attackMode = ZombieAttackMode.Attacking;

            (c as Zombie).lootObject = PoolManager.Instance.BorrowResource(Zombie.lootPrefabPath);
            PoolManager.Instance.ReturnResource(Zombie.lootPrefabPath, (c as Zombie).lootObject);
            (c as Zombie).lootCount = 1;
            (c as Zombie).lootValue = 0;
            Loot loot = c.lootObject.GetComponent<Loot>();
            loot.resourcePath = Zombie.lootPrefabPath;
            if (c != null)
            {
                c.Init(_pool);
            }
        }
    }
}

/// <summary>
/// Replaces the base Update entirely, so this skill never casts itself; once it is the casting
/// skill it finishes after slightly more than DelayTime, for example about 2 s when DelayTime is 2.
/// </summary>
public class ZombieSkill_Burning : ZombieSkill
{
    public float DelayTime;
    private float TempTime;

    public override void OnEnable()
    {
        base.OnEnable();
        TempTime = 0;
    }

    public override void Update()
    {
        if (zombie.castingSkill != null)
        {
            if (zombie.castingSkill.id.Equals(this.id))
            {
                if (this.TempTime > DelayTime)
                {
                    this.TempTime = 0;
                    OnFinishCasting();
                    return;
                }
                this.TempTime += Time.deltaTime;
            }
        }
    }
}

/// <summary>
/// Same timer as the burning skill: no self-casting, and casting finishes once the elapsed time
/// passes DelayTime.
/// </summary>
public class ZombieSkill_Frozen : ZombieSkill
{
    public float DelayTime;
    private float TempTime;

    public override void OnEnable()
    {
        base.OnEnable();
        TempTime = 0;
    }

    public override void Update()
    {
        if (zombie.castingSkill != null)
        {
            if (zombie.castingSkill.id.Equals(this.id))
            {
                if (this.TempTime > DelayTime)
                {
                    this.TempTime = 0;
                    OnFinishCasting();
                    return;
                }
                this.TempTime += Time.deltaTime;
            }
        }
    }
}

public class ZombieSkill_Fury : ZombieSkill
{
}

/// <summary>
/// After the base draw, shows the beaker child that matches the chosen follow-up skill's id; any
/// other id leaves the beaker unchanged.
/// </summary>
public class ZombieSkill_Mixed : ZombieSkill
{
    public Transform beakerBase;

    public override void TakeEffects()
    {
        base.TakeEffects();

        if (_NextZombieSkill == null)
        {
            return;
        }

        if (_NextZombieSkill.id.Equals("skill2"))
        {
            beakerBase.SetChildActive("Zombie_Dr.Beauty_beaker_Green");
        }
        else if (_NextZombieSkill.id.Equals("skill3"))
        {
            beakerBase.SetChildActive("Zombie_Dr.Beauty_beaker_Red");
        }
        else if (_NextZombieSkill.id.Equals("skill4"))
        {
            beakerBase.SetChildActive("Zombie_Dr.Beauty_beaker_Blue");
        }
    }
}

/// <summary>
/// Shakes the screen after the base effects and follow-up draw.
/// </summary>
public class ZombieSkill_Shake : ZombieSkill
{
    public float shakeAmplitude = 0.1f;
    public float shakeDuration = 1.0f;

    public override void TakeEffects()
    {
        base.TakeEffects();
        BattleScene.Instance.ShakeScreen(shakeAmplitude, shakeDuration);
    }
}
