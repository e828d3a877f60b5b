// Stand-in for the Unity 4 engine (UnityEngine.dll): cameras, renderers, animation and 2D physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main
		{
			get
			{
				// Falls back to any camera when none is tagged MainCamera, where Unity returns
				// null.
				return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"))
					?? Object.FindObjectOfType<Camera>();
			}
		}
		float unitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// Assumes an unrotated orthographic camera; Unity also handles rotation and
			// perspective projection.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / unitsPerPixel + Screen.width / 2f) / Screen.width, ((p.y - c.y) / unitsPerPixel + Screen.height / 2f) / Screen.height, p.z - c.z);
		}
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}
	public class SpriteRenderer : Renderer { public Color color = Color.white; }
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public Color startColor, endColor;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
	public class GUIElement : Behaviour { }
	public class GUITexture : GUIElement
	{
		public Color color = Color.white;
		public Texture texture;
		public Rect pixelInset;
	}
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	/// <summary>Animation events: the game's scene and prefab code declares, for a trigger, bool or integer
	/// parameter (or "" for the state the animator starts in), after how long which message (with its string
	/// argument, if any) is sent to this object. unscaledTime plays on while the game is paused (Unity's update mode).</summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		public bool unscaledTime;
		[SerializeField] List<AnimationEvent> events = new List<AnimationEvent>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void AddEvent(string when, float after, string message, string argument = null)
		{
			events.Add(new AnimationEvent { when = when, after = after, message = message, argument = argument });
		}

		void OnEnable() { fire(""); }
		void fire(string when)
		{
			foreach (AnimationEvent e in events.Where(e => e.when == when).ToList())
				Host.Later(this, e.after / (speed > 0 ? speed : 1), () => gameObject.SendMessage(e.message, e.argument), unscaledTime);
		}
		public void SetTrigger(string name) { parameters[name] = true; fire(name); }
		/// <summary>
		/// Clearing a trigger does not cancel events already scheduled by SetTrigger, and no
		/// animation plays at all, unlike Unity.
		/// </summary>
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetBool(string name, bool value) { parameters[name] = value; if (value) fire(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; fire(name + "=" + value); }
	}
	[Serializable]
	public class AnimationEvent { public string when, message, argument; public float after; }

	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		[SerializeField] List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(float after, string message) { events.Add(new AnimationEvent { when = "", after = after, message = message }); }
		void OnEnable() { if (playAutomatically) Play(); }
		public bool Play()
		{
			foreach (AnimationEvent e in events.ToList()) Host.Later(this, e.after, () => gameObject.SendMessage(e.message));
			return true;
		}
	}

	public class Collider2D : Behaviour { public bool isTrigger; }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 center;
		internal Rect bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
				float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
				return new Rect(c.x - w / 2, c.y - h / 2, w, h);
			}
		}
	}
	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
	}
	public class Rigidbody2D : Component
	{
		public float drag, gravityScale = 1;
		public bool fixedAngle;
		public Vector2 velocity;
	}

	public static class Physics2D
	{
		static readonly HashSet<int> ignored = new HashSet<int>();
		/// <summary>The project's layer collision matrix: layers that pass through each other.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) ignored.Add(pair(layer1, layer2)); else ignored.Remove(pair(layer1, layer2));
		}
		static int pair(int layer1, int layer2) { return Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2); }
		static bool collides(GameObject a, GameObject b) { return !ignored.Contains(pair(a.layer, b.layer)); }

		static readonly HashSet<Tuple<BoxCollider2D, BoxCollider2D>> touching = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();
		internal static void step(float dt)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
				if (body.velocity.sqrMagnitude > 0) body.transform.position += (Vector3)(body.velocity * dt);
			BoxCollider2D[] all = Object.FindObjectsOfType<BoxCollider2D>();
			var now = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					BoxCollider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !collides(a.gameObject, b.gameObject) || !overlap(a.bounds, b.bounds)) continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					// Only enter messages are sent, with no stay or exit messages. Triggers also
					// fire without any Rigidbody2D, which Unity requires on one side.
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter2D", b);
						b.gameObject.SendMessage("OnTriggerEnter2D", a);
					}
					else if (a.rigidbody2D != null || b.rigidbody2D != null)
					{
						a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, rigidbody = b.rigidbody2D });
						b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, rigidbody = a.rigidbody2D });
					}
				}
			touching.Clear();
			touching.UnionWith(now);
		}
		static bool overlap(Rect a, Rect b) { return a.xMin < b.xMax && b.xMin < a.xMax && a.yMin < b.yMax && b.yMin < a.yMax; }
	}
}

namespace UnityEngine
{
	/// <summary>Plays nothing aloud: it keeps what it plays and at what volume.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { lastOneShot = clip; }
	}
}
