/*
 * Draws a 3×5 grid of level buttons, each with a texture picked by the level's stored PlayerPrefs
 * value, plus a button back to the Worlds scene. A click plays the button sound and delays the
 * scene load by the clip length through Invoke, and IsInvoking blocks further clicks while a load
 * is pending. A level's build index is offset plus its grid position.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour
{
	public GUISkin skin;
	public Texture[] pixelsTexture;
	private Vector2 startPos, buttonSize;
	private Vector2 space;
	private Vector2 pixelStartPos, pixelButtonSize, pixelSpace;
	private int chosenLevel;
	private Rect buttonRect;
	public int offset;
	private AudioClip clip;
	
	private LevelData[] levelsData;
	
	void Awake ()
	{
		// space keeps the vertical step in x and the horizontal step in y; OnGUI swaps them back.
		space = new Vector2(Screen.height/3.9f, Screen.width/6.22f);
		buttonSize = new Vector2(Screen.width/8.22f, Screen.height/4.72f);
		startPos = new Vector2(Screen.width/8.66f, Screen.height/14.04f);
		pixelSpace = new Vector2(Screen.width/6.22f, Screen.height/3.95f);
		pixelButtonSize =  new Vector2(Screen.width/10.3f, Screen.height/9.6f);
		pixelStartPos = new Vector2(Screen.width/8, Screen.height/5.8f);
		buttonRect = RectClass.ResizeToScreen(new Rect(27, 1.17015f, 9.4f, 11.5f));
		
		clip = Resources.Load("ButteonSound_02", typeof(AudioClip)) as AudioClip;
		audio.clip = clip;
		
		GetLevelsData();
		
	}
	
	void GetLevelsData ()
	{
		levelsData = new LevelData[15];
		for(int i = 0; i < levelsData.Length; i++)
		{
			int levelIndex = offset + i;
			// The key is the level index as a string; a missing key stores 0.
			if(PlayerPrefs.HasKey(levelIndex.ToString()))
			{
				levelsData[i] = new LevelData(levelIndex,PlayerPrefs.GetInt(levelIndex.ToString()));
			}
			else
			{
				levelsData[i] = new LevelData(levelIndex, 0);
			}
		}
		// Values of 6 or more become 5, so pixelsTexture needs at least 6 entries.
		for(int i = 0; i < levelsData.Length; i++)
			if(levelsData[i].data >= 6)
				levelsData[i].data = 5;
	}
	
	void OnGUI ()
	{
		GUI.skin = skin;
		int i = 0;
		for(int y = 0; y < 3; y++)
			for(int x = 0; x < 5; x++)
			{							
				// i counts row by row, so row 1, column 2 is i = 7, which loads build index offset
				// + 7.
				if(GUI.Button(new Rect(startPos.x + x * space.y, startPos.y + y * space.x, buttonSize.x, buttonSize.y), string.Empty) && !IsInvoking())
				{
					audio.Play();
					chosenLevel = i;
					Invoke("StartLevel", clip.length);
				}
				GUI.DrawTexture(new Rect(pixelStartPos.x + x * pixelSpace.x, pixelStartPos.y + y * pixelSpace.y, pixelButtonSize.x, pixelButtonSize.y), pixelsTexture[levelsData[i].data]);
				i++;
			}
		if(GUI.Button(buttonRect, string.Empty) && !IsInvoking())
		{
			audio.Play();
			Invoke("WorldsButton", clip.length);
		}
	}
	
	void StartLevel ()
	{
		LoadingLevelScreen.LoadLevel(offset + chosenLevel);
	}
	
	void WorldsButton ()
	{
		LoadingLevelScreen.LoadLevel("Worlds");
	}
}

/// <summary>
/// Pairs a build index with its stored value, which OnGUI uses as a texture index.
/// </summary>
public class LevelData
{
	public int levelIndex, data;
	
	public LevelData (int levelIndex, int data)
	{
		this.levelIndex = levelIndex;
		this.data = data;
	}
}
