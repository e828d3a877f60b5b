/*
 * Adds speedScaleCorrection to the target's moveSpeedScale only when that scale is exactly 1, so
 * it does not stack with other speed changes.
 */
using UnityEngine;




public class SkillEffect_MoveSpeed : SkillEffect {

    private float realSpeedScaleCorrection;

    public float speedScaleCorrection = 0.5f;



    public override void OnActivate(Character source, Character target) {

        base.OnActivate(source, target);

        // Keeps the amount actually added so that deactivation removes exactly that. From 1 it
        // goes to 1.5 and back to 1; if the scale was already 1.5, it adds 0 and removes 0.
        realSpeedScaleCorrection = speedScaleCorrection;

        if (target.moveSpeedScale != 1) {

            realSpeedScaleCorrection = 0;

        }

        target.moveSpeedScale += realSpeedScaleCorrection;

    }



    public override void OnDeactivate(Character source, Character target) {

        base.OnDeactivate(source, target);

        target.moveSpeedScale -= realSpeedScaleCorrection;

    }

}
