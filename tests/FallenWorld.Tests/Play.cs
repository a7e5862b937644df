using System;
using System.IO;
using System.Linq;
using FallenWorld.Host;
using UnityEngine;
using Xunit;

namespace FallenWorld.Tests
{
	/// Drives the start the way a player would, on a save file of the test's own.
	static class Play
	{
		public static SCR_main Main => Game.Main;

		public static void Start(string save = null, bool cheat = false)
		{
			// A fresh file per start, so no test inherits another's save; with a null save the
			// file is never written and the game starts on an empty save.
			PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "fallenworld-test-" + Guid.NewGuid() + ".txt");
			// Saves are given as space-separated pairs and written one per line.
			if (save != null) File.WriteAllText(PlayerPrefs.FilePath, save.Replace(' ', '\n'));
			// At 1280x800 the click point (640, 400) is the centre of the screen.
			Screen.SetResolution(1280, 800, false);
			Game.Start(cheat);
		}

		/// Starts again on the same save, as a second run of the program.
		public static void Restart()
		{
			PlayerPrefs.FilePath = PlayerPrefs.FilePath;
			Game.Start();
		}

		public static void Until(Func<bool> done, float seconds = 30)
		{
			// Time runs in game seconds of Game.Step per frame, not wall time; a condition already
			// true runs no frame at all.
			for (float t = 0; !done(); t += Game.Step)
			{
				Assert.True(t < seconds, "timed out");
				Game.Frame();
			}
		}

		public static bool Shown(string text) => Game.Texts().Contains(text);

		public static void ToTitle() => Until(() => Shown("Click to start"));

		public static void ToMenu()
		{
			ToTitle();
			Game.Click(640, 400);
			Until(() => Main.scene == Scenes.Menu && Game.Options().Any());
		}

		/// Loads the stage of that level the way the menu's Play does (fade, then scene 1).
		public static void ToStage(int level, string save = "progress=1 levelsUnlocked=9 levelsUnlockedHard=9")
		{
			Start(save);
			Game.Wait(0.1f);
			Main.level = level;
			Main.gotoScene = Scenes.Stage;
			Main.fadeOut(0);
			// Ninja is null until an object tagged Player exists, so this waits for the stage and
			// its player.
			Until(() => Main.scene == Scenes.Stage && Ninja);
		}

		public static SCR_ninjaControl Ninja => GameObject.FindWithTag("Player")?.GetComponent<SCR_ninjaControl>();
		public static SCR_level Level => GameObject.FindWithTag("GameController").GetComponent<SCR_level>();
		public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

		/// Puts the pointer over a point of the world.
		public static void Aim(Vector3 world)
		{
			var v = Camera.main.WorldToViewportPoint(world);
			// Viewport coordinates run from 0 to 1; at 1280x800 the point (0.5, 0.5) becomes pixel
			// (640, 400).
			Game.Mouse(v.x * Screen.width, v.y * Screen.height);
		}

		/// Plays until done, pointing at the nearest robot that can be hit.
		public static void Fight(Func<bool> done, float seconds = 120)
		{
			Until(() =>
			{
				// Squared distances give the same order as true distances without a square root.
				var near = Tagged("Enemy").Where(e => e.GetComponent<SCR_enemy>().targetable)
					.OrderBy(e => (e.transform.position - Ninja.transform.position).sqrMagnitude).FirstOrDefault();
				if (near) Aim(near.transform.position);
				return done();
			}, seconds);
		}

		/// Loads the stage of that level and waits for its "GO!".
		public static void Go(int level = 1, string save = "progress=1 levelsUnlocked=9")
		{
			ToStage(level, save);
			Until(() => Shown("GO!"));
		}

		public static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		/// Strikes down every robot that can be hit, as the ninja.
		public static void StrikeAll()
		{
			foreach (var e in Tagged("Enemy").Select(e => e.GetComponent<SCR_enemy>()).Where(e => e.targetable))
				e.hit(5000, 6, Ninja.transform.position, 0, Ninja.gameObject, 0);
		}

		/// Plays until done, every robot that can be hit struck down at once, the ninja kept in a corner.
		public static void Smite(Func<bool> done, float seconds = 300)
		{
			Until(() =>
			{
				Aim(new Vector3(-8, 0, -6));
				StrikeAll();
				return done();
			}, seconds);
		}

		/// Waits for the option, clicks it and lets its flash run out.
		public static void Pick(int id)
		{
			Until(() => Game.Options().Any(o => o.id == id));
			Game.Wait(0.4f);
			Game.Choose(id);
			Game.Wait(0.4f);
		}
	}
}
