// Stand-in for the Unity engine, written for Fallen World: time, input, screen, application,
// PlayerPrefs (kept in a file), Resources and physics raycasts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	/// Input as the program hosting the game feeds it: pointer in pixels from the bottom left, buttons held, named buttons pressed.
	public static class Input
	{
		static readonly bool[] held = new bool[3], down = new bool[3];
		static readonly HashSet<string> pressed = new HashSet<string>();
		public static Vector3 mousePosition;

		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => down[button];
		public static bool GetButtonDown(string name) => pressed.Contains(name);

		public static void SetMouseButton(int button, bool isHeld)
		{
			if (isHeld && !held[button]) down[button] = true;
			held[button] = isHeld;
		}

		public static void PressButton(string name) => pressed.Add(name);

		internal static void EndFrame()
		{
			Array.Clear(down, 0, down.Length);
			pressed.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 800;
		/// <summary>
		/// The fullscreen argument is ignored here, whereas Unity applies it.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// This always reports LinuxPlayer, whatever is actually running, whereas Unity reports the
		/// real platform.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate;
		public static void LoadLevel(int index) => Engine.pendingLevel = index;
		/// <summary>
		/// This only prints the script, whereas Unity had the containing web page run it.
		/// </summary>
		public static void ExternalEval(string script) => Console.WriteLine(script);
	}

	/// Saved values, kept in the file that FilePath names (by default the one FALLEN_WORLD_SAVE names).
	public static class PlayerPrefs
	{
		static string file = Environment.GetEnvironmentVariable("FALLEN_WORLD_SAVE") ?? "fallenworld-save.txt";
		static Dictionary<string, int> values;

		public static string FilePath { get => file; set { file = value; values = null; } }

		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
		public static void Add(string path, Object asset) => registry[path] = asset;
		public static Object Load(string path) => registry.TryGetValue(path, out var o) ? o : null;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		/// Casts against the triangles of the MeshColliders on the layers in layerMask.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			bool found = false;
			Vector3 d = direction.normalized;
			foreach (MeshCollider c in Object.FindObjectsOfType(typeof(MeshCollider)))
			{
				if (!c.enabled || c.mesh == null || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Matrix4x4 m = c.transform.localToWorldMatrix;
				Vector3[] v = c.mesh.vertices.Select(m.MultiplyPoint3x4).ToArray();
				int[] tri = c.mesh.triangles;
				for (int i = 0; i + 2 < tri.Length; i += 3)
					if (Intersect(origin, d, v[tri[i]], v[tri[i + 1]], v[tri[i + 2]], out float t) && t <= distance && t < hit.distance)
					{
						hit = new RaycastHit { distance = t, point = origin + d * t };
						found = true;
					}
			}
			return found;
		}

		// Moller-Trumbore, both faces
		static bool Intersect(Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c, out float t)
		{
			t = 0;
			Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(d, e2);
			float det = Vector3.Dot(e1, p);
			if (Math.Abs(det) < 1e-8f) return false;
			Vector3 s = o - a;
			float u = Vector3.Dot(s, p) / det;
			if (u < 0 || u > 1) return false;
			Vector3 q = Vector3.Cross(s, e1);
			float w = Vector3.Dot(d, q) / det;
			if (w < 0 || u + w > 1) return false;
			t = Vector3.Dot(e2, q) / det;
			return t >= 0;
		}
	}
}
