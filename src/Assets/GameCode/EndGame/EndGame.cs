/*
 * Runs the end-of-level screen: a caller gets the single instance through GetInstance, which
 * builds it from a prefab on first use, and then calls AddScore. A coroutine counts the displayed
 * score up over about three seconds and swaps in a new pixel texture each time the score passes
 * the next 2000-point step. When counting finishes, the result is written to PlayerPrefs and
 * `done` is set, which makes OnGUI draw the three navigation buttons. Each button plays the click
 * clip and loads its scene only after the clip's length has passed.
 */
using System.Collections;
using UnityEngine;

public class EndGame : MonoBehaviour
{
	[SerializeField]
	private AudioClip counting;
	[SerializeField]
	private AudioClip star;
	[SerializeField]
	private Texture emptyPixels;
	[SerializeField]
	private Texture onePixel;
	[SerializeField]
	private Texture twoPixel;
	[SerializeField]
	private Texture threePixel;
	[SerializeField]
	private Texture fourPixel;
	[SerializeField]
	private Texture fullPixels;
	[SerializeField]
	private GUIStyle guiStyle;
	private int score;
	private int level;
	private int curPixelsCount;
	private Texture curTexture;
	private AudioClip buttonClip;
	private bool done;
	private static EndGame instance;

	private void Update()
	{
		// Font size follows the screen width every frame, for example 800 pixels wide gives size
		// 40.
		guiStyle.fontSize = Screen.width / 20;
	}

	private void Awake()
	{
		buttonClip = Resources.Load("ButteonSound_02", typeof(AudioClip)) as AudioClip;
		curTexture = emptyPixels;
		// Set-up calls the static teardown hooks of the pause menu, Viking and OldPixel as soon as
		// this screen exists.
		PauseMenu.DestroyPauseObject();
		Viking.End();
		OldPixel.End();
	}

	private void OnGUI()
	{
		if (done)
		{
			if (GUI.Button(RectClass.ResizeToScreen(new Rect(1.5f, 3.31f, 13.08f, 10.23f)), string.Empty, guiStyle))
			{
				audio.clip = buttonClip;
				audio.Play();
				// The scene load is delayed by the clip's length, so the click sound can play out
				// before the scene changes.
				Invoke("NextLevelButton", buttonClip.length);
			}
			if (GUI.Button(RectClass.ResizeToScreen(new Rect(4.2f, 2.48f, 14.04f, 9.8f)), string.Empty, guiStyle))
			{
				audio.clip = buttonClip;
				audio.Play();
				Invoke("LevelsButton", buttonClip.length);
			}
			if (GUI.Button(RectClass.ResizeToScreen(new Rect(1.5f, 2.06f, 13.77f, 9.22f)), string.Empty, guiStyle))
			{
				audio.clip = buttonClip;
				audio.Play();
				Invoke("RestartLevelButton", buttonClip.length);
			}
		}
		GUI.Label(RectClass.ResizeToScreen(new Rect(3.1f, 2.56f, 4f, 3.06f)), "Pixels: " + score.ToString(), guiStyle);
		GUI.Label(RectClass.ResizeToScreen(new Rect(3.04f, 3.84f, 2f, 2f)), "Level: " + level.ToString(), guiStyle);
		if (curTexture)
		{
			GUI.DrawTexture(RectClass.ResizeToScreen(new Rect(3f, 1.95f, 3.31f, 8.07f)), curTexture);
		}
	}

	public static EndGame GetInstance()
	{
		if (instance != null)
		{
			return instance;
		}
		// Only the first call instantiates the prefab; later calls return the cached component.
		instance = (Instantiate(Resources.Load("CompletedGame_GUI")) as GameObject).GetComponent(typeof(EndGame)) as EndGame;
		return instance;
	}

	public void AddScore(int addTo)
	{
		StartCoroutine(AddScoreRoutine(addTo));
		audio.clip = counting;
		audio.Play();
	}

	private IEnumerator AddScoreRoutine(int addTo)
	{
		// The rate is a third of the target per second, so any target takes about three seconds;
		// 9000 counts at 3000 per second.
		float speed = addTo / 3f;
		float scoreTemp = 0f;
		// The do-while body runs at least once, so a target of 0 still applies pixels and then
		// saves.
		do
		{
			scoreTemp += speed * Time.deltaTime;
			score = (int)scoreTemp;
			ApplyPixels();
			yield return null;
		}
		while (score < addTo);
		// Clears any overshoot from the last frame's step before saving.
		score = addTo;
		SaveLevel();
		done = true;
	}

	private void SaveLevel()
	{
		int levelCounter = 0;
		if (!PlayerPrefs.HasKey("LevelCounter"))
		{
			PlayerPrefs.SetInt("LevelCounter", 0);
			levelCounter = 0;
		}
		else
		{
			levelCounter = PlayerPrefs.GetInt("LevelCounter");
		}
		// The counters rise only the first time this scene index is saved; replays just overwrite
		// the scene's value below.
		if (!PlayerPrefs.HasKey(Application.loadedLevel.ToString()))
		{
			PlayerPrefs.SetInt("LevelCounter", levelCounter + 1);
			int worldCounter = 0;
			if (PlayerPrefs.HasKey("World" + GameUI.thisScript.world))
			{
				worldCounter = PlayerPrefs.GetInt("World" + GameUI.thisScript.world);
			}
			PlayerPrefs.SetInt("World" + GameUI.thisScript.world, worldCounter + 1);
		}
		// Stores one less than the pixel count, so a count of 3 is saved as 2.
		PlayerPrefs.SetInt(Application.loadedLevel.ToString(), curPixelsCount - 1);
	}

	public void SetLevel(int level)
	{
		this.level = level;
	}

	private void ApplyPixels()
	{
		// The count is clamped to 6 before each check, and at most one pixel is added per frame.
		if (curPixelsCount > 6)
		{
			curPixelsCount = 6;
		}
		// The threshold rises by 2000 per pixel: count 0 needs a score above 0, count 1 above
		// 2000, and count 2 above 4000.
		if (score > curPixelsCount * 2000)
		{
			AddPixel();
		}
	}

	private void AddPixel()
	{
		curPixelsCount++;
		audio.clip = star;
		// Each matched case plays the star clip and shows the texture for the new count.
		switch (curPixelsCount)
		{
		case 0:
			audio.Play();
			curTexture = emptyPixels;
			break;
		case 1:
			audio.Play();
			curTexture = onePixel;
			break;
		case 2:
			audio.Play();
			curTexture = twoPixel;
			break;
		case 3:
			audio.Play();
			curTexture = threePixel;
			break;
		case 4:
			audio.Play();
			curTexture = fourPixel;
			break;
		case 6:
			audio.Play();
			curTexture = fullPixels;
			break;
		}
	}

	private void NextLevelButton()
	{
		LoadingLevelScreen.LoadLevel(Application.loadedLevel + 1);
	}

	private void LevelsButton()
	{
		LoadingLevelScreen.LoadLevel("Worlds");
	}

	private void RestartLevelButton()
	{
		LoadingLevelScreen.LoadLevel(Application.loadedLevel);
	}
}
