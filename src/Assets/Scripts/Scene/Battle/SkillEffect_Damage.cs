using UnityEngine;








public class SkillEffect_Damage : SkillEffect {

    public float damageScale;

    private int damage;



    public override void OnActivate(Character source, Character target) {

        if (source is Zombie) {

            // Truncated to an int. A source that is not a Zombie leaves the previous value, which
            // is 0 at first.
            damage = (int)(damageScale * ((Zombie)source).damage);

        }

        base.OnActivate(source, target);

        // Hits once on activation and again on every tick.
        target.TakeDamage(damage);

    }



    public override void OnTick(Character target) {

        base.OnTick(target);

        target.TakeDamage(damage);

    }

}
