using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Starts the game as stubs/Player does, on a PlayerPrefs file of the test's own.</summary>
	public static class TestGame
	{
		static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");

		/// <summary>A device the game was never installed on.</summary>
		public static void FreshInstall()
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
			File.Delete(prefs);
			Restart();
		}

		/// <summary>The program ends and starts again: no object, no singleton survives; PlayerPrefs is read anew.</summary>
		public static void Restart()
		{
			Host.Reset();
			PlayerPrefs.Reload();
			CarrierBilling.AnswerPaid = false;
			foreach (Type t in typeof(GameRunningData).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly && (f.FieldType == t || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)))
						f.SetValue(null, null);
		}
	}
}
