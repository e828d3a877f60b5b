// The host stand-in, the program users start: it plays Unity's part for the game. It registers the game's scenes,
// loads the first one and runs frames at a fixed rate, and turns typed commands (keyboard or a piped file) into the
// player's taps, presses and keys:
//   wait SECONDS | click PATH | press PATH [X Y] | release PATH | axis NAME VALUE | show [PATH] | quit
// PATH is a GameObject.Find path; a part "Name[n]" is the n-th (from 0) active child of that name, for lists.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public class Player
{
	public const float FrameTime = 1f / 30;
	readonly bool realTime;
	readonly Stopwatch clock = Stopwatch.StartNew();
	double nextFrame;

	public Player(bool realTime)
	{
		this.realTime = realTime;
		Scenes.Register();
		Host.LevelLoaded += name => Console.WriteLine("Scene: " + name);
		Application.LoadLevel(Host.FirstScene);
		Frame();
	}

	public bool Quit { get { return Host.QuitRequested; } }

	public void Frame()
	{
		if (realTime)
		{
			double wait = nextFrame - clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds - FrameTime) + FrameTime;
		}
		Host.Frame(FrameTime);
	}

	public void Wait(float seconds)
	{
		for (float t = 0; t < seconds && !Quit; t += FrameTime) Frame();
	}

	/// <summary>Carries out one typed command; false for quit.</summary>
	public bool Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return true;
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (command)
		{
			case "quit": return false;
			case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); return true;
			case "show": Show(rest); return true;
			case "axis":
				int last = rest.LastIndexOf(' ');
				Input.SetAxis(rest.Substring(0, last), float.Parse(rest.Substring(last + 1), CultureInfo.InvariantCulture));
				break;
			case "click": Send(rest, "OnClick", null); break;
			case "release": Send(rest, "OnPress", false); break;
			case "press":
				string[] words = rest.Split(' ');
				float x, y;
				if (words.Length > 2 && float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					&& float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				{
					UICamera.currentTouch.pos = new Vector2(x, y);
					rest = string.Join(" ", words.Take(words.Length - 2));
				}
				Send(rest, "OnPress", true);
				break;
			default: Console.WriteLine("Unknown command: " + command); return true;
		}
		Frame();
		return true;
	}

	/// <summary>GameObject.Find, where a part "Name[n]" picks the n-th active child of that name.</summary>
	public static GameObject Find(string path)
	{
		int bracket = path.IndexOf('[');
		if (bracket < 0) return GameObject.Find(path);
		int slash = path.LastIndexOf('/', bracket);
		int close = path.IndexOf(']', bracket);
		GameObject parent = GameObject.Find(path.Substring(0, slash));
		if (parent == null) return null;
		string name = path.Substring(slash + 1, bracket - slash - 1);
		int n = int.Parse(path.Substring(bracket + 1, close - bracket - 1));
		Transform child = Enumerable.Range(0, parent.transform.childCount).Select(parent.transform.GetChild)
			.Where(c => c.name == name && c.gameObject.activeSelf).Skip(n).FirstOrDefault();
		if (child == null || close == path.Length - 1) return child == null ? null : child.gameObject;
		Transform rest = child.Find(path.Substring(close + 2));
		return rest != null && rest.gameObject.activeInHierarchy ? rest.gameObject : null;
	}

	static void Send(string path, string message, object value)
	{
		GameObject go = Find(path);
		if (go == null) Console.WriteLine("No active object at " + path);
		else go.SendMessage(message, value);
	}

	public static void Show(string path)
	{
		if (path.Length == 0)
			foreach (GameObject root in Host.Roots()) Print(root.transform, 0);
		else
		{
			GameObject go = Find(path);
			if (go == null) Console.WriteLine("No active object at " + path);
			else Print(go.transform, 0);
		}
	}

	static void Print(Transform t, int depth)
	{
		if (!t.gameObject.activeSelf) return;
		UILabel label = t.GetComponent<UILabel>();
		Console.WriteLine(new string(' ', depth * 2) + t.name + (label != null && label.text.Length > 0 ? ": " + label.text : ""));
		for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
	}

	static void Main()
	{
		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		Player player = new Player(true);
		while (!player.Quit)
		{
			string line;
			if (lines.TryTake(out line))
			{
				Console.WriteLine("> " + line);
				if (!player.Execute(line)) break;
			}
			else if (lines.IsCompleted) break;
			else player.Frame();
		}
		Host.Quit();
	}
}
