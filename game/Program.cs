/*
 * Main registers everything, loads scene 0 and hands standard input to Player.Run. Register builds
 * the assets once, up front, while each scene is added as a delegate that Player calls to build
 * that scene's objects. The helpers below make objects, children and box colliders, blank textures
 * and clips, and the divisor rects that the GUI scripts expect.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The start: does the Unity player's part. It registers the scenes in build order and the assets under
// their Resources names, with blank placeholder art and sound, loads scene 0 and plays typed commands.
public static partial class Game
{
	static void Main()
	{
		Register();
		Player.Load(0);
		Player.Run(Console.In);
	}

	public static void Register()
	{
		RegisterAssets();
		Player.AddScene("MainMenu", MainMenuScene);
		Player.AddScene("Worlds", WorldsScene);
		Player.AddScene("World1", World1Scene);
		// With MainMenu, Worlds and World1 added first, Level n follows them, so the list holds 19
		// scenes and LoadingScreen is last.
		for (int n = 1; n <= 15; n++)
		{
			// n is copied into a fresh variable on each pass so that each lambda keeps its own
			// level number; Level7 builds LevelScene(1, 7).
			int level = n;
			Player.AddScene("Level" + n, () => LevelScene(1, level));
		}
		Player.AddScene("LoadingScreen", () => Make("LoadingScreen", typeof(LoadingLevelScreen)));
	}

	static GameObject Make(string name, params Type[] components)
	{
		return new GameObject(name, components);
	}

	static GameObject Make(string name, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.position = position;
		return go;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	static Collider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		Collider c = go.AddComponent<Collider>();
		c.center = center;
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	// Sets a field by name, private [SerializeField] ones too, as the inspector does.
	static void Set(object target, string field, object value)
	{
		// GetField returns null for a name that doesn't match, and SetValue then throws a
		// NullReferenceException. A value of the wrong type throws an ArgumentException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	static Texture Tex(string name)
	{
		return new Texture { name = name };
	}

	static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	static AudioClip[] Clips(string name)
	{
		return new[] { Clip(name, 0.5f) };
	}

	// The scripts divide the screen by a rect's figures: these give the divisors for a rect in pixels.
	static Rect ScreenRect(float x, float y, float width, float height)
	{
		// On the 800 by 480 screen, ScreenRect(680, 5, 50, 30) gives 800/680 ≈ 1.18, 480/5 = 96,
		// 800/50 = 16 and 480/30 = 16. Because this is float division, a zero figure gives
		// infinity.
		return new Rect(Screen.width / x, Screen.height / y, Screen.width / width, Screen.height / height);
	}

	static GameObject GuiButton(string name, string objName, string functionName, Rect pixels)
	{
		GameObject go = Make(name, typeof(GUITexture), typeof(Button));
		Button button = go.GetComponent<Button>();
		button.objName = objName;
		button.functionName = functionName;
		// Texture names follow the object name, so Start_GUI gets Start_GUI and Start_GUIHover.
		button.normal = Tex(name);
		button.hover = Tex(name + "Hover");
		button.rect = ScreenRect(pixels.x, pixels.y, pixels.width, pixels.height);
		return go;
	}

	static GameObject MainCamera(Vector3 position, Vector3 euler, params Type[] components)
	{
		GameObject go = Make("Main Camera", position, typeof(Camera));
		// "Main Camera" is the object's name, which Button's objName uses, and "MainCamera" is its
		// tag, which Camera.main looks for.
		go.tag = "MainCamera";
		go.transform.eulerAngles = euler;
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	static void MainMenuScene()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero, typeof(AudioSource), typeof(MainMenu));
		string[] names = { "StartGame", "Options", "About", "Quit" };
		for (int i = 0; i < names.Length; i++)
		{
			// The buttons stack down from y 3 in steps of 2, so StartGame is at 3 and Quit at -3.
			GameObject go = Make(names[i], new Vector3(3, 3 - 2 * i, 0), typeof(Animation), typeof(Button3D));
			Box(go, Vector3.zero, new Vector3(4, 1.5f, 1), false);
			Animation pixel = go.GetComponent<Animation>();
			pixel["Take 0010"].length = 0.5f;
			pixel["Take 001"].length = 0.5f;
			Button3D button = go.GetComponent<Button3D>();
			button.pixel = pixel;
			// Each button's functionName is the same as its object's name.
			button.functionName = names[i];
		}
		AboutScript about = Make("AboutPanel", typeof(AboutScript)).GetComponent<AboutScript>();
		about.skin = new GUISkin();
		about.youtubeLink = "https://www.youtube.com/";
		about.facebookLink = "https://www.facebook.com/";
		about.playStoreLink = "https://play.google.com/store";
		AudioSource music = Make("MenuMusic", typeof(AudioSource), typeof(MenuMusic)).GetComponent<AudioSource>();
		music.clip = Clip("MenuMusic", 60);
		music.loop = true;
	}

	static void WorldsScene()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		Make("WorldMenu", typeof(WorldMenu));
		for (int i = 1; i <= 3; i++)
			GuiButton("World" + i, "WorldMenu", "World" + i, new Rect(100 + 230 * (i - 1), 170, 140, 140));
	}

	static void World1Scene()
	{
		LevelSelection selection = MainCamera(new Vector3(0, 0, -10), Vector3.zero, typeof(AudioSource), typeof(LevelSelection)).GetComponent<LevelSelection>();
		selection.offset = 3;
		selection.skin = new GUISkin();
		selection.pixelsTexture = new Texture[6];
		for (int i = 0; i < 6; i++)
			selection.pixelsTexture[i] = Tex("Rating" + i);
	}
}
