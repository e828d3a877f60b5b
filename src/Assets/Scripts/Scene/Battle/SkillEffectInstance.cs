/*
 * Runs one timed use of a SkillEffect between a source and a target. Activate sets optional
 * animator bools and calls effect.OnActivate. Update then adds frame time to a timer, calls
 * OnUpdate every frame and OnTick every tickInterval seconds. When duration is reached it calls
 * Deactivate, which clears the bools and calls OnDeactivate, and then destroys its own GameObject.
 */
using UnityEngine;








public class SkillEffectInstance : MonoBehaviour {

    public SkillEffect effect;

    public string sourceAnimationParameter;

    public string targetAnimationParameter;

    public float duration;

    public float tickInterval;

    public TargetType targetType;



    private Character _source;

    private Character _target;

    private float _timer;

    private float _tickTimer;



    /// <summary>
    /// Target is an alias with the same value as Hero (0), so the two names compare equal.
    /// </summary>
    public enum TargetType{

        Hero = 0,
        Self = 1,
        Both = 2,
        Zombie = 3,    //僵尸面前
        Area = 4,      //领地内
        Target = Hero,

    }


    /// <summary>
    /// True from Activate until Deactivate clears _target. Update does nothing outside that span.
    /// </summary>
    public bool Activated {

        get { return _target != null; }

    }



    void Start() {

        if (effect == null) {

            effect = GetComponent<SkillEffect>();

        }

    }



    public void Activate(Character source, Character target) {

        _source = source;

        _target = target;



        // An empty parameter name means that side's animator is left alone.
        if (!string.IsNullOrEmpty(sourceAnimationParameter)) {

            _source.animator.SetBool(sourceAnimationParameter, true);

        }

        if (!string.IsNullOrEmpty(targetAnimationParameter)) {

            _target.animator.SetBool(targetAnimationParameter, true);

        }



        effect.OnActivate(source, _target);

    }



    public void Deactivate() {

        if (!string.IsNullOrEmpty(sourceAnimationParameter)) {

            _source.animator.SetBool(sourceAnimationParameter, false);

        }

        if (!string.IsNullOrEmpty(targetAnimationParameter)) {

            _target.animator.SetBool(targetAnimationParameter, false);

        }



        effect.OnDeactivate(_source, _target);

        _target = null;

    }



    void Update() {

        if (!Activated) {

            return;

        }

        _timer += Time.deltaTime;

        // Deactivate runs before Destroy so the effect can undo its changes. In the final frame
        // OnUpdate is not called.
        if (_timer >= duration) {

            Deactivate();

            Destroy(gameObject);

            return;

        }



        effect.OnUpdate(_target);

        // A tickInterval of 0 or below turns ticks off. With 1, the first tick comes on the frame
        // where the total reaches 1 second. The timer then resets to 0, dropping any overshoot.
        if (tickInterval > 0f) {

            _tickTimer += Time.deltaTime;

            if (_tickTimer >= tickInterval) {

                _tickTimer = 0f;

                effect.OnTick(_target);

            }

        }

    }

}
