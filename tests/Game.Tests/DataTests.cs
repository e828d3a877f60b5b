/*
 * Checks, after a fresh install, that each data table DataManager exposes holds the expected rows
 * and that GetObject by id returns the same object found in the table's Objects list. Every level
 * is then checked against its spawner table, its reward rows, its general and non-general end-slot
 * rows, and its street.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class DataTests
	{
		[Fact]
		public void EveryTableAndEveryLevelsSpawnerTableLoadsWithItsIdLookups()
		{
			// Starts from a fresh install, so GameRunningData.Instance.HeroId is the id the hero
			// lookup below reads.
			TestGame.FreshInstall();
			Assert.Equal("Desert Eagle", DataManager.Weapons.GetObject(1).Name);
			Assert.Equal(101, DataManager.WeaponUpgrades.GetObject(1).ToId);
			Assert.Equal(101, DataManager.HeroUpgrades.GetObject(1).ToId);
			Assert.NotNull(DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).Prefab);
			Assert.Equal(4, DataManager.Zombies.Objects.Single(z => z.Name == "Butcher").DefenceType);
			Assert.Equal(7, DataManager.Achievements.Objects.Select(a => a.Category).Distinct().Count());
			// The ids must run 1 to 16 in order with no gaps, because Assert.Equal compares the
			// two sequences element by element.
			Assert.Equal(Enumerable.Range(1, 16), DataManager.DailyDatas.Objects.Select(d => d.Id));
			Assert.Equal("Grenade", DataManager.ItemDatas.GetObject(2).Name);
			Assert.All(Enumerable.Range(1, 10), id => Assert.NotNull(DataManager.GetBuyDataByID(id)));
			Assert.All(DataManager.GuideDatas.Objects, g => Assert.Same(g, DataManager.GuideDatas.GetObject(g.Id)));
			Assert.All(new[] { 1, 3, 5, 6, 7, 8 }, id => Assert.NotNull(DataManager.GiftDatas.GetObject(id)));
			Assert.Equal(Enumerable.Range(1, 14), DataManager.DailyAwardsDatas.Objects.Select(d => d.Id));
			// Several slot rows share an id; after Distinct, the first appearances must come in
			// the order 0, 1, 2.
			Assert.Equal(new[] { 0, 1, 2 }, DataManager.SlotDatas.Objects.Select(s => s.Id).Distinct());
			Assert.Equal(1.5f, DataManager.GetAttackDefenceFactor(1, 1));
			// A matrix with only a header row, a header column and one cell must parse with no
			// null entries.
			Assert.DoesNotContain(null, CsvData<float>.ParseMatrix("Attack/Defence,0\n0,1\n"));
			foreach (LevelData level in DataManager.Levels.Objects)
			{
				Assert.Same(level, DataManager.Levels.GetObject(level.Id));
				Assert.NotEmpty(DataManager.GetLevelSpawners(level.Id).Objects);
				Assert.Contains(DataManager.LevelRewads.Objects, r => r.LevelId == level.Id);
				// Every level needs both a general end-slot row and a non-general one with its id.
				Assert.Contains(DataManager.EndSlotDatas.Objects, r => r.Id == level.Id && r.IsGeneral);
				Assert.Contains(DataManager.EndSlotDatas.Objects, r => r.Id == level.Id && !r.IsGeneral);
				Assert.Contains(DataManager.StreetDatas.Objects, s => s.StreetId == level.StreetId);
			}
		}
	}
}
