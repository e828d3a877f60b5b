/*
 * Obstacle character whose health, sounds and scale come from the zombie table by id when
 * applyData is set. Health scales with the level when the entry asks for it, and each accepted hit
 * fires the animator's hit trigger.
 */
using UnityEngine;

/// <summary>
/// 障碍物类.
/// </summary>
public class Roadblock : Character {
	public int id;		// 对应zombies表id
	public bool applyData;
	private Vector3 defaultlocalScale;
	
	public override void Init (GameObjectPool pool)
	{
		InitData();
		
		base.Init (pool);
	}
	
	public virtual void InitData()
	{
		if(applyData)
		{
			ZombieData data = DataManager.Zombies.GetObject(id);
			if(data==null)
				throw new UnityException ("Can't find zombie data by id:"+id);
		
			
			// Level scaling applies only inside a battle scene and for entries with LevelControl,
			// e.g. LifeMax 100 with LifeScale 1.5 gives 150.
			float scale = 1;
			if(BattleScene.Instance != null && data.LevelControl)
			{
				scale = BattleScene.Instance.levelData.LifeScale;
			}
				
			lifeMax = data.LifeMax*scale;
			hitSound = data.HurtSoundPath;
			dieSound = data.DieSoundPath;
			
			transform.localScale = defaultlocalScale * data.PrefabScale;
		}

		if(lifeBar!=null)
			SetLifeBarActive(false);
	}
	
	protected override void Awake()
	{
		base.Awake();

		// Recorded before InitData, so later Init calls scale from the original size instead of
		// compounding.
		defaultlocalScale = transform.localScale;
		InitData();
	}
	
	public override bool TakeDamage (float damage, int attackType = 0)
	{
		if(base.TakeDamage(damage, attackType))
		{
			//animaition
			animator.SetTrigger("hit");
			return true;
		}
		return false;
	}
	
	public override void Die ()
	{
		base.Die ();
		
		if(lifeBar!=null)
			SetLifeBarActive(false);
	}
}
