using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Starts the game as stubs/Player does, on a PlayerPrefs file of the test's own.</summary>
	public static class TestGame
	{
		/// <summary>
		/// Every test shares this one file and the game's statics, which is why parallel runs are
		/// disabled.
		/// </summary>
		static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");

		/// <summary>A device the game was never installed on.</summary>
		public static void FreshInstall()
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
			// Deleting the file leaves no saved prefs at all.
			File.Delete(prefs);
			Restart();
		}

		/// <summary>The program ends and starts again: no object, no singleton survives; PlayerPrefs is read anew.</summary>
		public static void Restart()
		{
			Host.Reset();
			PlayerPrefs.Reload();
			CarrierBilling.AnswerPaid = false;
			TalkingDataGA.Calls.Clear();
			// Every non-public static field of SimInput must be an IDictionary, or this cast
			// throws.
			foreach (FieldInfo f in typeof(SimInput).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				((System.Collections.IDictionary)f.GetValue(null)).Clear();
			// This nulls each mutable static field that holds its own type, any field of
			// DataManager, and any Unity object or delegate. Constants and readonly fields are
			// kept.
			foreach (Type t in typeof(GameRunningData).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly && (f.FieldType == t || t == typeof(DataManager) || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)
						|| typeof(Delegate).IsAssignableFrom(f.FieldType)))
						f.SetValue(null, null);
		}

		/// <summary>Starts the Player (not in real time) and waits for the main menu.</summary>
		public static Player Start()
		{
			Restart();
			Player player = new Player(false);
			player.Wait(1);
			// One second of simulated time must be enough to reach the main menu.
			Assert.Equal("MainMenu", Application.loadedLevelName);
			return player;
		}

		/// <summary>A player who finished the tutorial, with what the test sets, then the game started again.</summary>
		public static Player Returning(Action<GameRunningData> set = null)
		{
			FreshInstall();
			// Level 0 is set before the test's changes, so set can override it.
			GameRunningData.Instance.CurrLevel = 0;
			if (set != null) set(GameRunningData.Instance);
			GameRunningData.Save();
			return Start();
		}

		public static GameObject Find(string path)
		{
			GameObject go = Player.Find(path);
			Assert.True(go != null, "no active object at " + path);
			return go;
		}

		public static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
		/// <summary>Fails with the errors the game raised, if any.</summary>
		public static void AssertNoErrors()
		{
			if (Host.Exceptions.Count > 0) Assert.Fail(string.Join("\n\n", Host.Exceptions));
		}

		public static bool Shown(string path) { return Player.Find(path) != null; }

		/// <summary>Fails with what the scene shows unless path is shown.</summary>
		public static void AssertShown(string path)
		{
			// The scene tree is printed to the console, so it is captured into the failure
			// message.
			if (!Shown(path)) Assert.Fail(path + " is not shown; the scene:\n" + Log(() => Player.Show("")) + string.Join("\n", Host.Exceptions));
		}

		/// <summary>What the game wrote to its log while act ran.</summary>
		public static string Log(Action act)
		{
			TextWriter old = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			// The console is restored even when act throws.
			try { act(); } finally { Console.SetOut(old); }
			return log.ToString();
		}
	}
}
