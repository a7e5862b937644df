// Stand-in for the Unity engine, written for Fallen World: the built-in components. Nothing is drawn
// or heard; each keeps the state the game sets, and the camera, animations and rigidbodies do their work.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetColor(string prop, Color c) => colors[prop] = c;
		public Color GetColor(string prop) => colors.TryGetValue(prop, out var c) ? c : new Color(1, 1, 1, 1);
		public void SetTexture(string prop, Texture t) => textures[prop] = t;
		public Texture GetTexture(string prop) => textures.TryGetValue(prop, out var t) ? t : null;
		public void SetTextureOffset(string prop, Vector2 v) => offsets[prop] = v;
		public void SetTextureScale(string prop, Vector2 v) => scales[prop] = v;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		[NonSerialized] bool instanced;

		/// The renderer's own copies of its materials, made on first use, as Unity does.
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray();
					instanced = true;
				}
				return sharedMaterials;
			}
		}

		public Material material
		{
			get => materials[0];
			set { sharedMaterials = new[] { value }; instanced = false; }
		}
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth, endWidth;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void CombineMeshes(CombineInstance[] combine)
		{
			var v = new List<Vector3>();
			var u = new List<Vector2>();
			var t = new List<int>();
			for (int i = 0; i < combine.Length; i++)
			{
				var c = combine[i];
				if (c.mesh == null) { Console.Error.WriteLine($"Combine mesh instance {i} is null."); continue; }
				int start = v.Count;
				v.AddRange(c.mesh.vertices.Select(c.transform.MultiplyPoint3x4));
				u.AddRange(c.mesh.uv.Length == c.mesh.vertices.Length ? c.mesh.uv : new Vector2[c.mesh.vertices.Length]);
				t.AddRange(c.mesh.triangles.Select(i => i + start));
			}
			vertices = v.ToArray();
			uv = u.ToArray();
			triangles = t.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class MeshCollider : Component
	{
		public bool enabled = true;
		public Mesh mesh;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f;

		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

		float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		static float Aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 p)
		{
			float x = (2 * p.x / Screen.width - 1) * TanHalf * Aspect, y = (2 * p.y / Screen.height - 1) * TanHalf;
			Vector3 dir = transform.rotation * new Vector3(x, y, 1);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.rotation.Inverse() * (p - transform.position);
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) * 0.5f, (l.y / (l.z * TanHalf) + 1) * 0.5f, l.z);
		}
	}

	/// <summary>
	/// Holds only five of Unity's nine anchors, so the numbers behind these names differ from
	/// Unity's, where MiddleCenter is 4.
	/// </summary>
	public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter, MiddleRight, LowerCenter }
	public enum TextAlignment { Left, Center, Right }

	public class GUIText : Behaviour
	{
		public string text = "";
		public TextAnchor anchor = TextAnchor.MiddleCenter;
		public TextAlignment alignment = TextAlignment.Center;
		[NonSerialized] public Material material = new Material();
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Light : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		public float intensity = 1;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f, maxEnergy = 1;
		public Vector3 worldVelocity, rndVelocity;
	}

	public class ParticleAnimator : Component
	{
		public float sizeGrow;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pan, pitch = 1, time;
		public bool isPlaying { get; private set; }

		/// Told of every Play, so the host can print music changes.
		public static Action<AudioSource> Played;

		/// <summary>
		/// Nothing plays here, so isPlaying stays true until Stop is called, whereas in Unity it
		/// turns false by itself once a clip that does not loop reaches its end.
		/// </summary>
		public void Play() { isPlaying = true; Played?.Invoke(this); }
		public void Stop() => isPlaying = false;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		[NonSerialized] Vector3 force;

		public void AddForce(Vector3 f) => force += f;

		internal void Step(float dt)
		{
			// Gravity is fixed at 9.81 downward here, where Unity reads Physics.gravity, and
			// nothing collides. The force summed by AddForce is applied for one step and then
			// cleared.
			velocity += force / mass * dt + (useGravity ? new Vector3(0, -9.81f, 0) * dt : Vector3.zero);
			force = Vector3.zero;
			transform.position += velocity * dt;
		}
	}

	public enum WrapMode { Once = 1, Loop = 2 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode = WrapMode.Loop;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}

	public class AnimationState
	{
		public float speed = 1, time;
		public string name;
		internal AnimationClip clip;
		internal bool playing;
	}

	/// Named clips; the playing one advances each frame and calls its events' methods on the object.
	public class Animation : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States => states ??= clips.ToDictionary(c => c.name, c => new AnimationState { name = c.name, clip = c });

		public void AddClip(AnimationClip clip, string newName) { clip.name = newName; clips.Add(clip); states = null; }

		public AnimationState this[string name] => States.TryGetValue(name, out var s) ? s : null;

		/// The name of the clip playing, or null.
		public string playing => States.Values.FirstOrDefault(s => s.playing)?.name;

		public void Play(string name)
		{
			var state = this[name];
			if (state == null) return;
			foreach (var s in States.Values) if (s != state && s.playing) { s.playing = false; s.time = 0; }
			state.playing = true;
		}

		/// <summary>
		/// Ignores fadeLength and switches at once through Play, unlike Unity, which blends the two
		/// clips over that many seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength) => Play(name);

		public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0; }

		internal void Advance(float dt)
		{
			if (!enabled || states == null) return;
			var s = states.Values.FirstOrDefault(x => x.playing);
			if (s == null || dt == 0) return;
			float len = s.clip.length, from = s.time, to = from + dt * s.speed;
			bool loop = s.clip.wrapMode == WrapMode.Loop;
			if (!loop && (to >= len || to < 0))
			{
				to = Mathf.Clamp(to, 0, len);
				s.playing = false;
				s.time = 0;
			}
			else s.time = loop ? ((to % len) + len) % len : to;
			foreach (var e in s.clip.events.ToList())
				if (Crossed(e.time, from, to, len, loop)) Fire(e);
		}

		static bool Crossed(float t, float from, float to, float len, bool loop)
		{
			float lo = Math.Min(from, to), hi = Math.Max(from, to);
			if (!loop || (hi < len && lo >= 0)) return t > lo && t <= hi;
			for (float k = (float)Math.Floor(lo / len); k * len <= hi; k++)
				if (t + k * len > lo && t + k * len <= hi) return true;
			return false;
		}

		void Fire(AnimationEvent e)
		{
			foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				if (Engine.Method(b.GetType(), e.functionName, 1) != null) Engine.Call(b, e.functionName, e.intParameter);
				else Engine.Call(b, e.functionName);
			}
		}
	}
}
