// Unity's part for Fallen World: loads the scenes, runs the frames, feeds the input and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace FallenWorld.Host
{
	public static class Game
	{
		/// <summary>
		/// Fixed frame length of 1/60 second, used by every Frame and Wait.
		/// </summary>
		public const float Step = 1f / 60;
		/// <summary>
		/// Every line Print writes, in order; Start clears it.
		/// </summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>
		/// Maps the scene constants to their builders. Engine.SceneLoader throws
		/// KeyNotFoundException for an index with no entry here.
		/// </summary>
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>
		{
			[Scenes.Stage] = Scenes.StageScene, [Scenes.Menu] = Scenes.MenuScene, [Scenes.Title] = Scenes.TitleScene,
			[Scenes.Ending] = Scenes.EndingScene, [Scenes.Credits] = Scenes.CreditsScene, [Scenes.Intro] = Scenes.IntroScene,
			[Scenes.Logos] = Scenes.LogosScene,
		};

		public static void Print(string line)
		{
			// Keeps the line in Log and also writes it to standard output.
			Log.Add(line);
			Console.WriteLine(line);
		}

		/// Starts the game as the player would: the boot scene, then whatever it loads.
		public static void Start(bool cheat = false)
		{
			// Resets the engine, fixes the random seed at 0 and clears the mouse, so repeated runs
			// of the same commands start alike.
			Engine.Reset();
			UnityEngine.Random.seed = 0;
			Log.Clear();
			Input.mousePosition = Vector3.zero;
			for (int b = 0; b < 3; b++) Input.SetMouseButton(b, false);
			Engine.SceneLoader = index =>
			{
				Print("scene " + index);
				builders[index]();
			};
			// Only sources on objects tagged Main are reported. That is Main's own AudioSource,
			// since the children Art.Child makes are untagged.
			AudioSource.Played = source =>
			{
				if (source.gameObject.tag == "Main") Print("music " + source.clip.name);
			};
			// Boot must be built after the loader and audio hooks are set, so whatever it loads
			// goes through them.
			Engine.Build(() => Scenes.Boot(cheat));
		}

		/// <summary>
		/// Looks the Main object up by tag on every access.
		/// </summary>
		public static SCR_main Main => GameObject.FindWithTag("Main").GetComponent<SCR_main>();

		public static void Frame() => Engine.Step(Step);

		public static void Wait(float seconds)
		{
			// Runs whole frames until the elapsed time reaches seconds. For example, 0.5 gives
			// about 30 frames, and zero or a negative value runs none.
			for (float t = 0; t < seconds; t += Step) Frame();
		}

		public static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
		public static void Down(int button) => Input.SetMouseButton(button, true);
		public static void Up(int button) => Input.SetMouseButton(button, false);

		/// <summary>
		/// The button is held for one frame and then released; the release is only seen on the next
		/// frame.
		/// </summary>
		public static void Click(float x, float y)
		{
			Mouse(x, y);
			Down(0);
			Frame();
			Up(0);
		}

		public static void Key(string name)
		{
			Input.PressButton(name);
			Frame();
		}

		public static void Size(int w, int h) => Screen.SetResolution(w, h, false);

		/// <summary>
		/// Reads SCR_option's non-public id and locked fields by reflection.
		/// </summary>
		static readonly FieldInfo optionId = typeof(SCR_option).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic),
			optionLocked = typeof(SCR_option).GetField("locked", BindingFlags.Instance | BindingFlags.NonPublic);

		/// The options on screen by id, with the pixel they are centred on.
		public static List<(int id, Vector2 at)> Options() => GameObject.FindGameObjectsWithTag("Option")
			.Select(o => ((int)optionId.GetValue(o.GetComponent<SCR_option>()), Pixel(o.transform.position))).ToList();

		/// Clicks the centre of the option with this id, as the player would.
		public static void Choose(int id)
		{
			// First throws InvalidOperationException if no option on screen has this id.
			var at = Options().First(o => o.id == id).at;
			Click(at.x, at.y);
		}

		/// <summary>
		/// Turns viewport fractions into rounded pixels. For example, x 0.5 at width 800 gives 400.
		/// </summary>
		static Vector2 Pixel(Vector3 viewport) => new Vector2((float)Math.Round(viewport.x * Screen.width), (float)Math.Round(viewport.y * Screen.height));

		/// The visible texts, without their shadows.
		static IEnumerable<GUIText> VisibleTexts() => UnityEngine.Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>()
			.Where(t => t.enabled && !string.IsNullOrEmpty(t.text) && t.material.GetColor("_Color").a > 0
				&& (t.transform.parent == null || !t.transform.parent.GetComponent<GUIText>()));

		public static List<string> Texts() => VisibleTexts().Select(t => t.text).ToList();

		/// What the screen would show.
		public static string Show()
		{
			// Lists the current scene, then the visible texts, then the visible GUITextures, and
			// last the Player, Enemy and Defence objects with their state.
			var s = new StringBuilder();
			s.AppendLine("scene " + Main.scene);
			foreach (var t in VisibleTexts())
				s.AppendLine($"text \"{t.text.Replace("\n", "\\n")}\" at {At(Pixel(t.transform.position))}");
			foreach (GUITexture g in UnityEngine.Object.FindObjectsOfType(typeof(GUITexture)))
			{
				if (!g.enabled || g.color.a <= 0) continue;
				Vector2 p = Pixel(g.transform.position);
				Rect r = g.pixelInset;
				// Names a GUITexture by its texture if it has one, otherwise by its object name
				// with (Clone) removed.
				string name = g.texture ? g.texture.name : g.gameObject.name.Replace("(Clone)", "");
				var option = g.GetComponent<SCR_option>();
				// An option whose locked value is 2 is marked greyed.
				string id = option ? $"option {optionId.GetValue(option)} at {At(p)}{((int)optionLocked.GetValue(option) == 2 ? " greyed" : "")} " : "";
				// The reported rect is the pixel centre shifted by the pixelInset offset, followed
				// by the inset's size.
				s.AppendLine($"{id}texture {name} rect ({p.x + r.x:F0}, {p.y + r.y:F0}, {r.width:F0}, {r.height:F0})");
			}
			foreach (var tag in new[] { "Player", "Enemy", "Defence" })
				foreach (var g in GameObject.FindGameObjectsWithTag(tag))
					s.AppendLine($"{tag.ToLower()} {g.name.Replace("(Clone)", "")} at {g.transform.position}{OnScreen(g.transform.position)} {State(g)}");
			return s.ToString().TrimEnd();
		}

		static string At(Vector2 p) => $"({p.x:F0}, {p.y:F0})";

		/// Where the main camera shows a point of the world, in pixels, if in front of it.
		static string OnScreen(Vector3 world)
		{
			var cam = Camera.main;
			// With no main camera, z is set to -1 so nothing is printed; points behind the camera
			// are left out as well.
			Vector3 v = cam ? cam.WorldToViewportPoint(world) : new Vector3(0, 0, -1);
			return v.z > 0 ? " screen " + At(Pixel(v)) : "";
		}

		static string State(GameObject g)
		{
			var parts = new List<string>();
			// Builds state from the playing clip, SCR_enemy, SCR_defence and SCR_ninjaControl,
			// whichever are present, joined by commas.
			if (g.animation && g.animation.playing != null) parts.Add(g.animation.playing);
			var enemy = g.GetComponent<SCR_enemy>();
			if (enemy) parts.Add(enemy.targetable ? "targetable" : "not targetable");
			var defence = g.GetComponent<SCR_defence>();
			if (defence) parts.Add(defence.alive ? "alive" : "down");
			var player = g.GetComponent<SCR_ninjaControl>();
			if (player) parts.Add($"orbs {player.orbTotal}");
			return string.Join(", ", parts);
		}
	}
}
