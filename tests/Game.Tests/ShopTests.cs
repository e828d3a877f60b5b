/*
 * Drives the shop screen through a Player by clicking scene paths, where a bracketed index picks
 * the n-th child of that name. Each test opens the shop from the hub with OpenShop, which first
 * applies the settled hub data and then the test's own currency. It then checks both what is shown
 * and what lands in GameRunningData. Waits after clicks let transitions finish before the next
 * lookup.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
	public class ShopTests
	{
		/// <summary>
		/// Path prefixes for the shop root, the weapon tab and the hero tab.
		/// </summary>
		const string Shop = "UI Root/Shop/", Weapons = "UI Root/Shop/WeaponPanel/", Heroes = "UI Root/Shop/HeroPanel/";

		static Player OpenShop(System.Action<GameRunningData> set = null)
		{
			// The test's setter runs after the fixed hub values, so it can override them; it may
			// be null.
			Player player = LevelTests.Hub(d => { LevelTests.Settled(d); d.CurrLevel = 1; d.FinishedGuideZoneID.Add(10); if (set != null) set(d); });
			player.Execute("click UI Root/Main/Top/ShopButton");
			player.Wait(0.5f);
			return player;
		}

		static Player OpenHeroes(System.Action<GameRunningData> set)
		{
			// The setter is passed through, so hero tests choose their own gold.
			Player player = OpenShop(set);
			player.Execute("click " + Shop + "Tabs/HeroTab");
			player.Wait(0.5f);
			return player;
		}

		/// <summary>Taps the n-th hero model and lets the view centre it.</summary>
		static void Centre(Player player, int n)
		{
			// n is the model's position in the grid, not a hero id: index 1 is hero 2.
			player.Execute("click " + Heroes + "CharactorView/CharactorUIGrid/HeroModel[" + n + "]");
			player.Wait(0.5f);
		}

		[Fact]
		public void TheShopOpensAtWeaponsAtAGivenWeaponOrAtThePacksSwitchesTabsAndGoesBack()
		{
			Player player = OpenShop();
			// Opening the shop hides the main menu, and the weapon tab is the default.
			Assert.False(Shown("UI Root/Main"));
			AssertShown(Weapons + "ScrollView/UIGrid/WeaponItem[5]");
			player.Execute("click " + Shop + "Tabs/HeroTab");
			AssertShown(Heroes + "CharactorView/CharactorUIGrid/HeroModel[0]");
			Assert.False(Shown(Weapons));
			player.Execute("click " + Shop + "Tabs/BuyTab");
			AssertShown(Shop + "BuyPanel/Box/BuyBoxBig(Clone)[1]");
			player.Execute("click " + Shop + "Back");
			AssertShown("UI Root/Main");
			Assert.False(Shown(Shop));

			// The main menu's buy button opens the shop straight at the currency packs.
			player.Execute("click UI Root/Main/Top/BuyButton");
			AssertShown(Shop + "BuyPanel");
			player.Execute("click " + Shop + "Back");
			AssertShown("UI Root/Main");
			AssertNoErrors();
		}

		[Fact]
		public void AWeaponShowsItsStatsArrowsAndPriceIsBoughtEquippedRemovedOrBuiltFromItsParts()
		{
			Player player = OpenShop(d => { d.GoldSize = 2600; d.GemSize = 130; });
			const string Barrett = Weapons + "ScrollView/UIGrid/WeaponItem[2]/", Shotgun = Weapons + "ScrollView/UIGrid/WeaponItem[3]/";
			// The shotgun is locked, while the Barrett is neither owned nor locked, so it can be
			// bought.
			Assert.Equal(new[] { false, false, true }, new[] { Shown(Shotgun + "Own"), Shown(Shotgun + "Equip"), Shown(Shotgun + "Lock") });
			Assert.Equal(new[] { false, false, false }, new[] { Shown(Barrett + "Own"), Shown(Barrett + "Equip"), Shown(Barrett + "Lock") });
			player.Execute("click " + Weapons + "ScrollView/UIGrid/WeaponItem[2]");
			player.Wait(0.5f);
			Assert.Equal("Barrett", Text(Weapons + "Name"));
			AssertShown(Weapons + "Armor1/DOWN");
			AssertShown(Weapons + "Armor3/UP2");
			Assert.Equal("2000", Text(Weapons + "Price/Gold"));
			// The price is 2000, so 2600 gold leaves 600, and buying counts toward the
			// weapon-owning achievement.
			player.Execute("click " + Weapons + "BuyButton");
			Assert.Contains(3, GameRunningData.Instance.WeaponsBuyFlag);
			Assert.Equal(600, GameRunningData.Instance.GoldSize);
			Assert.Equal(1, GameRunningData.Instance.AchievementWeaponOwn);
			// Confirming the dialog puts the weapon into a battle slot.
			player.Execute("click UI Root/Dialog/Other/weapon/Ok");
			Assert.Contains(GameRunningData.Instance.Weapons, w => w != null && w.WeaponId == 3);
			Assert.Equal(new[] { false, true }, new[] { Shown(Barrett + "Own"), Shown(Barrett + "Equip") });
			// Removing it empties the slot but keeps ownership, so Own replaces Equip.
			player.Execute("click " + Weapons + "RemoveButton");
			Assert.DoesNotContain(GameRunningData.Instance.Weapons, w => w != null && w.WeaponId == 3);
			Assert.Equal(new[] { true, false }, new[] { Shown(Barrett + "Own"), Shown(Barrett + "Equip") });

			// Item 5 is weapon 20, and the 600 gold left does not buy it.
			player.Execute("click " + Weapons + "ScrollView/UIGrid/WeaponItem[5]");
			player.Execute("click " + Weapons + "BuyButton");
			player.Wait(0.2f);
			AssertShown("UI Root/Dialog/Other/Buy_Fail");
			Assert.DoesNotContain(20, GameRunningData.Instance.WeaponsBuyFlag);

			player.Execute("click " + Weapons + "Fragments/0");
			Assert.Equal("Laser", Text(Weapons + "DNADialog/Title"));
			player.Execute("click " + Weapons + "DNADialog/Build");
			// One part costs a quarter of 490 gems, which integer division makes 122, leaving 8 of
			// the 130.
			Assert.Equal(130 - 490 / 4, GameRunningData.Instance.GemSize);
			Assert.Equal(1, FragmentUtils.GetWeaponFragment(20)[0]);
			// Two more parts are added directly, and the gems are reset so the second build can be
			// paid for. The asserts below expect the weapon owned and all four of its part counts
			// cleared.
			FragmentUtils.AddFragment(Fragment_Type.Weapon, 2003, 1);
			FragmentUtils.AddFragment(Fragment_Type.Weapon, 2004, 1);
			GameRunningData.Instance.GemSize = 130;
			player.Execute("click " + Weapons + "Fragments/1");
			player.Execute("click " + Weapons + "DNADialog/Build");
			Assert.Contains(20, GameRunningData.Instance.WeaponsBuyFlag);
			Assert.Equal(new int[4], FragmentUtils.GetWeaponFragment(20));
			AssertNoErrors();
		}

		[Fact]
		public void TheWeaponBannerShowsAWeaponOnSaleAndATapBuysIt()
		{
			Player player = OpenShop(d => d.GemSize = 700);
			// The banner starts on the Gold AK47.
			Assert.Equal("Banner_Gold AK47", Find(Shop + "WeaponAD").GetComponent<UISprite>().spriteName);
			// A tap both opens that weapon and buys it: 700 gems less 600 leaves 100.
			player.Execute("click " + Shop + "WeaponAD");
			player.Wait(1);
			Assert.Equal("Gold AK47", Text(Weapons + "Name"));
			Assert.Contains(7, GameRunningData.Instance.WeaponsBuyFlag);
			Assert.Equal(100, GameRunningData.Instance.GemSize);
			// After 15 seconds the banner has moved on to another weapon.
			player.Wait(15);
			Assert.Equal("Banner_Jiatelin", Find(Shop + "WeaponAD").GetComponent<UISprite>().spriteName);
			AssertNoErrors();
		}

		[Fact]
		public void AWeaponUpgradesOneStepAlongItsChainAndTheOneKeyUpgradeGoesToBillingUnpaid()
		{
			Player player = OpenShop(d => d.GoldSize = 600);
			player.Execute("click " + Weapons + "ScrollView/UIGrid/WeaponItem[0]");
			player.Execute("click " + Weapons + "UpgradeButton");
			AssertShown(Weapons + "WeaponUpgrade");
			// The one-key upgrade bills code 102. Restart leaves the billing unpaid, so no upgrade
			// is recorded.
			player.Execute("click " + Weapons + "WeaponUpgrade/OneKeyButton");
			player.Wait(0.2f);
			Assert.False(GameRunningData.Instance.WeaponsUpgradesFlag.ContainsKey(1));
			Assert.Equal("102", CarrierBilling.Billed.Last());
			// The plain upgrade moves weapon 1 to 101 for 500 gold, 600 to 100, and also marks 101
			// as owned.
			player.Execute("click " + Weapons + "WeaponUpgrade/UpgradeButton");
			Assert.Equal(101, GameRunningData.Instance.WeaponsUpgradesFlag[1]);
			Assert.Contains(101, GameRunningData.Instance.WeaponsBuyFlag);
			Assert.Equal(100, GameRunningData.Instance.GoldSize);
			Assert.Equal(1, GameRunningData.Instance.AchievementWeaponUpgrades);
			AssertNoErrors();
		}

		[Fact]
		public void AHeroIsCentredShowsItsStatsAndIsBoughtEquippedAndUpgraded()
		{
			Player player = OpenHeroes(d => d.GoldSize = 3700);
			Centre(player, 1);
			Assert.Equal("Swift talent", Text(Heroes + "TalentText"));
			Assert.Equal("3000", Text(Heroes + "Price/Gold"));
			// A price of 3000 takes 3700 gold to 700, and buying a hero also makes it the current
			// one.
			player.Execute("click " + Heroes + "BuyButton");
			Assert.Contains(2, GameRunningData.Instance.CharactersBuyFlag);
			Assert.Equal(2, GameRunningData.Instance.HeroId);
			Assert.Equal(700, GameRunningData.Instance.GoldSize);

			Centre(player, 0);
			player.Execute("click " + Heroes + "EquipButton");
			Assert.Equal(1, GameRunningData.Instance.HeroId);
			// The upgrade costs 600 of the 700 gold left. As with weapons, the unpaid one-key
			// button changes nothing first.
			player.Execute("click " + Heroes + "UpgradeButton");
			player.Execute("click " + Heroes + "HeroUpgrade/OneKeyButton");
			player.Wait(0.2f);
			Assert.False(GameRunningData.Instance.HerosUpgradesFlag.ContainsKey(1));
			player.Execute("click " + Heroes + "HeroUpgrade/UpgradeButton");
			Assert.Equal(101, GameRunningData.Instance.HerosUpgradesFlag[1]);
			Assert.Equal(100, GameRunningData.Instance.GoldSize);
			Assert.Equal(1, GameRunningData.Instance.AchievementHeroUpgrades);
			AssertNoErrors();
		}

		[Fact]
		public void AHerosPartPageBuildsTheHeroForItsPriceOrOffersGemsAndCloses()
		{
			// The third model is hero 6, whose build 3100 gold cannot cover, so the gem offer
			// opens instead.
			Player player = OpenHeroes(d => d.GoldSize = 3100);
			Centre(player, 2);
			player.Execute("click " + Heroes + "DNAButton");
			Assert.Equal("Tank", Text(Heroes + "DNADialog/Title"));
			player.Execute("click " + Heroes + "DNADialog/Build");
			player.Wait(0.2f);
			Assert.DoesNotContain(6, GameRunningData.Instance.CharactersBuyFlag);
			AssertShown("UI Root/Dialog/Other/BuyGem");
			player.Execute("click UI Root/Dialog/Other/BuyGem/Close");
			player.Execute("click " + Heroes + "DNADialog/CloseButton");
			Assert.False(Shown(Heroes + "DNADialog"));

			Centre(player, 1);
			player.Execute("click " + Heroes + "DNAButton");
			// Hero 2 builds for its 3000 gold price, leaving 100, and the dialog closes on
			// success.
			player.Execute("click " + Heroes + "DNADialog/Build");
			Assert.Contains(2, GameRunningData.Instance.CharactersBuyFlag);
			Assert.Equal(100, GameRunningData.Instance.GoldSize);
			Assert.False(Shown(Heroes + "DNADialog"));
			AssertNoErrors();
		}

		[Fact]
		public void CurrencyPacksAreListedAndGoToBillingUnpaidFailsAndPaidCreditsThePack()
		{
			Player player = OpenShop();
			player.Execute("click " + Shop + "Tabs/BuyTab");
			Assert.Equal("40", Text(Shop + "BuyPanel/Box/BuyBox(Clone)[0]/Gem"));
			// The first pack gives 40 gems. Unpaid billing fails and credits nothing.
			player.Execute("click " + Shop + "BuyPanel/Box/BuyBox(Clone)[0]");
			player.Wait(0.2f);
			AssertShown("UI Root/Dialog/Other/Buy_Fail");
			Assert.Equal(0, GameRunningData.Instance.GemSize);
			// Once billing answers paid, the same tap credits the pack and updates the gem label.
			CarrierBilling.AnswerPaid = true;
			player.Execute("click " + Shop + "BuyPanel/Box/BuyBox(Clone)[0]");
			player.Wait(0.2f);
			Assert.Equal(40, GameRunningData.Instance.GemSize);
			Assert.Equal("40", Text(Shop + "Gem"));
			AssertNoErrors();
		}
	}
}
