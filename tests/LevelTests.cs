/*
 * These tests play scene 4 from its start through typed commands. They click fixed screen points
 * or points read from "show" listings with Play.At and Buttons, then check the team bar, pixels,
 * points, music, saved ratings and which scene the log says was loaded. Started leaves a game
 * already running with a five-viking team.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Level2 (scene 4) played from the start's scenes on typed commands.
public class LevelTests
{
	static GameUI UI { get { return GameUI.thisScript; } }

	static string Started()
	{
		Play.Start(4);
		// The five Add clicks and Start come from TeamAndStart; the trailing show returns the
		// listing that the callers parse for click points.
		return Play.Do(Play.TeamAndStart + "wait 0.1\nshow");
	}

	static string[] Buttons(string listing)
	{
		// Gives the "x y" click point of every gui button in listing order; callers index into it
		// by position.
		return Regex.Matches(listing, @"gui button .* at (\d+ \d+)").Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void TeamSelectionAddsGivesBackShowsStartAndHides()
	{
		// Fourteen named gui textures show before any team choice.
		Assert.Equal(14, Regex.Matches(Play.Start(4, "wait 0.1\nshow"), @"gui texture \(.*\) _").Count);
		Play.Do("click 442 328");
		Assert.StartsWith("2AxeViking", UI.informationText.text);
		Play.Do("click 410 65");
		Assert.Equal("_2AxeViking", UI.places[0].texture.name);
		Assert.StartsWith("1AxeViking", UI.informationText.text);
		Assert.False(GameObject.Find("Start_GUI").guiTexture.enabled);
		// Four more adds fill all five places, which turns Start on and Add off.
		Play.Do("click 410 65\nclick 410 65\nclick 410 65\nclick 410 65");
		Assert.True(GameObject.Find("Start_GUI").guiTexture.enabled);
		Assert.False(GameObject.Find("AddViking_GUI").guiTexture.enabled);
		// This click gives a viking back: place 0 then holds the next viking, place 4 empties, and
		// the selection returns to ten vikings with Start off again.
		Play.Do("click 730 430");
		Assert.Equal("_1AxeViking", UI.places[0].texture.name);
		Assert.Null(UI.places[4].texture);
		Assert.Equal(10, VikingSelector.thisScript.vikings.Count);
		Assert.False(GameObject.Find("Start_GUI").guiTexture.enabled);
		// While the button is held, no gui texture is listed and the selection window does not
		// exist yet; it appears only on release.
		Assert.DoesNotContain("gui texture", Play.Do("down 550 65\nshow"));
		Assert.Null(GameObject.Find("VikingSelectionWindow_GUI"));
		Play.Do("up");
		Assert.NotNull(GameObject.Find("VikingSelectionWindow_GUI"));
	}

	[Fact]
	public void PlayingSpawnsOnALitLanePaysCollectsPixelsAndHurriesUp()
	{
		string shown = Started();
		Assert.Equal(5, Regex.Matches(shown, "object SpawnEffect").Count);
		Assert.Contains("audio Main Camera Music1", shown);
		Assert.Contains("guitexture Sound_GUI(Clone)", shown);
		Assert.NotNull(GameObject.Find("MenuPrefab(Clone)"));
		shown = Play.Do("click " + Play.At(shown, "object 1 tag StartPos") + "\nshow");
		Assert.Contains("object _1AxeViking(Clone) tag Viking at 131", shown);
		Assert.Equal(80, GameUI.pixels);
		Assert.DoesNotContain("object SpawnEffect", shown);
		Assert.True(UI.vikingLoadingBars[0].localScale.y > 0);
		shown = Play.Do("click " + Play.At(shown, "tag Pixel") + "\nshow");
		// Whatever was gained by clicking the pixel is its value, expected to be one of 40, 50, 60
		// or 70.
		int value = GameUI.pixels - 80;
		Assert.Contains(value, new[] { 40, 50, 60, 70 });
		Assert.Contains("guitext DamageText(Clone) \"" + value + "\"", shown);
		Assert.Contains("Pixels: " + GameUI.pixels, UI.informationText.text);
		// Choosing the viking at 660 430 lights all five lanes again and makes it selection 1.
		Assert.Equal(5, Regex.Matches(Play.Do("click 660 430\nshow"), "object SpawnEffect").Count);
		Assert.Equal(1, UI.selectedViking);
		// After 11 seconds, the hurry-up text, the old-pixel particles and the second music track
		// are all expected, with points below 10000.
		Play.Step(11);
		Assert.True(GameObject.Find("PixelOldParticle").particleSystem.isPlaying);
		Assert.NotNull(GameObject.Find("HurryUpText(Clone)"));
		Assert.True(UI.points < 10000);
		Assert.Contains("audio Main Camera Music2", Play.Do("show"));
	}

	[Fact]
	public void LanesLightOnlyWhenTheChosenVikingIsPaidForAndLoaded()
	{
		string lane = Play.At(Started(), "object 1 tag StartPos");
		StartPos start = GameObject.Find("StartPos").transform.Find("1").GetComponent<StartPos>();
		Play.Do("click 660 430\nclick " + lane);
		Assert.Equal(70, GameUI.pixels);
		Assert.False(start.canSpawn);
		// A second click on the lane before the viking has loaded must not charge again, so pixels
		// stay at 70.
		Play.Do("click " + lane);
		Assert.Equal(70, GameUI.pixels);
		Play.Step(3.2f);
		Assert.True(start.canSpawn);
		Play.Do("click 450 430\nclick " + lane);
		Assert.Equal(30, GameUI.pixels);
		Play.Step(3.2f);
		// After the viking chosen at 450 430 is paid for, the lane stays unlit with 30 pixels
		// left, and lights again once the viking at 730 430 is chosen.
		Assert.False(start.canSpawn);
		Play.Do("click 730 430");
		Assert.True(start.canSpawn);
	}

	[Fact]
	public void WhenThePointsRunOutTheLevelIsLost()
	{
		Started();
		// No viking is spawned, so after 102 seconds the points reach 0 and the level is lost
		// without any buttons.
		Play.Step(102);
		Assert.True(UI.ended);
		Assert.Equal(0, UI.points);
		Assert.Equal("Lose", UI.audio.clip.name);
		Assert.DoesNotContain("gui button", Play.Do("show"));
	}

	[Fact]
	public void AVikingAtTheFinishWinsAndTheEndScreenScoresSavesAndLeads()
	{
		string[] loads = { "Loaded scene 5 Level3", "Loaded scene 4 Level2", "Loaded scene 1 Worlds" };
		// Each run clicks a different end-screen button by index, paired with the scene in loads:
		// 0 goes to Level3, 2 to Level2 and 1 to Worlds.
		int[] buttons = { 0, 2, 1 };
		for (int i = 0; i < loads.Length; i++)
		{
			string shown = Started();
			Play.Do("click " + Play.At(shown, "object 1 tag StartPos") + "\nwait 30");
			string end = Play.Do("show");
			int score = int.Parse(Regex.Match(end, "label .* \"Pixels: (\\d+)\"").Groups[1].Value);
			Assert.True(UI.ended && score > 5000);
			Assert.Equal("Win", UI.audio.clip.name);
			// The saved rating is the integer quotient (score - 1) / 2000. Worked example: a score
			// of 5001 gives 2 and 8000 gives 3.
			Assert.Equal((score - 1) / 2000, PlayerPrefs.GetInt("4"));
			Assert.Equal(1, PlayerPrefs.GetInt("World1"));
			Assert.Contains(") fourPixel", end);
			Assert.Contains(loads[i], Play.Do("click " + Buttons(end)[buttons[i]] + "\nwait 1"));
		}
		string selection = Play.Do("click 170 240\nwait 1\nshow");
		// The second Rating line of the level selection must show the rating saved under key "4"
		// by the runs above.
		Assert.Contains("Rating" + PlayerPrefs.GetInt("4"), selection.Split('\n').Where(l => l.Contains("Rating")).ElementAt(1));
	}

	[Fact]
	public void EscapeOrThePauseButtonPausesWithResumeRestartLevelsAndExit()
	{
		Started();
		// Escape freezes time, switches to ambient music and shows a pause menu of exactly four
		// buttons.
		string paused = Play.Do("key Escape\nshow");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("audio Main Camera Ambient", paused);
		Assert.Contains("PauseMenu", paused);
		string[] buttons = Buttons(paused);
		Assert.Equal(4, buttons.Length);
		// Button 0 resumes, restoring the time scale and the first music track.
		Play.Do("click " + buttons[0] + "\nwait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Music1", UI.audio.clip.name);
		// The pause button at 705 20 must pause as well.
		Play.Do("click 705 20");
		Assert.True(PauseMenu.isPaused);
		string[] loads = { "Loaded scene 4 Level2", "Loaded scene 1 Worlds", "Quit" };
		// Buttons 1 to 3 leave the level, so each later one starts a fresh game and pauses it with
		// Escape before clicking.
		for (int i = 0; i < loads.Length; i++)
		{
			if (i > 0)
			{
				Started();
				Play.Do("key Escape");
			}
			Assert.Contains(loads[i], Play.Do("click " + buttons[i + 1] + "\nwait 1"));
		}
	}

	[Fact]
	public void SoundButtonSwitchesTheSoundOffAndOn()
	{
		Started();
		Assert.Equal(0.5f, AudioListener.volume);
		// Sound starts at half volume; the first click mutes it and the second restores it to full
		// volume, not to the earlier half.
		Play.Do("click 765 20");
		Assert.Equal(0, AudioListener.volume);
		Play.Do("click 765 20");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void TutorialPicturesShowInOrderEachPausingUntilAClick()
	{
		// Scene 3's tutorial pictures stop time until clicked. The start picture takes Escape's
		// place, leaving the pause menu off.
		Assert.Contains("gui texture (0, 0, 800, 480) TutorialWelcome", Play.Start(3, "wait 0.1\nshow"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("TutorialTeam", Play.Do("click 50 240\nshow"));
		Assert.DoesNotContain("Tutorial", Play.Do("click 50 240\nshow"));
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("TutorialStart", Play.Do(Play.TeamAndStart + "wait 0.1\nkey Escape\nshow"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(PauseMenu.isPaused);
		Assert.DoesNotContain("Tutorial", Play.Do("click 50 240\nshow"));
		Assert.Equal(1, Time.timeScale);
	}
}
