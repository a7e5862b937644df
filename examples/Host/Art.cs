// Blank placeholder art and the small helpers the scene builders use to put objects together.
using System;
using System.Linq;
using UnityEngine;

namespace FallenWorld.Host
{
	public static class Art
	{
		public static Texture Tex(string name) => new Texture { name = name };
		public static Texture[] Texs(string name, int count) => Enumerable.Range(0, count).Select(i => Tex(name + i)).ToArray();
		public static AudioClip[] Clips(string name, int count) =>
			Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i, length = 1 }).ToArray();

		/// A flat square on the ground plane, half units from its centre to each side (upright: modelled Z up, laid flat by its object's rotation).
		public static Mesh Quad(string name, float half, bool upright = false) => new Mesh
		{
			name = name,
			vertices = new[] { new Vector3(-half, 0, -half), new Vector3(half, 0, -half), new Vector3(half, 0, half), new Vector3(-half, 0, half) }
				.Select(v => upright ? new Vector3(v.x, v.z, 0) : v).ToArray(),
			uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) },
			triangles = new[] { 0, 2, 1, 0, 3, 2 },
		};

		/// Makes a prefab: objects made inside stay out of the scene until instantiated.
		public static GameObject Prefab(Func<GameObject> make) => Engine.Asset(make);

		public static GameObject Obj(string name, string tag = null, params Type[] components)
		{
			var g = new GameObject(name);
			if (tag != null) g.tag = tag;
			foreach (var t in components) g.AddComponent(t);
			return g;
		}

		/// The object at path under parent ("a/b/c"), made as needed, with the components added to the last one.
		public static GameObject Child(GameObject parent, string path, params Type[] components)
		{
			Transform t = parent.transform;
			foreach (var part in path.Split('/'))
			{
				Transform next = t.Find(part);
				if (next == null)
				{
					next = new GameObject(part).transform;
					next.parent = t;
				}
				t = next;
			}
			foreach (var c in components) t.gameObject.AddComponent(c);
			return t.gameObject;
		}

		public static GameObject Mesh(GameObject parent, string path, int materials = 1) => Skin(Child(parent, path), materials);

		/// Gives g a Renderer with that many blank materials.
		public static GameObject Skin(GameObject g, int materials = 1)
		{
			g.AddComponent<Renderer>().sharedMaterials = Enumerable.Range(0, materials).Select(_ => new Material()).ToArray();
			return g;
		}

		/// An AudioSource with SCR_sound and blank clips.
		public static SCR_sound Sound(GameObject g, string name, int clips)
		{
			g.AddComponent<AudioSource>();
			var s = g.AddComponent<SCR_sound>();
			s.fx = Clips(name, clips);
			return s;
		}

		/// SCR_soundStack over several SCR_sound voices, each with the same blank clips.
		public static GameObject SoundStack(GameObject parent, string name, int voices, int clips)
		{
			var stack = Child(parent, name, typeof(SCR_soundStack));
			for (int i = 0; i < voices; i++) Sound(Child(stack, stack.name + "_" + i), stack.name, clips);
			return stack;
		}

		/// Clips named prefix + name, looping unless listed in once; events are "clip:function[:int]@time".
		public static Animation Anim(GameObject g, string prefix, string[] names, string[] once = null, params string[] events)
		{
			var a = g.AddComponent<Animation>();
			foreach (var n in names)
				a.AddClip(new AnimationClip { length = 1, wrapMode = once != null && once.Contains(n) ? WrapMode.Once : WrapMode.Loop }, prefix + n);
			foreach (var e in events)
			{
				var at = e.Split('@');
				var parts = at[0].Split(':');
				a.clips.First(c => c.name == prefix + parts[0]).AddEvent(new AnimationEvent
				{
					functionName = parts[1],
					intParameter = parts.Length > 2 ? int.Parse(parts[2]) : 0,
					time = float.Parse(at[1], System.Globalization.CultureInfo.InvariantCulture),
				});
			}
			return a;
		}

		public static ParticleEmitter Particles(GameObject g)
		{
			var p = g.AddComponent<ParticleEmitter>();
			p.maxEnergy = 0.5f;
			return p;
		}

		/// A one-off particle effect that removes itself (SCR_particle).
		public static GameObject Effect(string name, float life = 0.3f)
		{
			var g = Obj(name, null, typeof(Renderer));
			Particles(g);
			g.AddComponent<SCR_particle>().lifespan = life;
			return g;
		}
	}
}
