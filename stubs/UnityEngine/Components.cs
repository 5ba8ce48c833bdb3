// Stand-in for Unity 4's UnityEngine components and assets: camera, collider, renderer and material,
// sound, animation, particles, GUI textures and texts. Art and sound are blank: names and lengths only.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class GUISkin : Object { }

	public class GUIStyle
	{
		public int fontSize;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public bool isOrthoGraphic;

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera[] allCameras { get { return (FindObjectsOfType(typeof(Camera)) as Camera[]).Where(c => c.enabled).ToArray(); } }

		Vector3 Axis(Vector3 v) { return transform.rotation.Rotate(v); }
		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		/// <summary>
		/// This stub always projects orthographically from orthographicSize, even when
		/// isOrthoGraphic is false. Unity uses a perspective projection for a perspective camera.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return transform.position + Axis(Vector3.right) * ((v.x * 2 - 1) * HalfWidth) + Axis(Vector3.up) * ((v.y * 2 - 1) * orthographicSize) + Axis(Vector3.forward) * v.z;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, 0)), Axis(Vector3.forward));
		}

		internal Vector2 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector2((Vector3.Dot(d, Axis(Vector3.right)) / HalfWidth + 1) / 2 * Screen.width, (Vector3.Dot(d, Axis(Vector3.up)) / orthographicSize + 1) / 2 * Screen.height);
		}
	}

	// An axis-aligned box: centre offset and size in world units, on its object's position.
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 min { get { return transform.position + center - size / 2; } }
		internal Vector3 max { get { return transform.position + center + size / 2; } }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Color color = Color.white;

		internal Material Copy()
		{
			Material copy = (Material)Clone();
			copy.colors = new Dictionary<string, Color>(colors);
			copy.floats = new Dictionary<string, float>(floats);
			return copy;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			colors.TryGetValue(propertyName, out c);
			return c;
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		internal override void Copied() { material = material.Copy(); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// withChildren is ignored here, whereas in Unity true also stops the child systems.
		/// </summary>
		public void Stop(bool withChildren) { Stop(); }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	// Plays in unscaled time: isPlaying from Play until the clip's length has passed, always while looping.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		bool playing;
		float end;

		public bool isPlaying { get { return playing && (loop || Player.realTime < end); } }

		public void Play()
		{
			playing = clip != null;
			end = playing ? Player.realTime + clip.length : 0;
		}

		public void Stop() { playing = false; }
		/// <summary>
		/// Plays nothing in this stub, unlike Unity, which plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip = new AnimationClip();
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		float end;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name))
					states[name] = new AnimationState();
				return states[name];
			}
		}

		public bool isPlaying { get { return Time.time < end; } }

		public void Play() { end = Time.time + clip.length; }
		public void Play(string animation) { end = Time.time + this[animation].length; }
		/// <summary>
		/// This starts at once with no blending, unlike Unity, which fades over a short time.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { end = 0; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}
}
