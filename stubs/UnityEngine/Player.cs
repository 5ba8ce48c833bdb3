// Stand-in for the Unity player that runs a built game: the scenes in build order, the assets under their
// Resources names, the frame, Instantiate, scene loads, and the commands typed in a terminal with the
// screen listing that `show` prints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static TextWriter Out = Console.Out;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly object NoReceiver = new object();
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static HashSet<long> touching = new HashSet<long>();
		static Vector3 mouse;
		static bool button;
		internal static int level = -1, next = -1, frame;
		internal static float realTime;
		internal static bool quit;

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				Kill(go);
			pending.Clear();
			scenes.Clear();
			assets.Clear();
			destroys.Clear();
			touching.Clear();
			PlayerPrefs.ints.Clear();
			GUI.Reset();
			level = next = -1;
			frame = 0;
			realTime = Time.time = Time.deltaTime = 0;
			Time.timeScale = AudioListener.volume = 1;
			quit = button = false;
			mouse = Vector3.zero;
			Input.Set(mouse, false, KeyCode.None);
		}

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		// Registering a prefab takes it out of the scene: it gets no messages and no Find finds it.
		public static void AddAsset(string name, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
				foreach (GameObject o in go.Tree())
				{
					o.isAsset = true;
					objects.Remove(o);
					pending.RemoveAll(mb => mb.go == o);
				}
			if (name != null)
				assets[name] = asset;
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(go => !go.destroyed && go.activeInHierarchy).ToArray(); }
		internal static IEnumerable<Collider> Colliders() { return Live().SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled); }
		static MonoBehaviour[] Behaviours() { return Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(mb => mb.awoken).ToArray(); }
		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.go.activeInHierarchy; }

		public static void Log(object message) { Out.WriteLine(message); }

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => !l.StartsWith("at System.")) ?? "";
			Log(e.GetType().Name + ": " + e.Message + "\n  " + at);
		}

		// Calls a message by name, private ones too; NoReceiver when the behaviour has no such method.
		internal static object Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo method;
			string key = mb.GetType().FullName + "." + name;
			if (!messages.TryGetValue(key, out method))
				messages[key] = method = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
			if (method == null)
				return NoReceiver;
			try
			{
				return method.Invoke(mb, args);
			}
			catch (Exception e)
			{
				LogException(e);
				return null;
			}
		}

		static void Send(GameObject go, string name, params object[] args)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (mb.awoken && Alive(mb))
					Call(mb, name, args);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed || mb.go.isAsset || !mb.go.activeInHierarchy)
				return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		internal static Object Copy(Object original, Vector3? position, Quaternion rotation)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
			if (position != null)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			foreach (GameObject go in copy.Tree().ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					Wake(mb);
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer, active = source.activeSelf };
			map[source] = go;
			foreach (Component c in source.components)
			{
				Component copy = (Component)c.Clone();
				copy.go = go;
				copy.Copied();
				go.components.Add(copy);
				map[c] = copy;
			}
			go.transform.parentTransform = parent;
			if ((object)parent != null)
				parent.children.Add(go.transform);
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, go.transform, map);
			return go;
		}

		// Fields and arrays that point into the copied hierarchy point at the copies.
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null)
				return map.ContainsKey(o) ? map[o] : o;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		static void Kill(Object obj)
		{
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				foreach (GameObject o in go.Tree().ToArray())
				{
					o.destroyed = true;
					o.components.ForEach(c => c.destroyed = true);
					objects.Remove(o);
				}
				if ((object)go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
			}
			else if (component != null)
				component.go.components.Remove(component);
			obj.destroyed = true;
		}

		public static void Load(int index)
		{
			next = -1;
			foreach (GameObject go in objects.Where(o => !o.kept).ToArray())
				Kill(go);
			level = index;
			Log("Loaded scene " + index + " " + scenes[index].Key);
			scenes[index].Value();
			WakePending();
		}

		static void WakePending()
		{
			List<MonoBehaviour> waking = pending;
			pending = new List<MonoBehaviour>();
			waking.ForEach(Wake);
		}

		// One frame: input, OnMouseDown, triggers, Start, Update, coroutines, invokes, OnGUI, destroys, a scene load.
		public static void Step(Vector3 mousePosition, bool mouseButton, KeyCode keyReleased)
		{
			frame++;
			// Every frame here advances time by exactly one thirtieth of a second, scaled by
			// timeScale for Time, whereas Unity's deltaTime follows the measured length of each
			// frame.
			realTime += 1f / 30;
			Time.deltaTime = Time.timeScale / 30;
			Time.time += Time.deltaTime;
			Input.Set(mousePosition, mouseButton, keyReleased);
			WakePending();
			RaycastHit hit;
			if (Input.GetMouseButtonDown(0) && Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(mousePosition), out hit, float.MaxValue, ~0))
				Send(hit.transform.gameObject, "OnMouseDown");
			Triggers();
			foreach (MonoBehaviour mb in Behaviours().Where(mb => !mb.started))
			{
				mb.started = true;
				IEnumerator routine = Call(mb, "Start") as IEnumerator;
				if (routine != null)
					mb.StartCoroutine(routine);
			}
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && Alive(mb))
					Call(mb, "Update");
			foreach (MonoBehaviour mb in Behaviours())
				foreach (MonoBehaviour.Routine r in mb.routines.ToArray())
					if (Alive(mb) && mb.routines.Contains(r) && r.frame < frame && Time.time >= r.wakeTime)
						mb.Resume(r);
			foreach (MonoBehaviour mb in Behaviours())
				foreach (KeyValuePair<string, float> invoke in mb.invokes.ToArray())
					if (Alive(mb) && Time.time >= invoke.Value && mb.invokes.Remove(invoke))
						Call(mb, invoke.Key);
			GUI.Reset();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && Alive(mb))
					Call(mb, "OnGUI");
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (Time.time >= d.Value && destroys.Remove(d) && !d.Key.destroyed)
					Kill(d.Key);
			if (next >= 0)
				Load(next);
		}

		// OnTriggerEnter on both objects in the first frame that two boxes overlap where one is a trigger, OnTriggerStay after.
		static void Triggers()
		{
			// Unlike Unity, a trigger pair here needs no Rigidbody, overlap is tested only on
			// axis-aligned min/max bounds whatever the collider's shape, and no OnTriggerExit is
			// ever sent when a pair stops touching.
			Collider[] all = Colliders().ToArray();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || a.go == b.go || !Overlap(a, b))
						continue;
					long key = Math.Min(a.id, b.id) * 1000000L + Math.Max(a.id, b.id);
					now.Add(key);
					string message = touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a.go, message, b);
					Send(b.go, message, a);
				}
			touching = now;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		// Reads commands, one a line, until the input ends or Application.Quit.
		public static void Run(TextReader input)
		{
			string line;
			while (!quit && (line = input.ReadLine()) != null)
			{
				Action command;
				try
				{
					command = Command(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
				}
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
				{
					Log("bad command: " + line);
					continue;
				}
				command();
			}
		}

		static Action Command(string[] words)
		{
			if (words.Length == 0)
				return () => { };
			switch (words[0])
			{
				case "show":
					return Show;
				case "click":
					mouse = Point(words);
					return () =>
					{
						Step(mouse, false, KeyCode.None);
						if (!quit)
							Step(mouse, true, KeyCode.None);
						if (!quit)
							Step(mouse, false, KeyCode.None);
					};
				case "down":
					mouse = Point(words);
					return () => Step(mouse, button = true, KeyCode.None);
				case "up":
					return () => Step(mouse, button = false, KeyCode.None);
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
					return () => Step(mouse, button, key);
				case "wait":
					int frames = Math.Max(1, (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 30));
					return () =>
					{
						for (int i = 0; i < frames && !quit; i++)
							Step(mouse, button, KeyCode.None);
					};
			}
			throw new FormatException();
		}

		static Vector3 Point(string[] words)
		{
			return new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
		}

		// The screen: scene, what OnGUI drew, GUI textures and texts, objects with colliders, playing sound.
		public static void Show()
		{
			Log("scene " + level + " " + scenes[level].Key);
			GUI.drawn.ForEach(d => Log("  gui " + d));
			GameObject[] live = Live().ToArray();
			foreach (GUITexture g in live.Select(go => go.guiTexture).Where(g => g && g.enabled))
				Log(string.Format("  guitexture {0} {1} {2} at {3:0} {4:0}", g.name, g.texture, g.pixelInset, g.pixelInset.x + g.pixelInset.width / 2, g.pixelInset.y + g.pixelInset.height / 2));
			foreach (GUIText g in live.Select(go => go.guiText).Where(g => g && g.enabled))
				Log("  guitext " + g.name + " \"" + g.text.Replace("\n", " | ") + "\"");
			Camera cam = Camera.main;
			foreach (GameObject go in live.Where(go => go.GetComponent<Collider>() && cam))
			{
				Vector2 p = cam.WorldToScreenPoint(go.transform.position);
				Log(string.Format("  object {0} tag {1} at {2:0} {3:0}", go.name, go.tag, p.x, p.y));
			}
			foreach (AudioSource a in live.SelectMany(go => go.components.OfType<AudioSource>()).Where(a => a.isPlaying))
				Log("  audio " + a.name + " " + a.clip + " volume " + a.volume);
			Log("  listener volume " + AudioListener.volume);
		}
	}
}
