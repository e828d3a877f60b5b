/*
 * Base class for effects driven by SkillEffectInstance. OnActivate takes a visual from a pool
 * built from targetEffectPrefab, attaches it to the target's pivot and records it by target, so
 * OnDeactivate can return that same object to the pool. OnUpdate and OnTick are empty hooks for
 * subclasses. With no prefab, the base does nothing.
 */
using UnityEngine;

using System.Collections.Generic;



public class SkillEffect : MonoBehaviour {

    protected GameObjectPool _targetEffectPool;

    /// <summary>
    /// Holds one visual per target. Activating again for the same target overwrites the entry, and
    /// only the last visual is returned.
    /// </summary>
    private Dictionary<Character, GameObject> _targetEffects = new Dictionary<Character, GameObject>();



    public GameObject targetEffectPrefab;



    void Awake() {

        if (targetEffectPrefab != null) {

            _targetEffectPool = new GameObjectPool(targetEffectPrefab);

        }

    }



    public virtual void OnActivate(Character source, Character target) {

        if (targetEffectPrefab != null) {

            GameObject targetEffect = _targetEffectPool.Borrow();

            targetEffect.transform.parent = BattleScene.Instance.enemiesRoot;

            targetEffect.transform.position = Vector3.zero;

            target.Pivot.AttachChild(targetEffect.transform);

            // Divides by the target's scale to counter it: a target at scale 2 gives the visual
            // 0.5.
            targetEffect.transform.localScale = new Vector3(1f / target.transform.localScale.x, 1f / target.transform.localScale.y);

            _targetEffects[target] = targetEffect;

        }

    }



    public virtual void OnDeactivate(Character source, Character target) {

        // The pool exists only when a prefab was set in Awake, and targets that were never
        // activated are skipped.
        if (targetEffectPrefab != null && _targetEffects.ContainsKey(target)) {

            GameObject targetEffect = _targetEffects[target];

            _targetEffectPool.Return(targetEffect);

            _targetEffects.Remove(target);

        }

    }



    public virtual void OnUpdate(Character target) {

    }



    public virtual void OnTick(Character target) {

    }

}
