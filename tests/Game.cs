using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started as the host starts it, with a prefs file of the test's own.</summary>
public static class Game
{
	public static void Start()
	{
		// A fresh prefs file for every test, so no test sees another's saves.
		string file = Path.Combine(System.AppContext.BaseDirectory, "tests-playerprefs.txt");
		File.Delete(file);
		Host.Start(file);
	}

	/// <summary>Title, Start, Play: the saved level (Scena01 on a new game) after the loading screen.</summary>
	public static void Play()
	{
		Start();
		Tap("Start");
		Tap("Play");
		Host.Wait(1.6f);
	}

	/// <summary>Taps the middle of the last frame's button with that text.</summary>
	public static void Tap(string button)
	{
		foreach (GUI.Call c in GUI.calls)
			if (c.kind == "button" && c.text == button)
			{
				// One 0.02 s frame lets the button's action run.
				Host.Tap(c.rect.x + c.rect.width / 2, c.rect.y + c.rect.height / 2);
				Host.Wait(0.02f);
				return;
			}
		// The failure lists the whole screen.
		Assert.Fail("no button \"" + button + "\" in:\n" + Host.Show());
	}
}
