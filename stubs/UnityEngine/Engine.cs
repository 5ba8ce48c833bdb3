// Stand-in for Unity 4's UnityEngine services: physics rays over box colliders, input, immediate-mode GUI,
// time, screen, application, player prefs, debug log and resources.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public float distance;

		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			Vector3 d = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Player.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				float near = Entry(origin, d, c.min, c.max);
				if (near > 0 && near <= distance)
					hits.Add(new RaycastHit { collider = c, distance = near });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		// The distance at which the ray enters the box; 0 or less when it starts inside or misses.
		static float Entry(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
		{
			float near = float.MinValue, far = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (ds[i] == 0)
				{
					if (os[i] < mins[i] || os[i] > maxs[i])
						return 0;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : 0;
		}
	}

	public static class Input
	{
		static bool held, wasHeld;
		static KeyCode released;

		public static Vector3 mousePosition { get; private set; }

		internal static void Set(Vector3 mouse, bool button, KeyCode key)
		{
			mousePosition = mouse;
			wasHeld = held;
			held = button;
			released = key;
		}

		/// <summary>
		/// Only button 0 is tracked, so other buttons always read false here, unlike in Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == released; }
	}

	// Immediate mode: rects from the top left, y down. What a frame draws is kept for the screen listing.
	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		public static int depth;
		static Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		internal static List<string> drawn = new List<string>();

		internal static void Reset()
		{
			drawn.Clear();
			groups.Clear();
			offset = new Vector2();
		}

		static Rect Place(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

		public static bool Button(Rect position, string text) { return Button(position, text, null); }

		/// <summary>
		/// This ignores style and returns true on the frame the button goes down inside the rect.
		/// Unity's GUI.Button reports the click on release.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect r = Place(position);
			drawn.Add(string.Format("button {0} at {1:0} {2:0}", r, r.x + r.width / 2, Screen.height - r.y - r.height / 2));
			Vector3 mouse = Input.mousePosition;
			return Input.GetMouseButtonDown(0) && r.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
		}

		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add("label " + Place(position) + " \"" + text + "\""); }
		public static void DrawTexture(Rect position, Texture image) { drawn.Add("texture " + Place(position) + " " + image); }

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() { offset = groups.Pop(); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 800 by 480, unlike Unity, which gives the real window size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static int loadedLevel { get { return Player.level; } }
		public static int levelCount { get { return Player.scenes.Count; } }

		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < levelCount)
				Player.next = index;
			else
				Debug.Log("Error: scene " + index + " couldn't be loaded");
		}

		public static void LoadLevel(string name)
		{
			int index = Player.scenes.FindIndex(s => s.Key == name);
			if (index >= 0)
				Player.next = index;
			else
				Debug.Log("Error: scene '" + name + "' couldn't be loaded");
		}

		/// <summary>
		/// This only logs, unlike Unity, which opens the address in a browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static void Quit()
		{
			Debug.Log("Quit");
			Player.quit = true;
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static int GetInt(string key) { int value; ints.TryGetValue(key, out value); return value; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Player.Log(message); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		/// <summary>
		/// This only logs, whereas Unity pauses the editor.
		/// </summary>
		public static void Break() { Log("Debug.Break"); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!Player.assets.TryGetValue(path, out asset))
				return null;
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return go.GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}
}
