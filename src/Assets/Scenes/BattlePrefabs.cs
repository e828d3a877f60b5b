using UnityEngine;
using static SceneKit;

public static partial class Scenes
{
	/// <summary>The prefabs a battle spawns: heroes and weapon models, zombies and the boss with its skill,
	/// bullets, loot and effects, with the animation events their code relies on.</summary>
	static void BattlePrefabs()
	{
		Host.RegisterPrefabs("Prefab/Heroes/", HeroPrefab);
		Host.RegisterPrefabs("Prefab/Weapons/Boy/", WeaponModel);
		Prefab("Prefab/Bullets/Bullet", BulletPrefab);
		Prefab("Prefab/Zombies/Zombie1", () => ZombiePrefab<Zombie>("Zombie1", 1).gameObject);
		Prefab("Prefab/Zombies/Boss1", BossPrefab);
		Prefab("Prefab/Skills/Slam", SlamPrefab);
		Prefab("Prefab/Loot/Gold", () => LootPrefab<Loot_Gold>("Gold"));
		Prefab("Prefab/Loot/AmmoBox", () => LootPrefab<Loot_AmmoBox>("AmmoBox"));
		Prefab("Prefab/Loot/MedKit", () => LootPrefab<Loot_MedKit>("MedKit"));
		Prefab("Prefab/Loot/Weapon", () =>
		{
			GameObject loot = LootPrefab<Loot_Weapon>("Weapon");
			loot.GetComponent<Loot_Weapon>().weaponId = 3;
			return loot;
		});
		Prefab("Prefab/Effect/BombAnim", () =>
		{
			Grenades bomb = Node<Grenades>(null, "BombAnim");
			bomb.m_Center = Node(bomb.transform, "Center").transform;
			return bomb.gameObject;
		});
		Prefab("Prefab/Effect/DamageText", () =>
		{
			DamageText text = Node<DamageText>(null, "DamageText");
			text._uiLable = Label(text.transform, "Label");
			return text.gameObject;
		});
		Prefab("Prefab/Effect/DamageOuch", () => Node<DamageOuch>(null, "DamageOuch").gameObject);
		Prefab("Prefab/Effect/HitEffect", () => PlayOnce("HitEffect"));
		Prefab("Prefab/Effect/WeaponLight", () =>
		{
			GameObject light = Node(null, "WeaponLight");
			Node(Node(light.transform, "Light").transform, "Weapon");
			return light;
		});
	}

	/// <summary>A character's body: Pivot (flipped to face left) holding the animated sprite with the events.</summary>
	static Animator Body(Character character)
	{
		Transform pivot = Node(character.transform, "Pivot").transform;
		Animator animator = Node<Animator>(pivot, "Body");
		animator.gameObject.AddComponent<SpriteRenderer>().sortingLayerName = "Characters";
		animator.gameObject.AddComponent<CharacterAnimation>().characterObject = character.gameObject;
		animator.AddEvent("dying", 1f, "OnDead");
		BoxCollider2D box = character.gameObject.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.6f, 1.6f);
		box.center = new Vector2(0, 0.8f);
		return animator;
	}

	/// <summary>A hero, "Hero" and its id: Juese and the value gift show it without a battle to set its id.</summary>
	static GameObject HeroPrefab(string name)
	{
		Hero hero = Node<Hero>(null, name);
		hero.id = int.Parse(name.Substring("Hero".Length));
		hero.gameObject.layer = HeroLayer;
		hero.moveRange.xMin = -3; // the street starts 3 left of the camera's range; BattleScene sets the width
		Body(hero);
		hero.weaponMount = Node(hero.transform.Find("Pivot"), "WeaponMount").transform;
		return hero.gameObject;
	}

	/// <summary>A gun: the fire animator (whose place is where bullets leave) and the casings animator.</summary>
	static GameObject WeaponModel(string name)
	{
		GameObject gun = Node(null, name);
		Node<Animator>(gun.transform, "GunFire").transform.localPosition = new Vector3(0.8f, 0.9f);
		Node<Animator>(gun.transform, "JumpCasingsAnim");
		return gun;
	}

	static GameObject BulletPrefab()
	{
		Bullet bullet = Node<Bullet>(null, "Bullet");
		bullet.gameObject.layer = HeroBulletLayer;
		bullet.destroyOnHit = true;
		BoxCollider2D box = bullet.gameObject.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(0.3f, 0.3f);
		Node<Animator>(bullet.transform, "Sprite");
		return bullet.gameObject;
	}

	static T ZombiePrefab<T>(string name, int id) where T : Zombie
	{
		T zombie = Node<T>(null, name);
		zombie.id = id;
		zombie.gameObject.layer = EnemyLayer;
		zombie.attackMode = ZombieAttackMode.Attacking;
		zombie.wanderingProbability = 0.02f;
		Animator body = Body(zombie);
		body.AddEvent("attacking", 0.3f, "OnAttack");
		zombie.damageTintParts = new[] { body.GetComponent<SpriteRenderer>() };
		Transform bar = Node(zombie.transform, "LifeBarBg").transform;
		bar.localPosition = new Vector3(0, 2);
		zombie.lifeBar = Node<SpriteRenderer>(bar, "LifeBar").gameObject;
		return zombie;
	}

	static GameObject BossPrefab()
	{
		Zombie boss = ZombiePrefab<Zombie>("Boss1", 2);
		ZombieSkill slam = boss.gameObject.AddComponent<ZombieSkill>();
		slam.id = "skill1";
		slam.cooldown = 4;
		slam.probability = 1;
		slam.minLife = 0;
		slam.maxLife = 1;
		slam.animationParameter = "skill1";
		slam.triggerEffectsByAnimation = true;
		slam.useAttackRange = true;
		slam.effects = new[] { Resources.Load<GameObject>("Prefab/Skills/Slam").GetComponent<SkillEffectInstance>() };
		Animator body = boss.transform.Find("Pivot/Body").GetComponent<Animator>();
		body.AddEvent("skill1", 0.5f, "OnSkillTakeEffect", "skill1");
		body.AddEvent("skill1", 1f, "OnSkillFinishCasting", "skill1");
		return boss.gameObject;
	}

	/// <summary>The boss's ground slam: a blow of twice its damage to its target in range.</summary>
	static GameObject SlamPrefab()
	{
		SkillEffectInstance instance = Node<SkillEffectInstance>(null, "Slam");
		SkillEffect_Damage damage = instance.gameObject.AddComponent<SkillEffect_Damage>();
		damage.damageScale = 2;
		instance.effect = damage;
		instance.duration = 0.2f;
		instance.targetType = SkillEffectInstance.TargetType.Target;
		return instance.gameObject;
	}

	static GameObject LootPrefab<T>(string name) where T : Loot
	{
		return Node<T>(null, name).gameObject;
	}

	/// <summary>An effect that plays once and returns itself to its pool (the Remove event).</summary>
	static GameObject PlayOnce(string name)
	{
		PlayOnceAnimation effect = Node<PlayOnceAnimation>(null, name);
		effect.gameObject.AddComponent<Animation>().AddEvent(0.3f, "Remove");
		return effect.gameObject;
	}
}
