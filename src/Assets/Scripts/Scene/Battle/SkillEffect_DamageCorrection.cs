using UnityEngine;




public class SkillEffect_DamageCorrection : SkillEffect {

    public float damageScaleCorrection;



    public override void OnActivate(Character source, Character target) {

        base.OnActivate(source, target);

        // Additive, and undone by the same amount on deactivate, so stacked effects can end in any
        // order.
        target.damageScale += damageScaleCorrection;

    }



    public override void OnDeactivate(Character source, Character target) {

        base.OnDeactivate(source, target);

        target.damageScale -= damageScaleCorrection;

    }

}
