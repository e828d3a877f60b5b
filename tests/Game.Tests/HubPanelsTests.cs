/*
 * Drives the hub's Medal, Gift and Slot tabs with a simulated Player that clicks UI paths and
 * waits game time, then checks both the panel hierarchy and the counters in
 * GameRunningData.Instance. Each test goes through Tab or LevelTests.Hub with LevelTests.Settled,
 * so neither the sign-in nor the beginner gift popup is in the way. The gem, gold and item amounts
 * set up front are the values the later assertions subtract from, so changing a start value
 * changes every expected number after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
	public class HubPanelsTests
	{
		/// <summary>
		/// Prefix for the panel paths; the tab buttons sit beside them under UI Root/Main/Tabs.
		/// </summary>
		const string Panels = "UI Root/Main/Panels/";

		/// <summary>
		/// Opens one hub tab at CurrLevel 1, with guide zones 8, 9 and 10 marked finished. The set
		/// action runs after Settled, so it can override those values. The before action runs once
		/// the hub has loaded but ahead of the click, so a test can edit live DataManager tables
		/// that the tab will read. The 1.5 second wait lets the panel switch finish.
		/// </summary>
		static Player Tab(string tab, System.Action<GameRunningData> set = null, System.Action before = null)
		{
			Player player = LevelTests.Hub(d => { LevelTests.Settled(d); d.CurrLevel = 1; d.FinishedGuideZoneID.AddRange(new[] { 8, 9, 10 }); if (set != null) set(d); });
			if (before != null) before();
			player.Execute("click UI Root/Main/Tabs/" + tab);
			player.Wait(1.5f);
			return player;
		}

		[Fact]
		public void AReachedAchievementOrDailyTaskIsClaimedOnceForItsRewardAndTheCountsFollow()
		{
			// A kill count of 10 reaches the first achievement. Setting ShowDailyAwards to 0 after
			// Settled makes this arrival a new day, which draws the daily tasks used further down.
			Player player = Tab("MedalTab", d => { d.AchievementKill = 10; d.ShowDailyAwards = 0; });
			Assert.Equal("1", Text("UI Root/Main/Tabs/MedalTab/Prompt"));
			Assert.Equal(8, Find(Panels + "Medal/AchievementPanel/Grid").transform.childCount);
			Assert.Equal("Killer", Text(Panels + "Medal/AchievementPanel/Grid/AchievementItem[0]/Title"));
			Assert.Equal("/3", Text(Panels + "Medal/AchievementPanel/Grid/AchievementItem[4]/Progress/Target"));
			// Claiming the reward brings gold to 500 and removes the row: 8 rows become 7, the
			// next achievement moves into the first slot, and the tab's prompt count of 1
			// disappears.
			player.Execute("click " + Panels + "Medal/AchievementPanel/Grid/AchievementItem[0]/Receive");
			player.Wait(1);
			Assert.Equal(500, GameRunningData.Instance.GoldSize);
			Assert.Contains(1, GameRunningData.Instance.ReceivedAchievement);
			Assert.Equal(7, Find(Panels + "Medal/AchievementPanel/Grid").transform.childCount);
			Assert.Equal("Butcher", Text(Panels + "Medal/AchievementPanel/Grid/AchievementItem[0]/Title"));
			Assert.False(Shown("UI Root/Main/Tabs/MedalTab/Prompt"));

			// Exactly one of today's tasks must have an id from 11 to 13. The weapon upgrade count
			// set next is what completes it.
			int task = GameRunningData.Instance.DailyTask.Keys.Single(k => k >= 11 && k <= 13);
			GameRunningData.Instance.AchievementWeaponUpgrades = 1;
			player.Execute("click " + Panels + "Medal/Tabs/DailyTab");
			player.Wait(1);
			Assert.Equal(5, Find(Panels + "Medal/DailyPanel/Grid").transform.childCount);
			player.Execute("click " + Panels + "Medal/DailyPanel/Grid/AchievementItem[0]/Receive");
			player.Wait(1);
			Assert.Contains(task, GameRunningData.Instance.ReceivedDaily);
			Assert.Equal(4, Find(Panels + "Medal/DailyPanel/Grid").transform.childCount);
			AssertNoErrors();
		}

		[Fact]
		public void TheGiftPageSellsItsThreeZonesForGemsAndShortOfGemsGoesToBillingUnpaid()
		{
			// With 40 gems, zone 1 costs 30 and leaves 10, which is not enough for zone 2. Zone 2
			// therefore ends in Buy_Fail, and weapon 4 is not added to WeaponsBuyFlag.
			Player player = Tab("GiftTab", d => d.GemSize = 40);
			AssertShown(Panels + "GiftPage/Gifts/1");
			player.Execute("click " + Panels + "GiftPage/Gifts/1/Ok");
			Assert.Equal(10, GameRunningData.Instance.GemSize);
			Assert.Equal(5, GameRunningData.Instance.MedicalCount);
			Assert.Equal(5, GameRunningData.Instance.GrenadesCount);

			player.Execute("click " + Panels + "GiftPage/Right");
			// Zone 2's rows are created at runtime, which is why the path includes the (Clone)
			// name.
			AssertShown(Panels + "GiftPage/Gifts/2/List/Gift(Clone)");
			Assert.Equal("Shotgun", Text(Panels + "GiftPage/Gifts/2/List/Gift(Clone)/Weapon"));
			player.Execute("click " + Panels + "GiftPage/Gifts/2/List/Gift(Clone)/Ok");
			player.Wait(0.2f);
			AssertShown("UI Root/Dialog/Other/Buy_Fail");
			Assert.DoesNotContain(4, GameRunningData.Instance.WeaponsBuyFlag);

			player.Execute("click " + Panels + "GiftPage/Right");
			AssertShown(Panels + "GiftPage/Gifts/3/Weapon1/Root");
			Assert.Equal("Flamethrower", Text(Panels + "GiftPage/Gifts/3/Weapon1"));
			AssertNoErrors();
		}

		[Fact]
		public void GiftPopupsShowTheirRowAndBuyForGems()
		{
			// CurrLevel 4 opens the TJL button. With no tickets, accepting a street opens the
			// FUBEN popup, whose text must match gift row 5.
			Player player = LevelTests.Hub(d => { LevelTests.Settled(d); d.CurrLevel = 4; d.TJLSize = 0; d.GemSize = 100; });
			player.Execute("click UI Root/Main/Panels/Map/TJLButton");
			player.Execute("click UI Root/Main/Panels/Map/Streets/1");
			player.Execute("click UI Root/QuestTJL/Accept");
			Assert.Equal(DataManager.GiftDatas.GetObject(5).Gift1Text, Text("UI Root/GiftUI/Other/FUBEN/TJL"));
			player.Execute("click UI Root/GiftUI/Other/FUBEN/Ok");
			Assert.Equal(5, GameRunningData.Instance.TJLSize);
			// Buying row 5 adds 5 tickets and costs 20 gems, taking 100 down to 80.
			Assert.Equal(80, GameRunningData.Instance.GemSize);

			player.Execute("click UI Root/QuestTJL/Recommend1");
			Assert.Equal("Barrett", Text("UI Root/GiftUI/Other/WUQI/Weapon"));
			player.Execute("click UI Root/GiftUI/Other/WUQI/Ok");
			Assert.Contains(3, GameRunningData.Instance.WeaponsBuyFlag);
			// The Barrett then costs 60, taking 80 down to 20, and weapon 3 joins WeaponsBuyFlag.
			Assert.Equal(20, GameRunningData.Instance.GemSize);
			AssertNoErrors();
		}

		[Fact]
		public void TheFirstSpinOfASlotIsFreeThenPaidItsWeightedPrizeIsGrantedAndShortOfMoneyOpensTheBuyDialog()
		{
			// Every slot probability is multiplied by 10 after the tables load. Even so, slot 0's
			// rows must still sum to 1 to three decimal places.
			Player player = Tab("SlotTab", d => d.GoldSize = 1000, () => DataManager.SlotDatas.Objects.ForEach(s => s.Probability *= 10));
			Assert.Equal(1, Find(Panels + "Slot/Slot0").GetComponent<Slot>().m_SlotData.Sum(i => i.Probability), 3);
			// The first spin is free: gold stays at 1000 and SlotTime[0] counts 1. After the 5
			// second spin, scrollFlag must be false and some prize must have been added.
			player.Execute("click " + Panels + "Slot/SlotButton0");
			Assert.Equal(1, GameRunningData.Instance.SlotTime[0]);
			Assert.Equal(1000, GameRunningData.Instance.GoldSize);
			player.Wait(5);
			Assert.False(Find(Panels + "Slot/Slot0").GetComponent<Slot>().scrollFlag);
			GameRunningData d = GameRunningData.Instance;
			Assert.True(d.GoldSize > 1000 || d.GemSize > 0 || d.MedicalCount > 0 || d.GrenadesCount > 0);

			int gold = d.GoldSize;
			player.Execute("click " + Panels + "Slot/SlotButton0");
			// The second spin costs 1000 gold and counts 2 in SlotTime[0].
			Assert.Equal(gold - 1000, GameRunningData.Instance.GoldSize);
			Assert.Equal(2, GameRunningData.Instance.SlotTime[0]);
			player.Wait(5);
			// Thirty paid spins spend the whole 30000. Gold left over divided by 500 therefore
			// counts the gold prizes, and gems divided by 5 counts the gem prizes. Together with
			// medkits and grenades these must total 30, with each kind won between 3 and 15 times.
			d.GoldSize = 30000; d.GemSize = d.MedicalCount = d.GrenadesCount = 0;
			for (int i = 0; i < 30; i++)
			{
				player.Execute("click " + Panels + "Slot/SlotButton0");
				player.Wait(3);
			}
			int golds = d.GoldSize / 500, gems = d.GemSize / 5;
			Assert.Equal(30, golds + gems + d.MedicalCount + d.GrenadesCount);
			Assert.All(new[] { golds, gems, d.MedicalCount, d.GrenadesCount }, n => Assert.InRange(n, 3, 15));
			d.GemSize = 0;

			// Slot 1 has already spun once, so this spin is paid. With no gems, BuyGem opens and
			// SlotTime[1] stays at 1.
			GameRunningData.Instance.SlotTime[1] = 1;
			player.Execute("click " + Panels + "Slot/SlotButton1");
			AssertShown("UI Root/Dialog/Other/BuyGem");
			Assert.Equal(1, GameRunningData.Instance.SlotTime[1]);
			player.Execute("click UI Root/Dialog/Other/BuyGem/Close");
			player.Execute("click " + Panels + "Slot/BuyButton");
			AssertShown("UI Root/Shop/BuyPanel");
			AssertNoErrors();
		}
	}
}
