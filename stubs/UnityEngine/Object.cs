// Stand-in for the Unity engine, written for Fallen World: the object model (Object, GameObject,
// Component, Behaviour, MonoBehaviour), Instantiate's deep clone and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public virtual string name { get => objName; set => objName = value; }

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
		/// <summary>
		/// A component passed here is ignored, whereas Unity keeps that component's GameObject and
		/// its hierarchy across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { if (obj is GameObject go) go.keepOnLoad = true; }

		public static Object[] FindObjectsOfType(Type type) =>
			Engine.Live().ToList().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad, asset;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.building > 0 && Engine.assetMode;
			Add(new Transform());
			if (!asset) Engine.all.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;

		/// True once the object belongs to the running scene (not a prefab asset).
		internal bool InScene => !destroyed && !transform.root.gameObject.asset;

		Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Awake is the only message sent for a new component here, whereas Unity also sends
		/// OnEnable to an enabled new behaviour.
		/// </summary>
		public Component AddComponent(Type type)
		{
			var c = Add((Component)Activator.CreateInstance(type));
			if (InScene) Engine.Awake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();

		public static GameObject Find(string name) => Engine.Live(g => g.name == name).FirstOrDefault();
		/// <summary>
		/// Tags are compared as plain strings, so an undefined tag just matches nothing and gives
		/// null, whereas Unity throws a UnityException.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.Live(g => g.tag == tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public Light light => GetComponent<Light>();
		public Camera camera => GetComponent<Camera>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
	}

	/// The stand-in's own running of the scene: what Unity's player loop does for the game.
	public static class Engine
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static int building;
		internal static bool assetMode;
		static readonly List<Component> pendingAwake = new List<Component>();
		static float fixedAccum;

		/// Loads scene index n when Application.LoadLevel asks for it; set by the program that hosts the game.
		public static Action<int> SceneLoader;
		internal static int pendingLevel = -1;

		internal static IEnumerable<GameObject> Live(Func<GameObject, bool> match = null)
		{
			foreach (var g in all)
				if ((match == null || match(g)) && g.InScene) yield return g;
		}

		/// Runs build with Awake held back until every object it makes is in place, as a scene loads.
		/// Objects made inside Asset are prefabs: outside the scene, never updated, only instantiated.
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) FlushAwake();
		}

		public static T Asset<T>(Func<T> make)
		{
			bool was = assetMode;
			assetMode = true;
			building++;
			try { return make(); }
			finally { building--; assetMode = was; }
		}

		internal static void Awake(Component c)
		{
			if (building > 0) { pendingAwake.Add(c); return; }
			Call(c, "Awake");
		}

		static void FlushAwake()
		{
			var list = pendingAwake.ToList();
			pendingAwake.Clear();
			foreach (var c in list) if (c.gameObject.InScene) Call(c, "Awake");
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Method(Type t, string name, int args = 0)
		{
			if (!methods.TryGetValue((t, name + args), out var m))
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				methods[(t, name + args)] = m;
			}
			return m;
		}

		internal static void Call(Component c, string message, params object[] args)
		{
			if (c is MonoBehaviour && !c.destroyed)
			{
				var m = Method(c.GetType(), message, args.Length);
				if (m != null)
				{
					// as in Unity, an exception ends only this call: it is logged and the game goes on
					try { m.Invoke(c, args); }
					catch (TargetInvocationException e) { Console.Error.WriteLine($"{c.GetType().Name}.{message}: {e.InnerException}"); }
				}
			}
		}

		static List<MonoBehaviour> Behaviours() =>
			Live().ToList().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList();

		/// Plays one frame of dt seconds: Start, FixedUpdate, Update, animations, LateUpdate, then destroys and scene loads.
		public static void Step(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			foreach (var b in Behaviours().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
			fixedAccum += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedAccum >= Time.fixedDeltaTime)
			{
				fixedAccum -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (var b in Behaviours().Where(b => b.started)) Call(b, "FixedUpdate");
				foreach (var r in FindObjectsOf<Rigidbody>()) r.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			foreach (var b in Behaviours().Where(b => b.started)) Call(b, "Update");
			foreach (var a in FindObjectsOf<Animation>()) a.Advance(Time.deltaTime);
			foreach (var b in Behaviours().Where(b => b.started)) Call(b, "LateUpdate");
			Input.EndFrame();
			EndFrame();
		}

		static List<T> FindObjectsOf<T>() where T : Component => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToList();

		static void EndFrame()
		{
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				foreach (var g in all.Where(g => g.InScene && g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
				Build(() => SceneLoader?.Invoke(level));
			}
		}

		/// <summary>
		/// No OnDisable or OnDestroy message is sent here, whereas Unity sends them. A Transform
		/// passed alone is skipped without a word, whereas Unity logs an error.
		/// </summary>
		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				g.transform.Detach();
				foreach (var c in g.components) c.destroyed = true;
				g.destroyed = true;
				all.Remove(g);
			}
			else if (o is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		/// Removes every object, as when the program starts again.
		public static void Reset()
		{
			foreach (var g in all.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			all.Clear();
			destroyQueue.Clear();
			pendingAwake.Clear();
			pendingLevel = -1;
			fixedAccum = 0;
			Time.timeScale = 1;
		}

		// ---- Instantiate: deep clone of a hierarchy, references inside it pointing at the copies ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy;
			building++;
			bool was = assetMode;
			assetMode = false;
			try
			{
				copy = CloneTree(source, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
				foreach (var pair in map.ToList())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
				foreach (var pair in map.ToList())
					if (pair.Value is Component c && !(c is Transform)) Awake(c);
			}
			finally { building--; assetMode = was; }
			if (building == 0) FlushAwake();
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.CopyLocal(src.transform);
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (var child in src.transform.children)
				CloneTree(child.gameObject, map).transform.SetParentLocal(g.transform);
			return g;
		}

		/// <summary>
		/// Script components copy only public fields, so a private field marked SerializeField
		/// keeps its default in the copy, whereas Unity copies it.
		/// </summary>
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			bool script = src.GetType().Assembly != typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || (script && !f.IsPublic)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var item in list) n.Add(CopyValue(item, map));
				return n;
			}
			// Any other reference, such as an instance of a plain serializable class, is shared
			// with the original, whereas Unity gives the copy its own instance.
			return v;
		}
	}
}
