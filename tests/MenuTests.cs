/*
 * Starts the game from its title and taps each main-menu button, checking the scene it loads, what
 * Start sets up, and the prefs the menu writes or wipes.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Sends console output to a StringWriter while the action runs and returns the text; finally
	/// restores the old writer even if the action throws.
	/// </summary>
	static string Run(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); } finally { Console.SetOut(old); }
		return output.ToString();
	}

	[Fact]
	public void StartSetsUpTheGameAndOpensTheMenu()
	{
		Game.Start();
		Assert.Contains("button \"Start\"", Host.Show());
		Game.Tap("Start");
		Host.Wait(0.1f);
		Assert.Equal("Scena_menu", Application.loadedLevelName);
		// After Start the manager holds 6 powers, 17 items and a bot xp factor of 0.1.
		Assert.Equal(6, TGameManager.instance.poderes.Count);
		Assert.Equal(17, TGameManager.instance.itens.Count);
		Assert.Equal(0.1f, TGameManager.instance.xpBotFator);
	}

	[Fact]
	public void HowToPlayAndLoreLeadBackToTheMenu()
	{
		Game.Start();
		Game.Tap("Start");
		Game.Tap("How to Play");
		Assert.Equal("Scena_instruct", Application.loadedLevelName);
		Game.Tap("ok");
		Assert.Equal("Scena_menu", Application.loadedLevelName);
		Game.Tap("Lore");
		Assert.Equal("Scena_lore", Application.loadedLevelName);
		Host.Wait(0.1f);
		Assert.DoesNotContain("button \"Lore\"", Host.Show());
	}

	[Fact]
	public void ResetCharAsksAndWipesOnYes()
	{
		Game.Start();
		Game.Tap("Start");
		PlayerPrefs.SetInt("xp", 50);
		Game.Tap("Reset Char");
		Game.Tap("No");
		Assert.True(PlayerPrefs.HasKey("xp"));
		Assert.Contains("button \"Play\"", Host.Show());
		Game.Tap("Reset Char");
		Game.Tap("Yes");
		Assert.False(PlayerPrefs.HasKey("xp"));
		// Reset Char left unanswered gives the menu back, with Play, within 20.1 s.
		Game.Tap("Reset Char");
		Host.Wait(20.1f);
		Assert.Contains("button \"Play\"", Host.Show());
	}

	[Fact]
	public void RateThisAppSavesPopreviewAndAsks()
	{
		Game.Start();
		Game.Tap("Start");
		string output = Run(() => Game.Tap("Rate This App"));
		Assert.Contains("review: Do you like this game? | Please review the game if you do!", output);
		Assert.Equal(1, PlayerPrefs.GetInt("popreview"));
	}

	[Fact]
	public void ScoreloopOpensTheLeaderboardAndBackReturns()
	{
		Game.Start();
		Game.Tap("Start");
		Game.Tap("Scoreloop");
		Assert.Equal("leaderboardList", Application.loadedLevelName);
		string screen = Host.Show();
		Assert.Contains("label \"Scoreloop leaderboard\"", screen);
		Assert.Contains("label \"No scores\"", screen);
		Game.Tap("Back");
		Assert.Equal("Scena_menu", Application.loadedLevelName);
		Assert.Contains("button \"Play\"", Host.Show());
	}

	[Fact]
	public void PlayLoadsTheSavedLevelThroughTheLoadingScreen()
	{
		Game.Start();
		Game.Tap("Start");
		Game.Tap("Play");
		// Play first shows Scena_load; 1.7 s later Scena01 is saved as the level.
		Assert.Equal("Scena_load", Application.loadedLevelName);
		Host.Wait(0.5f);
		Assert.Contains("texture Loading", Host.Show());
		Host.Wait(1.2f);
		Assert.Equal("Scena01", PlayerPrefs.GetString("cena"));
	}
}
