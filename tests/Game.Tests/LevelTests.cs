/*
 * Tests arrival at the hub scene named Level: the new-day reset and sign-in, the beginner gift
 * popup, tab switching, street quests, the TJL map and its tickets, hero unlock dialogs and the
 * hub guide. Hub and Again are the entry points the other test classes use as well. Hub starts a
 * returning player, while Again saves the live GameRunningData.Instance and starts over. Anything
 * granted in one session is therefore only seen in the next if it was saved. Settled clears both
 * arrival popups so a test lands on the map itself.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
	public class LevelTests
	{
		const string Map = "UI Root/Main/Panels/Map/";

		/// <summary>A returning player arrives at the hub.</summary>
		public static Player Hub(Action<GameRunningData> set = null) { return Enter(Returning(set)); }

		/// <summary>The same player, with what the test sets, quits and comes back to the hub.</summary>
		public static Player Again(Action<GameRunningData> set = null)
		{
			// The change goes to the running instance before Save, so it is written out and read
			// back when the game starts again.
			if (set != null) set(GameRunningData.Instance);
			GameRunningData.Save();
			return Enter(Start());
		}

		/// <summary>
		/// Clicking Start in the main menu and waiting 1.5 seconds must reach the Level scene.
		/// Otherwise the helper fails before the test's own steps run.
		/// </summary>
		static Player Enter(Player player)
		{
			player.Execute("click UI Root/MainMenu/Start");
			player.Wait(1.5f);
			Assert.Equal("Level", Application.loadedLevelName);
			return player;
		}

		/// <summary>The day's sign-in is taken and the beginner gift bought: nothing pops up on arrival.</summary>
		internal static void Settled(GameRunningData d)
		{
			// ShowDailyAwards holds GetCurrentTime's yyyyMMdd value. Setting it to today marks the
			// sign-in as already shown for this day.
			d.ShowDailyAwards = Util.GetCurrentTime();
			d.DailyAwardsHasReceived = true;
			d.LuckyGiftIsBuy = true;
		}

		[Fact]
		public void ArrivalOnANewDayResetsTicketsAndTasksOpensTheSignInThenTheGiftAndTheTabsSwitchPanels()
		{
			// Without Settled this arrival is a new day: tickets reset to 5, five daily tasks are
			// drawn, ShowDailyAwards becomes today and the sign-in opens.
			Player player = Hub(d => { d.CurrLevel = 1; d.GoldSize = 700; });
			Assert.Equal(5, GameRunningData.Instance.TJLSize);
			Assert.Equal(5, GameRunningData.Instance.DailyTask.Count);
			Assert.Equal(Util.GetCurrentTime(), GameRunningData.Instance.ShowDailyAwards);
			AssertShown("UI Root/DailyAwards");
			Assert.Equal("700", Text("UI Root/Main/Top/Gold"));
			player.Execute("click UI Root/DailyAwards/Receive");

			// After the restart the sign-in is already taken, so the next popup in line is the
			// XINSHOU gift.
			player = Again();
			Assert.False(Shown("UI Root/DailyAwards"));
			AssertShown("UI Root/GiftUI/Other/XINSHOU");
			player.Execute("click UI Root/GiftUI/Close");

			player.Execute("click UI Root/Main/Tabs/MedalTab");
			player.Wait(0.5f);
			AssertShown("UI Root/Main/Panels/Medal");
			Assert.False(Shown("UI Root/Main/Panels/Map"));
			player.Execute("click UI Root/Main/Tabs/GiftTab");
			player.Wait(0.5f);
			AssertShown("UI Root/Main/Panels/GiftPage");
			// The top label follows the active tab, and on the gift tab it must read 礼包.
			Assert.Equal("礼包", Text("UI Root/Main/Top/Day"));
			player.Execute("click UI Root/Main/Tabs/SlotTab");
			player.Wait(0.5f);
			AssertShown("UI Root/Main/Panels/Slot");
			player.Execute("click UI Root/Main/Tabs/MapTab");
			player.Wait(0.5f);
			// Back on the map, CurrLevel 1 puts street 2 in view.
			AssertShown(Map + "Streets/2");

			player.Execute("click UI Root/Main/Top/Back");
			player.Wait(1);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			// The back button returns to MainMenu, and TalkingDataGA.Calls must hold exactly one
			// OnStart call.
			Assert.Single(TalkingDataGA.Calls, c => c.StartsWith("OnStart"));
			AssertNoErrors();
		}

		[Fact]
		public void TheDailyAwardIsGrantedOnceShownTakenAndTheNextDayOffersTheNextOne()
		{
			// LuckyGiftIsBuy alone, without Settled, keeps the sign-in due but stops the beginner
			// gift popup.
			Player player = Hub(d => { d.CurrLevel = 1; d.LuckyGiftIsBuy = true; });
			Assert.Equal("签到领取", Text("UI Root/DailyAwards/Receive/Text"));
			player.Execute("click UI Root/DailyAwards/Receive");
			// The first award is 500 gold, and Last_Award_Which records 1. A restart on the same
			// day must grant nothing more.
			Assert.Equal(500, GameRunningData.Instance.GoldSize);
			Assert.Equal(1, GameRunningData.Instance.Last_Award_Which);
			Assert.False(Shown("UI Root/DailyAwards"));

			player = Again();
			Assert.Equal(500, GameRunningData.Instance.GoldSize);
			Assert.False(Shown("UI Root/DailyAwards"));

			// Clearing ShowDailyAwards makes this arrival a new day, so the second award of 5 gems
			// is offered.
			player = Again(d => d.ShowDailyAwards = 0);
			Assert.Equal("签到领取", Text("UI Root/DailyAwards/Receive/Text"));
			player.Execute("click UI Root/DailyAwards/Receive");
			Assert.Equal(5, GameRunningData.Instance.GemSize);
			Assert.Equal(2, GameRunningData.Instance.Last_Award_Which);
			AssertNoErrors();
		}

		[Fact]
		public void AStreetOpensItsQuestWhoseItemsRecommendationsAcceptAndCloseWork()
		{
			// CurrLevel 3 puts street 4 in view. The 40 gems pay for one medkit purchase, which
			// adds 10 medkits and leaves 10 gems.
			Player player = Hub(d => { Settled(d); d.CurrLevel = 3; d.GemSize = 40; });
			AssertShown(Map + "Streets/4");
			player.Execute("click " + Map + "Left");
			AssertShown(Map + "Streets/3");
			Assert.False(Shown(Map + "Streets/4"));
			Assert.Equal("Downtown", Text("UI Root/Main/Top/Day"));
			player.Execute("click " + Map + "Right");
			Assert.Equal("Harbour", Text("UI Root/Main/Top/Day"));
			player.Execute("click " + Map + "Streets/4");
			player.Wait(1.2f);
			// The gold shown in the quest must equal level 4's reward row with score 0.
			Assert.Equal(DataManager.LevelRewads.Objects.Single(r => r.LevelId == 4 && r.Score == 0).Gold.ToString(), Text("UI Root/Quest/QuestUI/Gold"));
			Assert.Contains("Butcher", Text("UI Root/Quest/QuestUI/Target"));
			Assert.Equal(1, Find("UI Root/Quest/QuestUI/Boss").transform.childCount);
			AssertShown("UI Root/Quest/GiftFlag1");

			player.Execute("click UI Root/Quest/BuyMedkit");
			Assert.Equal(10, GameRunningData.Instance.MedicalCount);
			Assert.Equal(10, GameRunningData.Instance.GemSize);
			Assert.Equal("10", Text("UI Root/Quest/BuyMedkit/Count"));
			// Ten gems are too few for grenades, so BuyGem opens. Its Ok ends in Buy_Fail and the
			// gems stay at 10.
			player.Execute("click UI Root/Quest/BuyGrenade");
			player.Wait(0.2f);
			Assert.Equal(0, GameRunningData.Instance.GrenadesCount);
			AssertShown("UI Root/Dialog/Other/BuyGem");
			player.Execute("click UI Root/Dialog/Other/BuyGem/Ok");
			player.Wait(0.2f);
			AssertShown("UI Root/Dialog/Other/Buy_Fail");
			Assert.Equal(10, GameRunningData.Instance.GemSize);

			player.Execute("click UI Root/Quest/Recommend1");
			AssertShown("UI Root/GiftUI/Other/WUQI");
			player.Execute("click UI Root/GiftUI/Close");
			// Recommend2 leaves the quest for the shop's weapon panel. Shop/Back returns to the
			// map, which is why the street is clicked again to reopen the quest.
			player.Execute("click UI Root/Quest/Recommend2");
			player.Wait(0.5f);
			AssertShown("UI Root/Shop/WeaponPanel");
			Assert.False(Shown("UI Root/Quest"));
			player.Execute("click UI Root/Shop/Back");
			player.Execute("click " + Map + "Streets/4");
			player.Execute("click UI Root/Quest/Close");
			Assert.False(Shown("UI Root/Quest"));

			player.Execute("click " + Map + "Streets/4");
			// Accepting loads the Battle scene with LevelId 4 and logs Mission.OnBegin 4.
			player.Execute("click UI Root/Quest/Accept");
			player.Wait(1);
			Assert.Equal("Battle", Application.loadedLevelName);
			Assert.Equal(4, GameRunningData.Instance.LevelId);
			Assert.Contains("Mission.OnBegin 4", TalkingDataGA.Calls);
			AssertNoErrors();
		}

		[Fact]
		public void TheWantedListOpensAtLevelFourAndItsAcceptSpendsATicketOrOffersTheTicketGift()
		{
			// Below CurrLevel 4 the TJL button only shows the TJLOPEN notice and keeps the TJL map
			// hidden.
			Player player = Hub(d => { Settled(d); d.CurrLevel = 3; });
			player.Execute("click " + Map + "TJLButton");
			AssertShown("UI Root/SimpleDialog/Other/TJLOPEN");
			Assert.False(Shown(Map + "TJLOnly"));

			// With one ticket, accepting street 1 starts level 101 and spends the ticket, leaving
			// 0.
			player = Hub(d => { Settled(d); d.CurrLevel = 4; d.TJLSize = 1; });
			player.Execute("click " + Map + "TJLButton");
			AssertShown(Map + "TJLOnly");
			Assert.Equal("X1", Text(Map + "TJLOnly/TJLSize"));
			player.Execute("click " + Map + "Streets/1");
			AssertShown("UI Root/QuestTJL/Degrees/Degree1");
			player.Execute("click UI Root/QuestTJL/Accept");
			player.Wait(1);
			Assert.Equal("Battle", Application.loadedLevelName);
			Assert.Equal(101, GameRunningData.Instance.LevelId);
			Assert.Equal(0, GameRunningData.Instance.TJLSize);

			// Having 101 in TJLScore makes degree 2 visible. With no tickets, accepting opens the
			// FUBEN gift and the scene stays on Level.
			player = Hub(d => { Settled(d); d.CurrLevel = 4; d.TJLSize = 0; d.TJLScore.Add(101); });
			player.Execute("click " + Map + "TJLButton");
			player.Execute("click " + Map + "Streets/1");
			AssertShown("UI Root/QuestTJL/Degrees/Degree2");
			player.Execute("click UI Root/QuestTJL/Degrees/Degree1");
			player.Execute("click UI Root/QuestTJL/Accept");
			AssertShown("UI Root/GiftUI/Other/FUBEN");
			Assert.Equal("Level", Application.loadedLevelName);
			AssertNoErrors();
		}

		[Fact]
		public void TheWantedListMapMovesBetweenItsZonesShowsALockedZonesTipAndStartsAnOpenOnesLevel()
		{
			// With three TJL levels cleared, the map opens on zone 2 with its tip shown. Zone 1
			// shows three stars but no S mark or type. Zone 3 is hidden behind TJLLockTip
			// formatted with 6, and there is no Right button.
			Player player = Hub(d => { Settled(d); d.CurrLevel = 4; d.TJLSize = 1; d.TJLScore.AddRange(new[] { 101, 102, 103 }); });
			AssertShown(Map + "MapOnly/Tips/2");
			Assert.False(Shown(Map + "TJLOnly"));
			player.Execute("click " + Map + "TJLButton");
			AssertShown(Map + "TJLOnly/TJLTips/2");
			AssertShown(Map + "Streets/2");
			Assert.False(Shown(Map + "MapOnly"));
			player.Execute("click " + Map + "Left");
			AssertShown(Map + "TJLOnly/TJLTips/1");
			AssertShown(Map + "Streets/1/Score/Star3light");
			Assert.False(Shown(Map + "Streets/1/Score/S") || Shown(Map + "Streets/1/Type"));
			player.Execute("click " + Map + "Right");
			player.Execute("click " + Map + "Right");
			Assert.Equal(string.Format(GlobalText.TJLLockTip, 6), Text(Map + "TJLOnly/LockTip"));
			Assert.False(Shown(Map + "Streets/3"));
			Assert.False(Shown(Map + "Right"));
			player.Execute("click " + Map + "Left");
			player.Execute("click " + Map + "Streets/2");
			player.Execute("click UI Root/QuestTJL/Accept");
			player.Wait(1);
			// Accepting zone 2's street 2 must start the battle with level 201.
			Assert.Equal(201, BattleScene.Instance.levelData.Id);
			AssertNoErrors();
		}

		[Fact]
		public void ReachingTheLevelThatUnlocksAHeroShowsItOnce()
		{
			// CurrLevel 5 unlocks the hero Angel. The dialog appears on this arrival and not after
			// the restart.
			Player player = Hub(d => { Settled(d); d.CurrLevel = 5; });
			Assert.Equal(GlobalText.New_Hero_Unlocked, Text("UI Root/Dialog/Other/weapon/Text"));
			Assert.Equal("Angel", Text("UI Root/Dialog/Other/weapon/WeaponName"));
			player.Execute("click UI Root/Dialog/Other/weapon/Close");
			player = Again();
			Assert.False(Shown("UI Root/Dialog/Other/weapon"));
			AssertNoErrors();
		}

		[Fact]
		public void TheHubGuideAfterTheTutorialShowsItsStepsAdvancesOnATapAndIsKeptFinished()
		{
			// Without Settled, the guide comes before the sign-in. Each tap is made after a 0.6
			// second wait. The second tap closes the guide and records zone 3 as finished, so
			// after the restart only the sign-in appears.
			Player player = Hub();
			Assert.Equal("Welcome to the city map.", Text("UI Root/Guide/Mask/GirlSay/GirlText"));
			player.Wait(0.6f);
			player.Execute("click UI Root/Guide/Mask");
			Assert.Equal("Tap a street to start its mission.", Text("UI Root/Guide/Mask/GirlSay/GirlText"));
			player.Wait(0.6f);
			player.Execute("click UI Root/Guide/Mask");
			Assert.False(Shown("UI Root/Guide/Mask"));
			Assert.Contains(3, GameRunningData.Instance.FinishedGuideZoneID);

			player = Again();
			Assert.False(Shown("UI Root/Guide/Mask"));
			AssertShown("UI Root/DailyAwards");
			AssertNoErrors();
		}
	}
}
