/*
 * An explosive roadblock that, when it dies, damages and freezes nearby characters inside an
 * elliptical blast. InitData copies the blast settings from the zombie table row matching id. Die
 * either resolves at once or waits _DieDealyTime seconds through Invoke. DieDelay then runs the
 * base death and scans the scene, scaling damage down linearly toward the edge of the ellipse.
 */
using System;
using UnityEngine;

public class Explosive : Roadblock
{
        /// <summary>
        /// At most 1 it is a fraction of each target's lifeMax; above 1 it is flat points. Both
        /// cases are scaled by falloff afterwards.
        /// </summary>
        public float damage;

        public Vector2 range;

        public float FreezeTime = 0;

		/// <summary>
		/// Multiplier applied only to the hero; 0 spares the hero from both damage and freeze.
		/// </summary>
		public float heroDamageScale;

        private Hero _hero;

	public override void InitData()
	{
		if(applyData)
		{
			ZombieData zombieData = DataManager.Zombies.GetObject(id);
			if(zombieData == null)
			{
				throw new UnityException("Can't find zombie data by id:"+id);
			}
			
			range = new Vector2(zombieData.AttackRangeX, zombieData.AttackRangeY);
		        // The AttackInterval column is reused here as the hero multiplier.
		        heroDamageScale = zombieData.AttackInterval;

                    this._DieDealyTime = zombieData.DieDelay;

		    float damageScale = 1.0f;
		    // Level scaling applies only when a battle scene exists and the zombie row is flagged
		    // LevelControl; otherwise the factor stays 1.
		    if(BattleScene.Instance != null && zombieData.LevelControl)
		    {
			    damageScale = BattleScene.Instance.levelData.DamageScale;
		    }

		    damage = zombieData.Damage * damageScale;

		    FreezeTime = zombieData.FreezeTimeScale;
                }
                // Runs whether or not applyData is set, after the fields above are filled.
                base.InitData();
	}
	
        public float _DieDealyTime = 0;

	public override void Die()
	{
                if (_DieDealyTime <= 0)
                        DieDelay();
                else
                        Invoke("DieDelay", _DieDealyTime);
	}

        public void DieDelay()
        {

                base.Die();
                // Expects BattleScene.Instance to be set when the blast resolves.
                _hero = BattleScene.Instance.hero;
                foreach (Character t in UnityEngine.Object.FindObjectsOfType<Character>())
                {
                        if (t == this)
                                continue;
                        if (t.CompareTag("Fence"))
                                continue;
                        float x = Mathf.Abs(t.transform.position.x - transform.position.x) / range.x;
                        float y = Mathf.Abs(t.transform.position.y - transform.position.y) / range.y;
                        // This is the normalized elliptical distance. With range (4, 2) and
                        // offsets (2, 1), x = y = 0.5 and scale ≈ 0.707, so falloff is about 0.29.
                        // A zero range component yields Infinity or NaN, which fails the check
                        // below and skips that target.
                        float scale = Mathf.Sqrt(x * x + y * y);
                        if (scale < 1)
                        {
                                float newDamage = 0;
                                if (damage <= 1)
                                {
                                        // With damage 0.5, lifeMax 200 and scale 0.707, the target
                                        // takes 200 × 0.5 × 0.29 ≈ 29 points.
                                        newDamage = t.lifeMax * damage * (1 - scale);
                                }
                                else
                                {
                                        newDamage = damage * (1 - scale);
                                }

                                if (t == _hero)
                                {
                                        if (heroDamageScale == 0)
                                                continue;
                                        newDamage *= heroDamageScale;
                                }
                                t.TakeDamage(newDamage, 0);
                                t.Freeze(FreezeTime);
                        }
                }
        }

}
