/*
 * These tests drive the main menu, worlds and level-selection scenes with clicks at fixed or
 * listed points, and judge them by the player's log: scene-load lines, OpenURL lines, playing
 * audio, Quit and rating textures.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainMenuStartOpensWorldsThroughTheLoadingScreen()
	{
		string menu = Play.Start(0, "show");
		string log = Play.Do("click " + Play.At(menu, "object StartGame") + "\nwait 1.5");
		// Start must pass through the loading screen, scene 18, before Worlds is loaded.
		Assert.Contains("Loaded scene 18 LoadingScreen\nLoaded scene 1 Worlds", log);
	}

	[Fact]
	public void MainMenuAboutShowsAndHidesThePanelOptionsClicksAndQuitEnds()
	{
		Play.Start(0);
		Play.Do("click 544 192");
		Assert.True(AboutScript.gameObj.activeSelf);
		// A second wait of one second comes before the click that hides the panel.
		Play.Do("wait 1\nclick 544 192");
		Assert.False(AboutScript.gameObj.activeSelf);
		Assert.Contains("audio Main Camera ButteonSound_02", Play.Do("click 544 288\nshow"));
		// Quit must be the log's last line after two seconds.
		Assert.EndsWith("Quit\n", Play.Do("click 544 96\nwait 2\nshow"));
	}

	[Fact]
	public void AboutPanelButtonsOpenTheirAddressesAndAnEmptyOneNothing()
	{
		string panel = Play.Start(0, "click 544 192\nshow");
		string[] buttons = Regex.Matches(panel, @"gui button .* at (\d+ \d+)").Select(m => m.Groups[1].Value).ToArray();
		Assert.Contains("OpenURL https://www.youtube.com/", Play.Do("click " + buttons[0]));
		Assert.Contains("OpenURL https://www.facebook.com/", Play.Do("click " + buttons[1]));
		Assert.Contains("OpenURL https://play.google.com/store", Play.Do("click " + buttons[2]));
		// With the first link emptied, clicking its button must open nothing.
		AboutScript.gameObj.GetComponent<AboutScript>().youtubeLink = "";
		Assert.DoesNotContain("OpenURL", Play.Do("click " + buttons[0]));
	}

	[Fact]
	public void MenuMusicPlaysAcrossTheMenusAndStopsInALevel()
	{
		Assert.Contains("audio MenuMusic MenuMusic", Play.Start(0, "show"));
		Assert.Contains("audio MenuMusic MenuMusic", Play.Do("click 544 384\nwait 1.5\nshow"));
		// This click path reaches scene 3 Level1, where the menu music must no longer be playing.
		string level = Play.Do("click 170 240\nwait 1\nclick 140 395\nwait 1\nshow");
		Assert.Contains("scene 3 Level1", level);
		Assert.DoesNotContain("MenuMusic", level);
	}

	[Fact]
	public void WorldsMenuWorld1OpensItsLevelSelection()
	{
		string worlds = Play.Start(1, "show");
		Assert.Contains("Loaded scene 2 World1", Play.Do("click " + Play.At(worlds, "guitexture World1") + "\nwait 1"));
	}

	[Fact]
	public void LevelSelectionShowsSavedRatingsOpensLevelsAndGoesBack()
	{
		Play.Start(1);
		// Levels with keys "5" and "6" show as the third and fourth ratings; a stored 3 shows as
		// Rating3, and a stored 9 shows as Rating5.
		PlayerPrefs.SetInt("5", 3);
		PlayerPrefs.SetInt("6", 9);
		string selection = Play.Do("click 170 240\nwait 1\nshow");
		string[] ratings = Regex.Matches(selection, @"gui texture .* (Rating\d)").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(15, ratings.Length);
		Assert.Equal(new[] { "Rating0", "Rating0", "Rating3", "Rating5" }, ratings.Take(4));
		Assert.Contains("Loaded scene 5 Level3", Play.Do("click " + Regex.Matches(selection, @"gui button .* at (\d+ \d+)")[2].Groups[1].Value + "\nwait 1"));
		// The back button is picked by its rect's top-left corner at 30, 410 in a freshly started
		// scene 2.
		string back = Play.At(Play.Start(2, "wait 0.1\nshow"), "button (30, 410");
		Assert.Contains("Loaded scene 1 Worlds", Play.Do("click " + back + "\nwait 1"));
	}
}
