/*
 * Adds speedScaleCorrection to the target's moveSpeedScale with no check and removes it on
 * deactivation. Two active copies at 0.5 take a scale of 1 to 2.
 */
using UnityEngine;




public class SkillEffect_RunAway : SkillEffect {

    public float speedScaleCorrection =0.5f;



    public override void OnActivate(Character source, Character target) {

        base.OnActivate(source, target);

        target.moveSpeedScale += speedScaleCorrection;

    }



    public override void OnDeactivate(Character source, Character target) {

        base.OnDeactivate(source, target);

        target.moveSpeedScale -= speedScaleCorrection;

    }

}
