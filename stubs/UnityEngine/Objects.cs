// Stand-in for Unity 4's UnityEngine objects: Object, GameObject, Component, Behaviour, MonoBehaviour
// (coroutines and invokes) and Transform. The frame that drives them is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Dead(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		internal Object Clone()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++lastId;
			return copy;
		}

		public static Object Instantiate(Object original) { return Player.Copy(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Player.Copy(original, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) Player.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			foreach (GameObject o in go.Tree()) o.kept = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = Player.Live().SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset, kept;
		internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			Player.objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			AddComponent(typeof(Transform));
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			foreach (GameObject go in Tree())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (!value)
						mb.StopAllCoroutines();
					else if (go.activeInHierarchy)
						Player.Wake(mb);
		}

		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour)
				Player.pending.Add((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public void SendMessage(string methodName)
		{
			if (!components.OfType<MonoBehaviour>().Any(mb => Player.Call(mb, methodName) != Player.NoReceiver))
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public static GameObject Find(string name) { return Player.Live().FirstOrDefault(go => go.name == name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Player.Live().Where(go => go.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public bool CompareTag(string tag) { return go.CompareTag(tag); }

		// Resets what a field-by-field copy must not share with its original.
		internal virtual void Copied() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine
		{
			public IEnumerator steps;
			public int frame;
			public float wakeTime;
			public string name;
		}

		internal List<Routine> routines = new List<Routine>();
		internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();
		internal bool awoken, started;

		internal override void Copied()
		{
			routines = new List<Routine>();
			invokes = new List<KeyValuePair<string, float>>();
			awoken = started = false;
		}

		/// <summary>
		/// In this stub the call returns nothing and runs the routine's first step at once, while
		/// Unity's StartCoroutine returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Begin(new Routine { steps = routine }); }
		public void StartCoroutine(string methodName) { Begin(new Routine { steps = (IEnumerator)Player.Call(this, methodName), name = methodName }); }
		public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.name == methodName); }

		void Begin(Routine r)
		{
			routines.Add(r);
			Resume(r);
		}

		internal void Resume(Routine r)
		{
			try
			{
				if (!r.steps.MoveNext())
				{
					routines.Remove(r);
					return;
				}
			}
			catch (Exception e)
			{
				routines.Remove(r);
				Player.LogException(e);
				return;
			}
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.frame = Player.frame;
			r.wakeTime = wait == null ? 0 : Time.time + wait.seconds;
		}

		public void StopAllCoroutines() { routines.Clear(); }

		public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time)); }
		public bool IsInvoking() { return invokes.Count > 0; }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		internal override void Copied()
		{
			parentTransform = null;
			children = new List<Transform>();
		}

		/// <summary>
		/// Here the world position is just the parent's world position plus localPosition. Parent
		/// rotation and scale are ignored, whereas Unity applies the parent's full transform to
		/// localPosition.
		/// </summary>
		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = (object)parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		/// <summary>
		/// This returns and sets the world angles, so on a rotated parent it differs from Unity,
		/// where local Euler angles are relative to the parent.
		/// </summary>
		public Vector3 localEulerAngles
		{
			get { return eulerAngles; }
			set { eulerAngles = value; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if ((object)parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if ((object)value != null)
					value.children.Add(this);
				position = world;
			}
		}

		/// <summary>
		/// Only direct children are matched here, by exact name, whereas Unity's Transform.Find
		/// also accepts a slash-separated path into deeper children.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(child => child.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		public Transform GetChild(int index) { return children[index]; }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.magnitude == 0)
				return;
			double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
			rotation = Quaternion.Euler((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}

		/// <summary>
		/// The angles are added to the world Euler angles, while Unity's Rotate composes the
		/// rotation in local space by default.
		/// </summary>
		public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }
	}
}
