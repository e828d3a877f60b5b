/*
 * These tests drive battles frame by frame through Player commands and input axes, and check the
 * hero, zombies, loot, the tutorial, pause and quests. Fight builds the hub through LevelTests and
 * accepts a level. Until steps frames until a condition holds, then asserts it. Play and WalkTo
 * steer the hero each frame and end by calling Until with zero seconds, so they fail when their
 * goal was not reached. AfterBattleTests imports these helpers statically, so changing their waits
 * or inputs changes those tests too.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
	public class BattleTests
	{
		/// <summary>
		/// Guide zone ids that Fight marks as finished, so a returning player's fight meets no
		/// tutorial step.
		/// </summary>
		static readonly int[] Guides = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 21, 22, 23, 24 };
		/// <summary>
		/// Read from the battle scene on every use, so after a new Fight it names that battle's
		/// hero.
		/// </summary>
		internal static Hero hero { get { return BattleScene.Instance.hero; } }

		/// <summary>A returning player, past the guides, accepts a level on the map (its zone shows the next level).</summary>
		public static Player Fight(int level, Action<GameRunningData> set = null)
		{
			// Settled runs first, then the level and guides are set, and the caller's set runs
			// last so it can override any of them. Fight(3) starts at CurrLevel 2.
			Player player = LevelTests.Hub(d =>
			{
				LevelTests.Settled(d);
				d.CurrLevel = level - 1;
				d.FinishedGuideZoneID.AddRange(Guides);
				if (set != null) set(d);
			});
			player.Execute("click UI Root/Main/Panels/Map/Streets/" + level);
			player.Execute("click UI Root/Quest/Accept");
			player.Wait(1);
			// One second after accepting, the Battle scene must be loaded with the requested
			// level's data.
			Assert.Equal("Battle", Application.loadedLevelName);
			Assert.Equal(level, BattleScene.Instance.levelData.Id);
			return player;
		}

		/// <summary>Runs the game until done answers true (at most seconds of game time).</summary>
		internal static void Until(Player player, Func<bool> done, float seconds = 60)
		{
			// The condition is checked before each frame, and each frame counts as
			// Player.FrameTime toward the limit. With seconds 0 no frame runs and only the
			// assertion is made.
			for (float t = 0; t < seconds && !done(); t += Player.FrameTime) player.Frame();
			// The failure message lists the hero's position and life, every enemy with its life
			// and dying state, and every exception the host recorded.
			Assert.True(done(), "not reached in " + seconds + " s; hero " + hero.transform.position + " life " + hero.life
				+ "; zombies " + string.Join(", ", BattleScene.Instance.GetEnemies().Select(z => z.transform.position + " " + z.life + (z.Dying ? " dying" : "")))
				+ "\n" + string.Join("\n", Host.Exceptions));
		}

		/// <summary>
		/// Only zombies that are not dying count; other enemy types are left out.
		/// </summary>
		internal static Zombie[] Zombies() { return BattleScene.Instance.GetEnemies().OfType<Zombie>().Where(z => !z.Dying).ToArray(); }

		/// <summary>Plays as a player would until done: shoots the zombie in front, lines up with it, else walks right.</summary>
		internal static void Play(Player player, Func<bool> done, float seconds)
		{
			// The wanted fire and walk state carry over between frames, so commands are sent only
			// when a choice changes. The range is read once, from the weapon held at the start.
			bool firing = false;
			string walking = "";
			float tapped = Time.realtimeSinceStartup;
			float range = hero.GetWeaponData(hero.weaponIndex).RangeX;
			for (float t = 0; t < seconds && !done(); t += Player.FrameTime)
			{
				Zombie target = Zombies().OrderBy(z => Mathf.Abs(z.transform.position.x - hero.transform.position.x)).FirstOrDefault();
				Vector3 d = target == null ? Vector3.zero : target.transform.position - hero.transform.position;
				// The hero fires only at a target ahead of it (d.x >= 0) that is within range and
				// no more than 0.5 away vertically.
				bool fire = target != null && d.x >= 0 && d.x <= range && Mathf.Abs(d.y) <= 0.5f;
				// With range 6: a target at d (10, 0) gives Horizontal 1; at (3, 0.6) it gives
				// Vertical 1; at (-2, 0.1) it gives Horizontal -1. A target in range within 0.3
				// vertically is already being fired at, so it gives no walk.
				string walk = fire ? "" : target == null || d.x > range ? "Horizontal 1" : Mathf.Abs(d.y) > 0.3f ? "Vertical " + Math.Sign(d.y) : d.x < 0 ? "Horizontal -1" : "";
				// Fire is pressed or released only when the wanted state differs from the current
				// Fire axis.
				if (fire != (SimInput.GetAxis("Fire") != 0)) player.Execute((fire ? "press" : "release") + " UI Root/HUD/Fire");
				if (walk != walking)
				{
					// The old axis is zeroed before the new one is set; otherwise switching from
					// Horizontal to Vertical would leave both held.
					if (walking != "") player.Execute("axis " + walking.Split(' ')[0] + " 0");
					if (walk != "") player.Execute("axis " + walk);
				}
				firing = fire;
				walking = walk;
				// A tutorial step that waits for a screen tap gets a tap on the mask, at most once
				// per real second.
				GuideData step = GuideUIControler.m_pIns.currGuide;
				if (step != null && step.TouchScreen && Time.realtimeSinceStartup - tapped > 1)
				{
					tapped = Time.realtimeSinceStartup;
					player.Execute("click UI Root/Guide/Mask");
				}
				player.Frame();
			}
			// Inputs are released so the next step starts idle, then Until with 0 s asserts that
			// done was reached.
			if (firing) player.Execute("release UI Root/HUD/Fire");
			if (walking != "") player.Execute("axis " + walking.Split(' ')[0] + " 0");
			Until(player, done, 0);
		}

		/// <summary>Walks the hero to where something lies.</summary>
		static void WalkTo(Player player, Transform thing, Func<bool> done)
		{
			// At most 20 s. The axes are set directly each frame, with a 0.1 dead zone so the hero
			// stops once it is close rather than stepping back and forth.
			for (float t = 0; t < 20 && !done(); t += Player.FrameTime)
			{
				Vector3 d = thing.position - hero.transform.position;
				Input.SetAxis("Horizontal", Mathf.Abs(d.x) > 0.1f ? Math.Sign(d.x) : 0);
				Input.SetAxis("Vertical", Mathf.Abs(d.y) > 0.1f ? Math.Sign(d.y) : 0);
				player.Frame();
			}
			player.Execute("axis Horizontal 0");
			player.Execute("axis Vertical 0");
			Until(player, done, 0);
		}

		[Fact]
		public void TheJoystickAndTheKeysMoveTheHeroWithinTheLevelAndTheCameraAndStreetFollow()
		{
			Player player = Fight(1);
			float x = hero.transform.position.x;
			// Holding the joystick at 340 160 for one second must move the hero 2.5 to 3.5 units
			// right.
			player.Execute("press UI Root/HUD/Joystick 340 160");
			player.Wait(1);
			player.Execute("release UI Root/HUD/Joystick");
			Assert.InRange(hero.transform.position.x - x, 2.5f, 3.5f);
			x = hero.transform.position.x;
			player.Execute("axis Horizontal -1");
			player.Wait(0.5f);
			player.Execute("axis Horizontal 0");
			Assert.True(hero.transform.position.x < x);
			Assert.True(hero.Flipped);
			Assert.True(Camera.main.transform.position.x > 0);
			Assert.NotEqual(0, GameObject.Find("Street/street2").transform.localPosition.x);

			// Placed near the right edge at 31, a second of walking right leaves the hero at 33 to
			// one decimal. From -1, walking left leaves it at -3.
			hero.transform.position = new Vector3(31, -0.5f);
			player.Execute("axis Horizontal 1");
			player.Wait(1);
			player.Execute("axis Horizontal 0");
			Assert.Equal(33, hero.transform.position.x, 1);
			hero.transform.position = new Vector3(-1, -0.5f);
			player.Execute("axis Horizontal -1");
			player.Wait(1);
			player.Execute("axis Horizontal 0");
			Assert.Equal(-3, hero.transform.position.x, 1);
			AssertNoErrors();
		}

		[Fact]
		public void FireHurtsAZombieInRangeByTheFactorsUntilItDiesAndDropsGoldAndAmmoRunsOut()
		{
			// Six gems: the first ammo purchase leaves 1 gem, which is too few for the second one.
			Player player = Fight(1, d => d.GemSize = 6);
			// Play stops once a zombie is less than 7 units ahead in x and within 0.5 in y, so
			// firing can hit it.
			Play(player, () => Zombies().Any(z => z.transform.position.x - hero.transform.position.x < 7 && Mathf.Abs(z.transform.position.y - hero.transform.position.y) < 0.5f), 30);
			Zombie zombie = Zombies().OrderBy(z => z.transform.position.x).First();
			int ammo = hero.weapons[0].Ammo;
			player.Execute("press UI Root/HUD/Fire");
			Until(player, () => zombie.life < zombie.lifeMax, 5);
			WeaponData mk46 = DataManager.Weapons.GetObject(2);
			float factor = DataManager.GetAttackDefenceFactor(mk46.AttackType, zombie.defenceType);
			// The damage taken must lie between the weapon's minimum damage times the
			// attack-defence factor, less 1, and twice its maximum damage times that factor.
			Assert.InRange(zombie.lifeMax - zombie.life, mk46.DamageMin * factor - 1, 2 * mk46.DamageMax * factor);
			Assert.True(hero.weapons[0].Ammo < ammo);
			Assert.Contains(Host.Roots().Single(r => r.name == "UI Root").GetComponentsInChildren<DamageText>(), t => t._uiLable.text.Length > 0);
			Until(player, () => zombie.Dying, 5);
			player.Execute("release UI Root/HUD/Fire");
			Loot_Gold gold = UnityEngine.Object.FindObjectsOfType<Loot_Gold>().Single();
			WalkTo(player, gold.transform, () => GameRunningData.Instance.GoldSize > 0);
			// Walking onto the single gold drop must set the balance to zombie type 1's Gold
			// value.
			Assert.Equal(DataManager.Zombies.GetObject(1).Gold, GameRunningData.Instance.GoldSize);
			Assert.Equal(1, GameRunningData.Instance.AchievementKill);

			// An empty magazine on fire brings up the BuyGem ammo dialog; buying refills it to
			// full capacity.
			hero.weapons[0].Ammo = 0;
			player.Execute("press UI Root/HUD/Fire");
			player.Wait(0.3f);
			player.Execute("release UI Root/HUD/Fire");
			AssertShown("UI Root/HUD/BuyAmmo");
			AssertShown("UI Root/Dialog/Other/BuyGem/Ammo");
			player.Execute("click UI Root/Dialog/Other/BuyGem/Ok");
			Assert.Equal(1, GameRunningData.Instance.GemSize);
			Assert.Equal(mk46.AmmoCapacity, hero.weapons[0].Ammo);

			hero.weapons[0].Ammo = 0;
			player.Execute("press UI Root/HUD/Fire");
			// The second empty magazine shows the Ammo2 dialog. With 1 gem the purchase must fail,
			// and the log captured around the click goes into the failure message.
			Until(player, () => Shown("UI Root/Dialog/Other/BuyGem/Ammo2"), 2);
			player.Execute("release UI Root/HUD/Fire");
			string log = Log(() => { player.Execute("click UI Root/Dialog/Other/BuyGem/Ok"); player.Wait(0.2f); });
			Assert.True(Shown("UI Root/Dialog/Other/Buy_Fail"), log);
			Assert.Equal(0, hero.weapons[0].Ammo);
			AssertNoErrors();
		}

		[Fact]
		public void TheTutorialStopsTheBattleWhileAStepWaitsForATapAndRefillsAmmoForFree()
		{
			FreshInstall();
			Player player = Start();
			player.Execute("click UI Root/MainMenu/Start");
			player.Wait(1.5f);
			Assert.Equal(0, BattleScene.Instance.levelData.Id);
			// The tutorial battle starts paused at time scale 0 until the mask is tapped.
			Assert.Equal(0, Time.timeScale);
			player.Execute("click UI Root/Guide/Mask");
			Assert.Equal(1, Time.timeScale);
			player.Execute("axis Horizontal 1");
			player.Wait(0.1f);
			player.Execute("axis Horizontal 0");
			player.Execute("press UI Root/HUD/Fire");
			player.Wait(0.1f);
			player.Execute("release UI Root/HUD/Fire");
			Assert.Null(GuideUIControler.m_pIns.currGuide);
			hero.TakeDamage(1);
			// Damage must bring up guide step 21 within 2 s. While it waits the battle is paused,
			// so zombie positions stay the same over a second.
			Until(player, () => GuideUIControler.m_pIns.currGuide != null && GuideUIControler.m_pIns.currGuide.ZoneId == 21, 2);
			Assert.Equal(0, Time.timeScale);
			float[] zombies = Zombies().Select(z => z.transform.position.x).ToArray();
			player.Wait(1);
			Assert.Equal(zombies, Zombies().Select(z => z.transform.position.x));
			player.Execute("click UI Root/Guide/Mask");
			Assert.Equal(1, Time.timeScale);
			hero.weapons[0].Ammo = 0;
			player.Execute("press UI Root/HUD/Fire");
			player.Wait(1);
			player.Execute("release UI Root/HUD/Fire");
			// With the tutorial's free refill the magazine fills again while the gems stay at 0.
			Assert.True(hero.weapons[0].Ammo > 0);
			Assert.Equal(0, GameRunningData.Instance.GemSize);
		}

		[Fact]
		public void SwitchingWeaponsGrenadesAndMedkitsActAndWithNoneLeftTheGiftOpens()
		{
			Player player = Fight(1, d => { d.GrenadesCount = 1; d.MedicalCount = 1; });
			player.Execute("click UI Root/HUD/Switch");
			// Opening the weapon switch pauses the game. Picking slot 1 equips the Desert Eagle as
			// the weapon mount's only active child and resumes.
			Assert.Equal(0, Time.timeScale);
			player.Execute("press UI Root/HUD/Switch/Bar/Slot1");
			player.Execute("release UI Root/HUD/Switch/Bar/Slot1");
			Assert.Equal(1, hero.weaponIndex);
			Assert.Equal("Desert_Eagle", Enumerable.Range(0, hero.weaponMount.childCount).Select(hero.weaponMount.GetChild).Single(t => t.gameObject.activeSelf).name);
			Assert.Equal(1, Time.timeScale);
			Assert.False(Shown("UI Root/HUD/Switch/Bar"));
			player.Execute("click UI Root/HUD/Switch");
			player.Execute("press UI Root/HUD/Switch/Bar/Slot0");
			player.Execute("release UI Root/HUD/Switch/Bar/Slot0");
			Assert.Equal(0, hero.weaponIndex);

			Until(player, () => Zombies().Any(z => Mathf.Abs(z.transform.position.x - hero.transform.position.x) < 3));
			Zombie zombie = Zombies().OrderBy(z => Mathf.Abs(z.transform.position.x - hero.transform.position.x)).First();
			player.Execute("press UI Root/HUD/Grenade");
			player.Execute("release UI Root/HUD/Grenade");
			Assert.Equal(0, GameRunningData.Instance.GrenadesCount);
			Assert.Equal("0", Text("UI Root/HUD/Grenade/Count"));
			player.Wait(0.6f);
			// Within 0.6 s the grenade must take the nearest zombie below half its life.
			Assert.True(zombie.life < zombie.lifeMax / 2);
			// Camera heights over ten frames must lie both above and below 0, so the camera shakes
			// after the blast.
			float[] heights = Enumerable.Range(0, 10).Select(i => { player.Frame(); return Camera.main.transform.position.y; }).ToArray();
			Assert.Contains(heights, y => y > 0);
			Assert.Contains(heights, y => y < 0);

			hero.life = 10;
			player.Execute("press UI Root/HUD/Medkit");
			player.Execute("release UI Root/HUD/Medkit");
			Assert.Equal(0, GameRunningData.Instance.MedicalCount);
			Assert.True(hero.life > 10);
			player.Wait(0.6f);
			// With no medkit left, pressing the medkit opens the DAOJV gift and pauses the game.
			player.Execute("press UI Root/HUD/Medkit");
			player.Execute("release UI Root/HUD/Medkit");
			AssertShown("UI Root/GiftUI/Other/DAOJV");
			Assert.Equal(0, Time.timeScale);
			AssertNoErrors();
		}

		[Fact]
		public void WalkingOverLootPicksItUp()
		{
			FreshInstall();
			Player player = Start();
			player.Execute("click UI Root/MainMenu/Start");
			player.Wait(1.5f);
			player.Execute("click UI Root/Guide/Mask");
			player.Execute("axis Horizontal 1");
			// The tutorial hero walks right until weapon loot lies on the ground, then taps past
			// the guide step.
			Until(player, () => UnityEngine.Object.FindObjectOfType<Loot_Weapon>() != null, 10);
			player.Execute("axis Horizontal 0");
			player.Wait(0.1f);
			player.Execute("click UI Root/Guide/Mask");
			WalkTo(player, UnityEngine.Object.FindObjectOfType<Loot_Weapon>().transform, () => BattleScene.Instance.LootWeaponID != -1);
			Assert.Equal(3, hero.GetWeaponData(hero.weaponIndex).Id);
			Assert.Equal(DataManager.Weapons.GetObject(3).AmmoCapacity, hero.weapons[hero.weaponIndex].Ammo);
			// With favourite weapon 3 and weaponBuff 1, a bullet from it must deal at least twice
			// weapon 3's DamageMin.
			hero.favoriteWeapon = 3;
			hero.weaponBuff = 1;
			player.Execute("press UI Root/HUD/Fire");
			player.Wait(0.1f);
			player.Execute("press UI Root/HUD/Fire");
			Until(player, () => UnityEngine.Object.FindObjectOfType<Bullet>() != null, 2);
			Assert.True(UnityEngine.Object.FindObjectOfType<Bullet>().damage >= 2 * DataManager.Weapons.GetObject(3).DamageMin);
			player.Execute("release UI Root/HUD/Fire");

			player = Fight(1);
			hero.life = 50;
			Play(player, () => UnityEngine.Object.FindObjectOfType<Loot_MedKit>() != null, 30);
			WalkTo(player, UnityEngine.Object.FindObjectOfType<Loot_MedKit>().transform, () => hero.life > 50);
			// A medkit pickup heals a fifth of lifeMax: with lifeMax 100, life goes from 50 to 70.
			Assert.Equal(50 + hero.lifeMax / 5, hero.life, 1);

			player = Fight(3);
			hero.weapons[0].Ammo = 0;
			// The hero is placed at x 15 with an empty magazine. An ammo box must appear within 5
			// s, and walking onto it refills weapon 2 to capacity.
			hero.transform.position = new Vector3(15, -0.5f);
			Until(player, () => UnityEngine.Object.FindObjectOfType<Loot_AmmoBox>() != null, 5);
			WalkTo(player, UnityEngine.Object.FindObjectOfType<Loot_AmmoBox>().transform, () => hero.weapons[0].Ammo > 0);
			Assert.Equal(DataManager.Weapons.GetObject(2).AmmoCapacity, hero.weapons[0].Ammo);
			AssertNoErrors();
		}

		[Fact]
		public void ZombiesChaseAndHitTheHeroAndTheBossCastsItsSlam()
		{
			Player player = Fight(4);
			// Zombies must hurt the hero within 30 s: the life bar drops below full and the damage
			// overlay shows.
			Until(player, () => hero.life < hero.lifeMax, 30);
			Assert.True(BattleScene.Instance.lifeBar.GetComponent<UI2DSprite>().fillAmount < 1);
			AssertShown("UI Root/Effect_Damaged");
			Play(player, () => Zombies().Any(z => z.defenceType == 4), 60);
			player.Execute("release UI Root/HUD/Fire");
			bool slammed = false;
			// slammed latches true once the hero has had a skill effect child in any frame, so
			// Until stops at the first slam.
			Until(player, () => slammed |= hero.GetComponentsInChildren<SkillEffectInstance>().Length > 0, 30);
			Assert.False(hero.Dying);
			Assert.Equal("skill1", Zombies().Single(z => z.defenceType == 4).castingSkill.id);
			AssertNoErrors();
		}

		[Fact]
		public void EachObjectiveCountsAndFinishesTheQuestAndKillsReachComboAndAchievements()
		{
			Player player = Fight(2);
			// The level 2 quest must finish within 40 s of play.
			Play(player, () => BattleScene.Instance.quest.isFinished, 40);
			AssertShown("UI Root/MissionComplete");

			player = Fight(3);
			// Level 3 is finished by walking right from x 38.
			hero.transform.position = new Vector3(38, -0.5f);
			player.Execute("axis Horizontal 1");
			Until(player, () => BattleScene.Instance.quest.isFinished, 5);
			player.Execute("axis Horizontal 0");

			player = Fight(1);
			Play(player, () => GameRunningData.Instance.AchievementKill >= 3, 60);
			Assert.True(BattleScene.Instance.combo._comboCounter > 0);
			// After three kills the combo counter is running and the quest text contains 2.
			Assert.Contains("2", Text("UI Root/HUD/QuestInfo/Text"));
			Play(player, () => BattleScene.Instance.quest.isFinished, 60);
			AssertShown("UI Root/MissionComplete");

			player = Fight(4);
			Play(player, () => BattleScene.Instance.quest.isFinished, 120);
			// Finishing level 4 counts one boss achievement.
			Assert.Equal(1, GameRunningData.Instance.AchievementBoss);
			AssertNoErrors();
		}

		[Fact]
		public void PauseStopsTimeShowsTheQuestAndBackReturnsToTheHubOrTheMenu()
		{
			Player player = Fight(1);
			player.Execute("click UI Root/HUD/Pause");
			Assert.Equal(0, Time.timeScale);
			Assert.Equal("Main street", Text("UI Root/PausePanel/QuestUI/Title"));
			player.Execute("click UI Root/PausePanel/Resume");
			Assert.Equal(1, Time.timeScale);
			player.Execute("click UI Root/HUD/Pause");
			player.Execute("click UI Root/PausePanel/Back");
			player.Wait(1);
			Assert.Equal("Level", Application.loadedLevelName);

			// In the tutorial, Back on the pause panel leads to the main menu rather than the
			// Level hub.
			FreshInstall();
			player = Start();
			player.Execute("click UI Root/MainMenu/Start");
			player.Wait(1.5f);
			player.Execute("click UI Root/Guide/Mask");
			player.Execute("click UI Root/HUD/Pause");
			player.Execute("click UI Root/PausePanel/Back");
			player.Wait(1);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			AssertNoErrors();
		}
	}
}
