/*
 * These tests play whole battles through UI clicks and input, then check what follows the battle.
 * They cover a win's stars, rewards, saved progress and card draw; the tutorial win's gift; a
 * wanted-list win; and death with revive offers and the lose panel. Fights and steering come from
 * the statically imported BattleTests.Fight, Play and Until, so every test starts from the map hub
 * that Fight sets up. Each test ends by asserting that the game raised no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;
using static Game.Tests.BattleTests;

namespace Game.Tests
{
	public class AfterBattleTests
	{
		/// <summary>
		/// Path prefix of the stats panel; child names are appended to it, as in Stats +
		/// "Win/Coin".
		/// </summary>
		const string Stats = "UI Root/StatsPanel/";

		/// <summary>Plays the level to its end and taps the mission-complete vehicle.</summary>
		static Player Win(int level, System.Action<GameRunningData> set = null)
		{
			// Fight puts the player at the chosen level. Play then fights for up to 120 s of game
			// time until the quest is finished, and Until waits up to 5 s more for the vehicle to
			// appear.
			Player player = Fight(level, set);
			Play(player, () => BattleScene.Instance.quest.isFinished, 120);
			Until(player, () => Shown("UI Root/MissionComplete"), 5);
			player.Execute("click UI Root/MissionComplete");
			return player;
		}

		[Fact]
		public void AWinShowsStarsAndRewardsAdvancesAndSavesProgressThenOffersTheCardDraw()
		{
			// Gold starts at 0, so the balance after the win is at least the reward's gold. Loot
			// picked up while playing can add more, which is why the gold check uses >= rather
			// than equality.
			Player player = Win(2, d => d.GoldSize = 0);
			AssertShown(Stats + "Win");
			int stars = GameRunningData.Instance.LevelScore[2];
			// The star count picks the score letter: 0 gives C, 1 B, 2 A, 3 S. A 2-star win must
			// show Win/Score/A.
			AssertShown(Stats + "Win/Score/" + "CBAS"[stars]);
			// Single throws unless exactly one reward row matches level 2 at the stars earned.
			LevelRewardData reward = DataManager.LevelRewads.Objects.Single(r => r.LevelId == 2 && r.Score == stars);
			// Fight started at CurrLevel 1 for level 2, so winning moves it to 2.
			Assert.Equal(2, GameRunningData.Instance.CurrLevel);
			Assert.True(GameRunningData.Instance.GoldSize >= reward.Gold);
			Assert.Equal(reward.Gem, GameRunningData.Instance.GemSize);
			// DefaultIfEmpty(1) lets the check pass when no daily task has key 10. Single fails if
			// more than one entry has that key.
			Assert.Equal(1, GameRunningData.Instance.DailyTask.Where(t => t.Key == 10).Select(t => t.Value).DefaultIfEmpty(1).Single());
			player.Wait(5);
			Assert.StartsWith(DataManager.LevelRewads.Objects.Single(r => r.LevelId == 2 && r.Score == 0).Gold.ToString(), Text(Stats + "Win/Coin"));
			AssertShown(Stats + "EndSlot");

			// Restarting and loading the saved data must keep CurrLevel at 2, which proves the win
			// was saved.
			TestGame.Restart();
			GameRunningData.Load();
			Assert.Equal(2, GameRunningData.Instance.CurrLevel);
			AssertNoErrors();
		}

		[Fact]
		public void TheTutorialWinOffersTheNewcomerGiftAndAWantedListWinKeepsItsScore()
		{
			FreshInstall();
			Player player = Start();
			player.Execute("click UI Root/MainMenu/Start");
			player.Wait(1.5f);
			// In the tutorial level, Play stops as soon as the vehicle shows rather than when the
			// quest finishes.
			Play(player, () => Shown("UI Root/MissionComplete"), 60);
			player.Execute("click UI Root/MissionComplete");
			player.Wait(5);
			AssertShown("UI Root/GiftUI/Other/XINREN");
			Assert.Equal("2 medkits", Text("UI Root/GiftUI/Other/XINREN/MedKit"));
			Assert.Equal("2 grenades", Text("UI Root/GiftUI/Other/XINREN/Grenade"));
			Assert.Equal(0, GameRunningData.Instance.CurrLevel);
			int gold = GameRunningData.Instance.GoldSize, medkits = GameRunningData.Instance.MedicalCount;
			player.Execute("click UI Root/GiftUI/Other/XINREN/Ok");
			// Accepting the gift adds exactly 1000 gold and 2 medkits to the balances read just
			// before the click.
			Assert.Equal(gold + 1000, GameRunningData.Instance.GoldSize);
			Assert.Equal(medkits + 2, GameRunningData.Instance.MedicalCount);
			player.Execute("click " + Stats + "Continue");
			player.Wait(1);
			Assert.Equal("Level", Application.loadedLevelName);

			// A second hub at CurrLevel 4 with one wanted-list entry (TJLSize 1) and guide zones 7
			// and 11 finished. Street 1 is then taken from the wanted-list map.
			player = LevelTests.Hub(d => { LevelTests.Settled(d); d.CurrLevel = 4; d.TJLSize = 1; d.FinishedGuideZoneID.AddRange(new[] { 7, 11 }); });
			player.Execute("click UI Root/Main/Panels/Map/TJLButton");
			player.Execute("click UI Root/Main/Panels/Map/Streets/1");
			player.Execute("click UI Root/QuestTJL/Accept");
			player.Wait(1.5f);
			Play(player, () => BattleScene.Instance.quest.isFinished, 120);
			Until(player, () => Shown("UI Root/MissionComplete"), 5);
			player.Execute("click UI Root/MissionComplete");
			// The wanted-list win records 101 in TJLScore but leaves the story level at 4.
			Assert.Contains(101, GameRunningData.Instance.TJLScore);
			Assert.Equal(4, GameRunningData.Instance.CurrLevel);
			player.Wait(5);
			AssertShown(Stats + "TouchText");
			AssertNoErrors();
		}

		[Fact]
		public void TheCardDrawRevealsThenGrantsAFreeThenPaidGeneralCardAndGemHighCards()
		{
			// 150 gold is less than the second general card's price of 200, which the BuyGold
			// check below relies on.
			Player player = Win(2, d => d.GoldSize = 150);
			Until(player, () => Shown(Stats + "EndSlot"), 8);
			player.Wait(3.5f);
			// After the extra 3.5 s no general slot has children yet: the cards are not revealed
			// until one is picked.
			Assert.True(BattleStatsPanelEndSlot.m_pIns.General.GetComponentsInChildren<EndSlotUI>().All(c => c.transform.childCount == 0));
			int gold = GameRunningData.Instance.GoldSize, gems = GameRunningData.Instance.GemSize;
			player.Execute("click " + Stats + "EndSlot/General/General1");
			player.Wait(0.5f);
			Assert.Equal(2, Find(Stats + "EndSlot/General/General1").transform.childCount);
			// The first general card must not cost gold: the balance can only stay or grow.
			Assert.True(GameRunningData.Instance.GoldSize >= gold);
			Assert.Contains("200", Text(Stats + "EndSlot/GeneralPrice"));

			// At 100 gold the 200-gold second card cannot be paid, so the BuyGold dialog opens
			// instead.
			GameRunningData.Instance.GoldSize = 100;
			player.Execute("click " + Stats + "EndSlot/General/General2");
			AssertShown("UI Root/Dialog/Other/BuyGold");
			player.Execute("click UI Root/Dialog/Other/BuyGold/Close");

			// Ten extra gems pay for one high card. Afterwards at least the original count must
			// remain, so the card costs at most 10, and the next price reads 20.
			GameRunningData.Instance.GemSize = gems + 10;
			player.Execute("click " + Stats + "EndSlot/High/High1");
			player.Wait(0.5f);
			Assert.True(GameRunningData.Instance.GemSize >= gems);
			Assert.Contains("20", Text(Stats + "EndSlot/HighPrice"));
			player.Execute("click " + Stats + "EndSlot/Close");
			AssertShown(Stats + "TouchText");
			player.Execute("click " + Stats + "Continue");
			player.Wait(1);
			Assert.Equal("Level", Application.loadedLevelName);
			AssertNoErrors();
		}

		[Fact]
		public void DeathOffersARevivePaidRevivesUnpaidFailsThenTheLosePanelSellsItsRecommendation()
		{
			// Level 1 with 20 gems and 5000 gold. Life 1 lets the first hit bring up the revive
			// offer.
			Player player = Fight(1, d => { d.GemSize = 20; d.GoldSize = 5000; });
			hero.life = 1;
			Until(player, () => Shown("UI Root/GiftUI/Other/FUHUO"), 60);
			player.Execute("click UI Root/GiftUI/Other/FUHUO/Ok");
			player.Wait(0.5f);
			Assert.False(hero.Dying);
			Assert.Equal(hero.lifeMax, hero.life);
			// After the paid revive the gem balance must equal gift 7's Gift3Amount.
			Assert.Equal(DataManager.GiftDatas.GetObject(7).Gift3Amount, GameRunningData.Instance.GemSize);

			hero.life = 1;
			// The check also waits until the gift panel sits at local position zero, so the click
			// lands on the panel once it is in place.
			Until(player, () => Shown("UI Root/GiftUI/Other/FUHUO") && GiftUIControl.Instance.transform.localPosition == Vector3.zero, 60);
			player.Execute("click UI Root/GiftUI/Other/FUHUO/Ok");
			player.Wait(0.2f);
			// This second revive cannot be paid: Buy_Fail shows and the hero stays dying.
			AssertShown("UI Root/Dialog/Other/Buy_Fail");
			Assert.True(hero.Dying);
			player.Execute("click UI Root/Dialog/Other/Buy_Fail/Ok");
			player.Execute("click UI Root/GiftUI/Close");
			AssertShown(Stats + "Lose");
			player.Wait(1.5f);
			int gold = GameRunningData.Instance.GoldSize;
			player.Execute("click " + Stats + "Lose/BuyButton");
			// The recommendation counts as bought if gold dropped or the hero changed from hero 1.
			Assert.True(GameRunningData.Instance.GoldSize < gold || GameRunningData.Instance.HeroId != 1);
			Assert.True(GameRunningData.Instance.BuyWeaponID > 0 || GameRunningData.Instance.BuyHeroID > 0);
			player.Wait(1);
			Assert.Equal("Level", Application.loadedLevelName);
			player.Wait(0.5f);
			AssertShown("UI Root/Dialog/Other/weapon");
			AssertNoErrors();
		}
	}
}
