/*
 * Launches the source toward the target at a fixed speed and stops it when the effect ends.
 */
using UnityEngine;









public class SkillEffect_Sprint : SkillEffect {

    public float speed;



    public override void OnActivate(Character source, Character target) {

        base.OnActivate(source, target);

        Vector3 diff = target.transform.position - source.transform.position;

        source.UpdateFlipping(-diff);

        // z is cleared before normalizing so that speed applies in the 2D plane: an offset of (3,
        // 4) becomes (0.6, 0.8) times speed.
        diff.z = 0f;

        source.rigidbody2D.velocity = diff.normalized * speed;



        // Marks a ZombieUncle as sprinting and clears isHitHero, so each sprint starts with no hit
        // recorded.
        if (source is ZombieUncle)

        {

            ((ZombieUncle)source).Sprinting = true;

            ((ZombieUncle)source).isHitHero = false;

        }

    }



    public override void OnDeactivate(Character source, Character target) {

        base.OnDeactivate(source, target);

        // OnFinishSkill runs before the velocity is zeroed.
        if (source is Zombie) {

            (source as Zombie).OnFinishSkill();

        }

        source.rigidbody2D.velocity = Vector2.zero;

        if (source is ZombieUncle) {

            ((ZombieUncle)source).Sprinting = false;

        }

    }

}
