/*
 * Moves a projectile along its own local axes each frame. It damages the Character it touches and,
 * when damageRange is set, every other live enemy in a box around it. Die only disables the
 * collider and sets the animator's dying flag, and the disabled collider is what stops Update and
 * blocks a second Die. Init resets distance, scale and kill count so a pooled bullet starts fresh,
 * and OnDestroy hands the object to the pool given there, if any.
 */
using UnityEngine;
// 子弹
public class Bullet : SceneObject
{
	public Vector2 moveSpeed;
	public float maxDistance;
	public int attackType;
	public float damage;
	public Vector2 damageRange;
	public string hitSound;
	public bool destroyOnHit;
	public float FreezingTime;
	public float Knockback;
	
	private float _distance;
	private Animator _animator;
	private GameObjectPool pool;
	/// <summary>
	/// Captured in Awake so that Init can undo scale changes from a previous use.
	/// </summary>
	private Vector3 defaultlocalScale;
	/// <summary>
	/// Counts damage applications with a nonzero attackType. If it is above zero when the bullet
	/// dies, the hero's _hitCounter goes up by one.
	/// </summary>
	private int killNum;

	public void Init(GameObjectPool _pool)
	{
		pool = _pool;
		collider2D.enabled = true;
		_distance = 0;
		transform.localScale = defaultlocalScale;
		killNum = 0;
	}

	void Awake()
	{
		defaultlocalScale = transform.localScale;
	}

	public void SetFlipped(bool flipped)
	{
		Vector3 eulerAngles = transform.localEulerAngles;
		// A 180-degree turn about y reverses the local x axis, so Update's Translate sends the
		// same moveSpeed the other way.
		eulerAngles.y = flipped ? 180 : 0;
		transform.localEulerAngles = eulerAngles;
	}

	void Start ()
	{
	    _animator = GetComponentInChildren<Animator>();
	    if (_animator != null)
	    {
	        _animator.SetBool("dying", false);
	    }
	}

	
	protected override void Update ()
	{
		if (!collider2D.enabled) return;
		var moveDist = moveSpeed*Time.deltaTime;
		transform.Translate(moveDist, transform);
		base.Update();
		_distance += moveDist.magnitude;
		// A maxDistance of 0 or less means no range limit.
		if (maxDistance > 0 && _distance >= maxDistance)
		{
			Die();
		}
	}
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		AudioManager.PlaySound(hitSound, 0.1f);
		Character target = collider.gameObject.GetComponent<Character>();
		if (target != null)
		{
	        OnDamage(target);
        }
		
        // Both half-extents must be nonzero for area damage. Fence-tagged and dying characters and
        // the direct target are skipped, so no one is hit twice.
        if (damageRange.x != 0 && damageRange.y != 0)
        {
            Character[] enemies = BattleScene.Instance.GetEnemies();
            foreach (Character character in enemies)
            {
                if (character.Dying) continue;
                if (character.CompareTag("Fence")) continue;
                // 已经有目标跳过
                if (target != null && character.Equals(target)) continue;
                Vector3 dist = character.transform.position - transform.position;
                if (Mathf.Abs(dist.x) <= damageRange.x && Mathf.Abs(dist.y) <= damageRange.y)
                {
                    OnDamage(character);
                }
            }
        }
		if (destroyOnHit)
		{
			Die();
		}
	}

    void Die()
    {
        if (!collider2D.enabled) return;
        if (killNum > 0)
        {
        	BattleScene.Instance.hero._hitCounter++;
        }
       
        collider2D.enabled = false;
        if (_animator != null)
        {
            _animator.SetBool("dying", true);
        }

        
    }
	
	void OnDamage(Character target)//attack damage ... attack status
	{
		if (attackType != 0)
		{
	    	killNum++;
		}
		target.TakeDamage(damage, attackType); //计算伤害
		if (FreezingTime > 0)
		{
			target.Freeze(FreezingTime);
		}
		if (Knockback > 0)
		{
			// The knockback sign pushes the target away from the hero, not from the bullet.
			if (BattleScene.Instance.hero.transform.position.x > target.transform.position.x)
			{
				target.Knockback(-Knockback);
			}
			else
			{
				target.Knockback(Knockback);
			}
		}
		// Only when the hero's original id is 8 and the target is a Zombie whose defenceType is
		// not 4 does HeadBoom fire, with probability SkillParameter from that hero's data.
		if (target is Zombie && target.defenceType != 4 && Util.GetOriginalID(BattleScene.Instance.hero.id) == 8 && UnityEngine.Random.value < DataManager.Heroes.GetObject(BattleScene.Instance.hero.id).SkillParameter)
		{
			(target as Zombie).HeadBoom();
		}
	}

	void OnDestroy()
	{
		if(pool != null)
		{
			pool.Return(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
