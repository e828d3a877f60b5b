/*
 * Fire burst skill. On activation it works out damage from a Zombie source, places a pooled blast
 * visual at the target's position under the enemies root and sets its animator to the fire state.
 * While running, OnUpdate counts time, and each time more than DelayTime has passed it plays the
 * blast sound and damages the target if it is within rangeX and rangeY of the blast. OnDeactivate
 * returns the visual to this class's own pool.
 */
using UnityEngine;


using System.Collections.Generic;


public class SkillEffect_Burning : SkillEffect {

    /// <summary>
    /// Uses its own map and pool, built in this Awake, because the visual is placed at the target's
    /// world position rather than attached to its pivot.
    /// </summary>
    private Dictionary<Character, GameObject> __targetEffectsB = new Dictionary<Character, GameObject>();//__targetEffects 特效

    private GameObjectPool _targetEffectPoolB;



    public float DelayTime;

    /// <summary>
    /// A non-Zombie source leaves damage at the value from the previous activation, zero at first.
    /// </summary>
    private float damage;

    public float damageScale;

    private float TempDelay;

    /// <summary>
    /// Holds the most recently borrowed visual; IsInRange measures from it.
    /// </summary>
    private GameObject targetEffect;

    public AudioClip targetEffectSound; // Explosion 爆炸特效音效

    public Range rangeX;

    public Range rangeY;



    void Awake() {

        if (targetEffectPrefab != null) {

            _targetEffectPoolB = new GameObjectPool(targetEffectPrefab);

        }

    }



    public override void OnActivate(Character source, Character target) {

        if (source is Zombie) {

            // The cast truncates: damageScale 1.5 times zombie damage 7 gives 10.5, stored as 10.
            damage = (int)(damageScale * ((Zombie)source).damage);

        }

        // Resetting the counter makes the first burst come DelayTime after activation.
        TempDelay = 0;

        if (targetEffectPrefab != null) {

            targetEffect = _targetEffectPoolB.Borrow();

            targetEffect.transform.parent = BattleScene.Instance.enemiesRoot;

            targetEffect.transform.position = target.transform.position;

            BattleScene.Instance.enemiesRoot.AttachChild(targetEffect.transform);

            // Both bools are set so the visual shows the fire state whatever its animator held
            // last.
            targetEffect.GetComponentInChildren<Animator>().SetBool("FireBoom", true);
            targetEffect.GetComponentInChildren<Animator>().SetBool("IceBoom", false);
            __targetEffectsB[target] = targetEffect;

        }

    }



    public override void OnDeactivate(Character source, Character target)
    {

        if (targetEffectPrefab != null && __targetEffectsB.ContainsKey(target))
        {
            GameObject targetEffect = __targetEffectsB[target];
            _targetEffectPoolB.Return(targetEffect);
            __targetEffectsB.Remove(target);
        }

    }



    public override void OnUpdate(Character target) {

        // The check comes before the increment and is strict: with DelayTime 0.5, the burst fires
        // on the first frame that starts with more than 0.5 accumulated, and then the count starts
        // again from 0.
        if (TempDelay > DelayTime) {

            TempDelay = 0;

            AudioManager.PlaySound(targetEffectSound);

            if (IsInRange(target)) {

                target.TakeDamage(damage);

            }

        }

        TempDelay += Time.deltaTime;

    }



    public bool IsInRange(Character target) {

        if (target == null || targetEffect == null) {

            return false;

        }

        Vector3 diff = targetEffect.transform.position - target.transform.position;

        // The blast's offset from the target must fall in both ranges, on x and on y; z is
        // ignored.
        return rangeX.Contains(diff.x) && rangeY.Contains(diff.y);

    }

}
