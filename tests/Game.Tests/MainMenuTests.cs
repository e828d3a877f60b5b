/*
 * Tests the main menu scene: the gift price badge, Start leading to the tutorial battle or to the
 * hub, settings that persist across a restart, the quit, complaint and more-apps buttons, carrier
 * billing for the beginner gift, and the server time lookup. FreshInstall, Start and Returning
 * from TestGame prepare the save and hand back a Player at the menu. TalkingDataGA.Calls exposes
 * the analytics calls for checking, and CarrierBilling.AnswerPaid chooses how billing answers.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
	public class MainMenuTests
	{
		const string Menu = "UI Root/MainMenu/";

		[Fact]
		public void BootPassesTheLogoAndShowsTheBeginnerGiftPriceOnlyToAReturningPlayerWhoHasNotBoughtIt()
		{
			// A fresh player gets no gift badge. A returning player who has not bought the gift
			// sees a price containing 0.1, and one who has bought it sees nothing.
			FreshInstall();
			Start();
			Assert.False(Shown(Menu + "Gift"));
			AssertNoErrors();

			Returning();
			Assert.Contains("0.1", Text(Menu + "Gift"));

			Returning(d => d.LuckyGiftIsBuy = true);
			Assert.False(Shown(Menu + "Gift"));
		}

		[Fact]
		public void StartGameShowsTheLoadingTipThenTheTutorialBattleForANewPlayerAndTheHubForAReturningOne()
		{
			FreshInstall();
			Player player = Start();
			player.Execute("click " + Menu + "Start");
			// The loading tip is filled in as soon as Start is clicked, before any wait.
			Assert.NotEqual("", Text("UI Root/Loading/Tips"));
			player.Wait(1);
			Assert.Equal("Battle", Application.loadedLevelName);
			// A new player goes to battle level 0. This session logs one Defined_Login event and
			// Mission.OnBegin 0.
			Assert.Equal(0, GameRunningData.Instance.LevelId);
			Assert.Single(TalkingDataGA.Calls, c => c.StartsWith("OnEvent Defined_Login"));
			Assert.Contains("OnStart YOUR_TALKINGDATA_APP_ID 10001000", TalkingDataGA.Calls);
			Assert.Contains("Mission.OnBegin 0", TalkingDataGA.Calls);

			// Starting again with the tutorial unfinished leaves CurrLevel at -1, and this session
			// logs no Defined_Login event.
			player = Start();
			Assert.Equal(-1, GameRunningData.Instance.CurrLevel);
			player.Execute("click " + Menu + "Start");
			player.Wait(1);
			Assert.DoesNotContain(TalkingDataGA.Calls, c => c.StartsWith("OnEvent Defined_Login"));

			player = Returning();
			player.Execute("click " + Menu + "Start");
			player.Wait(1);
			Assert.Equal("Level", Application.loadedLevelName);
		}

		[Fact]
		public void SettingsToggleMusicAndSoundAndKeepThemAfterARestart()
		{
			FreshInstall();
			Player player = Start();
			player.Execute("click " + Menu + "SettingButton");
			Assert.True(Shown("UI Root/Setting/MusicCtrl/MON"));
			player.Execute("click UI Root/Setting/MusicCtrl");
			player.Execute("click UI Root/Setting/SoundCtrl");
			Assert.True(Shown("UI Root/Setting/MusicCtrl/MOFF"));
			Assert.True(Shown("UI Root/Setting/SoundCtrl/SOFF"));
			// With both switches off, every AudioSource on AudioManager must have volume 0, and
			// this must still hold after a restart.
			Assert.All(AudioManager.Instance.GetComponents<AudioSource>(), a => Assert.Equal(0, a.volume));
			player.Execute("click UI Root/Setting/Back");
			Assert.False(Shown("UI Root/Setting"));

			player = Start();
			player.Execute("click " + Menu + "SettingButton");
			Assert.True(Shown("UI Root/Setting/MusicCtrl/MOFF"));
			Assert.True(Shown("UI Root/Setting/SoundCtrl/SOFF"));
			Assert.All(AudioManager.Instance.GetComponents<AudioSource>(), a => Assert.Equal(0, a.volume));
			player.Execute("click UI Root/Setting/MusicCtrl");
			Assert.True(Shown("UI Root/Setting/MusicCtrl/MON"));
			// Switching music back on must set the first AudioSource playing again.
			Assert.True(AudioManager.Instance.GetComponents<AudioSource>().First().isPlaying);
		}

		[Fact]
		public void ExitOffersTheGiftFirstThenEndsThroughTheBillingSdkAndTheHotlineAndUrlAreShown()
		{
			Player player = Returning();
			player.Execute("click " + Menu + "QuitButton");
			Assert.True(Shown("UI Root/Exit"));
			player.Execute("click UI Root/Exit/Back");
			Assert.False(Shown("UI Root/Exit"));

			player.Execute("click " + Menu + "TousuButton");
			Assert.Equal(GlobalText.TousuText4, Text("UI Root/Tousu/Text4"));
			player.Execute("click UI Root/Tousu/Back");
			// MoreApps must log an OpenURL call to an https address.
			Assert.Contains("OpenURL https://", Log(() => player.Execute("click " + Menu + "MoreApps")));

			// Exit first offers the beginner gift. player.Quit only turns true once that gift is
			// closed.
			player.Execute("click " + Menu + "ExitButton");
			Assert.True(Shown("UI Root/GiftUI/Other/XINSHOU"));
			Assert.False(player.Quit);
			player.Execute("click UI Root/GiftUI/Close");
			Assert.True(player.Quit);
		}

		[Fact]
		public void TheBeginnerGiftPurchaseAnsweredUnpaidFailsAndAnsweredPaidIsGrantedAndKept()
		{
			Player player = Returning();
			player.Execute("click " + Menu + "Gift");
			player.Execute("click UI Root/GiftUI/Other/XINSHOU/Ok");
			player.Wait(0.2f);
			Assert.True(Shown("UI Root/Dialog/Other/Buy_Fail"));
			// The failure dialog's root sits at local position zero. The gift stays unbought, and
			// both the charge request and Defined_FailedIAP are logged.
			Assert.Equal(Vector3.zero, Find("UI Root/Dialog").transform.localPosition);
			Assert.False(GameRunningData.Instance.LuckyGiftIsBuy);
			Assert.Equal(0, GameRunningData.Instance.MedicalCount);
			Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("OnChargeRequest"));
			Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("OnEvent Defined_FailedIAP"));

			// When billing answers paid, the same Ok grants the gift of 5 medkits, 5 grenades and
			// 100 gems, hides the menu badge and logs OnChargeSuccess.
			CarrierBilling.AnswerPaid = true;
			player.Execute("click UI Root/GiftUI/Other/XINSHOU/Ok");
			player.Wait(0.2f);
			Assert.True(GameRunningData.Instance.LuckyGiftIsBuy);
			Assert.Equal(5, GameRunningData.Instance.MedicalCount);
			Assert.Equal(100, GameRunningData.Instance.GemSize);
			Assert.False(Shown(Menu + "Gift"));
			Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("OnChargeSuccess"));

			// Starting again reloads the save, so the purchase and its grenades must still be
			// there.
			Start();
			Assert.True(GameRunningData.Instance.LuckyGiftIsBuy);
			Assert.Equal(5, GameRunningData.Instance.GrenadesCount);
			AssertNoErrors();
		}

		[Fact]
		public void ServerTimeTakesTheTimeServersAnswerAndWithoutItTheSavedTimeStays()
		{
			// With no time server answering, a saved m_ServerTime is kept. With none saved,
			// GetCurrentTime returns the local date as a yyyyMMdd int.
			Returning(d => d.m_ServerTime = "01/02/2020 03:04:05");
			Assert.Equal("01/02/2020 03:04:05", GameRunningData.Instance.m_ServerTime);
			Returning(d => d.m_ServerTime = null);
			Assert.Equal(int.Parse(DateTime.Now.ToString("yyyyMMdd")), Util.GetCurrentTime());

			// A local TimeServer on port 8991 is reached through SERVER_TIME_URL. The loop polls
			// up to 100 times until m_ServerTime no longer ends with the saved value, and the time
			// returned must then fall on today's date.
			var server = TimeServer.Start(8991);
			Environment.SetEnvironmentVariable("SERVER_TIME_URL", "http://127.0.0.1:8991/");
			try
			{
				Player player = Returning(d => d.m_ServerTime = "01/02/2020 03:04:05");
				for (int i = 0; i < 100 && GameRunningData.Instance.m_ServerTime.EndsWith("2020 03:04:05"); i++)
				{
					System.Threading.Thread.Sleep(20);
					player.Wait(0.5f);
				}
				Assert.Equal(DateTime.Now.Date, ServerTime.m_pIns.GetTime().Date);
			}
			finally
			{
				// Clearing the variable and stopping the server in finally keeps later tests from
				// reaching them even when an assertion fails.
				Environment.SetEnvironmentVariable("SERVER_TIME_URL", null);
				server.Stop();
			}
		}
	}
}
