/*
 * Checks that progress set on a fresh install, saved to PlayerPrefs and read back after a
 * simulated restart, returns field by field in a new GameRunningData instance.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SaveLoadTests
	{
		[Fact]
		public void SavedProgressComesBackWholeAfterARestart()
		{
			TestGame.FreshInstall();
			GameRunningData data = GameRunningData.Instance;
			data.GoldSize = 1234;
			data.GemSize = 56;
			data.CurrLevel = 3;
			data.LevelScore[2] = 3;
			data.WeaponsBuyFlag.Add(5);
			data.Weapons[2] = new BattleWeapon { WeaponId = 5, Ammo = 40 };
			data.FinishedGuideZoneID.Add(1);
			data.LuckyGiftIsBuy = true;
			GameRunningData.Save();
			// The saved string must not hold the gold amount as plain text.
			Assert.DoesNotContain("1234", PlayerPrefs.GetString("GameRunningData"));

			TestGame.Restart();
			GameRunningData.Load();

			GameRunningData loaded = GameRunningData.Instance;
			// A different instance shows that the values came from storage and not from a
			// surviving singleton.
			Assert.NotSame(data, loaded);
			Assert.Equal(1234, loaded.GoldSize);
			Assert.Equal(56, loaded.GemSize);
			Assert.Equal(3, loaded.CurrLevel);
			Assert.Equal(3, loaded.LevelScore[2]);
			// Only 5 was added, so weapons 1 and 2 must already be owned on a fresh install.
			Assert.Equal(new[] { 1, 2, 5 }, loaded.WeaponsBuyFlag);
			Assert.Equal(40, loaded.Weapons[2].Ammo);
			Assert.Equal(5, loaded.Weapons[2].WeaponId);
			Assert.Contains(1, loaded.FinishedGuideZoneID);
			Assert.True(loaded.LuckyGiftIsBuy);
		}
	}
}
