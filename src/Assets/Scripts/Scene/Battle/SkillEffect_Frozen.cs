/*
 * Ice burst skill with the same timing as the fire version, but it freezes instead of damaging. On
 * activation it places a pooled blast visual at the target's position under the enemies root and
 * sets its animator to the ice state. Each time more than DelayTime has passed, OnUpdate plays the
 * blast sound and, if the target lies within rangeX and rangeY of the blast, calls Freeze with
 * freezingTime and plays FreezeSound. OnDeactivate returns the visual to this class's own pool.
 */
using UnityEngine;


using System.Collections.Generic;


public class SkillEffect_Frozen : SkillEffect {

    /// <summary>
    /// Kept apart from the base map and pool because the visual sits at the target's world
    /// position, not on its pivot.
    /// </summary>
    private Dictionary<Character, GameObject> __targetEffectsB = new Dictionary<Character, GameObject>();//__targetEffects 特效

    private GameObjectPool _targetEffectPoolB;



    public float DelayTime;

    public float freezingTime;

    private float TempDelay;

    /// <summary>
    /// The most recently borrowed visual; range checks measure from it.
    /// </summary>
    private GameObject targetEffect;

    public AudioClip targetEffectSound; // Explosion 爆炸特效音效

    public AudioClip FreezeSound; // 冻结音效

    public Range rangeX;

    public Range rangeY;



    void Awake() {

        if (targetEffectPrefab != null) {

            _targetEffectPoolB = new GameObjectPool(targetEffectPrefab);

        }

    }



    public override void OnActivate(Character source, Character target) {

        // Reset on each activation, so the first burst comes DelayTime after activation.
        TempDelay = 0;

        if (targetEffectPrefab != null) {

            targetEffect=_targetEffectPoolB.Borrow();

            targetEffect.transform.parent = BattleScene.Instance.enemiesRoot;

            targetEffect.transform.position = target.transform.position;

            BattleScene.Instance.enemiesRoot.AttachChild(targetEffect.transform);

            // FireBoom is cleared and IceBoom set so the visual shows ice whatever state its
            // animator held before.
            targetEffect.GetComponentInChildren<Animator>().SetBool("FireBoom", false);

            targetEffect.GetComponentInChildren<Animator>().SetBool("IceBoom", true);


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

        // The blast sound plays on every burst, even on a miss; the freeze sound plays only when
        // the target is in range. Because the check precedes the increment, with DelayTime 1 a
        // burst comes on the first frame that begins with more than 1 second counted.
        if (TempDelay > DelayTime) {

            TempDelay = 0;

            AudioManager.PlaySound(targetEffectSound);

            if (IsInRange(target)) {

                //给目标添加冻结效果，拿冻结时间给冻结方法

                target.Freeze(freezingTime);

                AudioManager.PlaySound(FreezeSound);

            }

        }

        TempDelay += Time.deltaTime;

    }



    public bool IsInRange(Character target) {

        if (target == null || targetEffect == null) {

            return false;

        }

        // The offset from target to blast must fall inside both ranges; z plays no part.
        Vector3 diff = targetEffect.transform.position - target.transform.position;

        return rangeX.Contains(diff.x) && rangeY.Contains(diff.y);

    }

}
