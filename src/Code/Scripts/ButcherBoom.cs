/*
 * Enemy whose attack hurts the hero only inside an attackRangeX by attackRangeY box, and only
 * while it is not dying, the battle is not complete and a hero exists. Its UpdateBehaviour is
 * empty.
 */
using UnityEngine;

public class ButcherBoom : Character
{

	public float GreenDamageScale; // 绿色 伤害值
	public float attackRangeX;
	public float attackRangeY;

	protected override void UpdateBehaviour()
    {
	}

    public override void OnAttack()
    {
        if (Dying) return;
		if ( BattleScene.Instance.isComplete) return;
        if (BattleScene.Instance.hero == null) return;
        base.OnAttack();
		
		//判断范围 同僵尸
		Vector3 dist = BattleScene.Instance.hero.transform.position - transform.position;
		if (Mathf.Abs(dist.x) <= attackRangeX && Mathf.Abs(dist.y) <= attackRangeY)
		{
			BattleScene.Instance.hero.TakeDamageByScale(GreenDamageScale, 0);
		}
	}
	
}
