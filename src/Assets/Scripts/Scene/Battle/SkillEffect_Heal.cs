/*
 * Heals a target below full life once on activation and again on every tick, through HealByScale
 * with lifeScale and 20.
 */
using UnityEngine;








public class SkillEffect_Heal : SkillEffect {

    public float lifeScale;



    public override void OnActivate(Character source, Character target) {

        // A target already at full life on activation gets neither the visual nor the heal.
        if (target.life < target.lifeMax) {

            base.OnActivate(source, target);

            target.HealByScale(lifeScale, 20f);

        }

    }



    public override void OnTick(Character target) {

        base.OnTick(target);

        if (target.life < target.lifeMax) {

            target.HealByScale(lifeScale, 20f);

        }

    }

}
