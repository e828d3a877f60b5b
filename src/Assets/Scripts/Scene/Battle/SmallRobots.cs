/*
 * A zombie that plays MoveSound at most once every soundTime seconds during its attack range
 * checks.
 */
using UnityEngine;

public class SmallRobots : Zombie {

    public AudioClip MoveSound;

    private float TempDelay;

    public float soundTime = 1;
    public override void CheckAttackRange(Vector3 move)
    {
        base.CheckAttackRange(move);
        // The time only builds up through CheckAttackRange calls, so the first sound comes after
        // soundTime has passed in them.
        if (TempDelay > soundTime) {

            TempDelay = 0;

            AudioManager.PlaySound(MoveSound);

        }

        TempDelay += Time.deltaTime;
    }


}
