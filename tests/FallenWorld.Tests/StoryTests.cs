/*
 * Tests the story scenes, the tutorial and the music. ToScene and ToStage jump straight to a scene
 * by setting its target and starting a fade. Read clicks through text boxes as they open. The
 * tutorial test walks a table of prompts in order, placing each requested defence at its own spot
 * and striking robots only when no box is open. Sound is checked through the host's log of music
 * lines, the volumes and pans of the voices, and the AudioSources that are playing.
 */
using System.Linq;
using FallenWorld.Host;
using UnityEngine;
using Xunit;
using static FallenWorld.Tests.Play;

namespace FallenWorld.Tests
{
	public class StoryTests
	{
		/// Clicks away each text box that waits for it, once it has opened (a click while the ninja moves places a soldier).
		static void Read()
		{
			// Waits a second for a box to finish opening before it is clicked.
			if (GameObject.FindWithTag("TextBox")) Game.Wait(1);
			if (GameObject.FindWithTag("TextBox") && !(Ninja && Ninja.alive)) Game.Click(640, 400);
			else Game.Frame();
		}

		static void ToScene(int scene, string save)
		{
			Start(save);
			Game.Wait(0.1f);
			Main.gotoScene = scene;
			Main.fadeOut(0);
			// Fails if the scene is not reached within Until's 30 seconds.
			Until(() => Main.scene == scene);
		}

		[Fact]
		public void ANewGamePlaysTheIntroAndThenTheTutorial()
		{
			Start();
			ToMenu();
			// Option 39 starts a new game.
			Pick(39);
			Until(() => Main.scene == Scenes.Intro);
			Until(() => Shown("We need your help, Kuro!"));
			Until(() => { Read(); return Main.scene == Scenes.Stage; }, 60);
			// The tutorial is level 0.
			Assert.Equal(0, Main.level);
			Until(() => Shown("TUTORIAL"));
		}

		[Fact]
		public void TheTitleLeftIdleWithAGameInProgressPlaysTheIntro()
		{
			Start("progress=1 level=1 levelsUnlocked=1");
			ToTitle();
			// After 9 idle seconds the title is still shown. The intro must then begin within 3
			// more seconds.
			Game.Wait(9);
			Assert.Equal(Scenes.Title, Main.scene);
			Until(() => Main.scene == Scenes.Intro, 3);
		}

		[Fact]
		public void TheTutorialTeachesEachStepInTurnAndEndsInTheMenu()
		{
			ToStage(0, "progress=0");
			string[] steps = { "The objective of each", "Enemy robots approach!", "To place a Soldier, click", "More robots are on their",
				"Place a Torrent Gun", "Your final defense is", "To use the Wind Blast", "Now test your powers!", "Goodluck, Kuro." };
			// the defence each step asks for is placed before the next step shows
			int[] placed = { 0, 0, 0, 1, 1, 2, 2, 3, 3 };
			// Each entry names the defence button the matching step asks for, or null when it asks
			// for none.
			string[] asks = { null, null, "Defence1", null, "Defence2", null, "Defence3", null, null };
			int step = 0;
			string want = null;
			Vector3 spot = Vector3.zero;
			Until(() =>
			{
				if (step < steps.Length && Shown(steps[step]))
				{
					Assert.Equal(placed[step], Ninja.getDefencesPlaced());
					// step is advanced here, so the spot uses the new value. For example, index 2
					// ("To place a Soldier") becomes step 3 and gives the spot (-2, 0, -2), so
					// each defence gets its own room.
					want = asks[step++];
					spot = new Vector3(2 * step - 8, 0, -2);
				}
				Aim(spot);
				// Presses the button only once the box has closed and the ninja stands at the
				// spot.
				if (want != null && !GameObject.FindWithTag("TextBox") && Vector3.Distance(Ninja.transform.position, spot) < 0.7f)
				{
					Input.PressButton(want);
					want = null;
				}
				// Robots are struck only while no box is open.
				if (!GameObject.FindWithTag("TextBox")) StrikeAll();
				Read();
				return Main.scene == Scenes.Menu;
			}, 400);
			// All nine prompts must have appeared in order.
			Assert.Equal(steps.Length, step);
			// Finishing the tutorial leaves progress and level at 1.
			Assert.Equal((1, 1), (Main.progress, Main.level));
		}

		[Fact]
		public void TheEndingLeadsToTheCreditsWhichRollBackToTheMenu()
		{
			ToScene(Scenes.Ending, "progress=10 level=9 levelsUnlocked=9");
			Assert.NotNull(GameObject.Find("mainframeHead"));
			Until(() => Main.scene == Scenes.Credits, 60);
			Until(() => Shown("ORIGINAL CONCEPT & DESIGN"));
			Until(() => Shown("MUSIC"), 60);
			Until(() => Main.scene == Scenes.Menu, 90);
			// Finishing the credits raises progress from 10 to 11.
			Assert.Equal(11, Main.progress);
		}

		[Fact]
		public void SkipsLeaveEachCutsceneForTheSceneTheyName()
		{
			ToScene(Scenes.Intro, "progress=11 level=1 levelsUnlocked=9");
			// Options 55, 56 and 57 are the skips for the intro, the ending and the credits. With
			// progress 11, the intro's skip leads to the title.
			Pick(55);
			Until(() => Main.scene == Scenes.Title, 2);
			Main.gotoScene = Scenes.Ending;
			Main.fadeOut(0);
			Until(() => Main.scene == Scenes.Ending);
			Pick(56);
			Until(() => Main.scene == Scenes.Credits, 2);
			Pick(57);
			Until(() => Main.scene == Scenes.Menu, 2);
		}

		[Fact]
		public void EachSceneStartsItsTrackAfterThePreviousFades()
		{
			Start("progress=1 level=1 levelsUnlocked=1");
			ToMenu();
			Pick(30);
			Pick(40);
			var music = Main.audio;
			// Waits for the menu track to fade below 0.1 before the stage track is checked.
			Until(() => music.volume < 0.1f, 3);
			Until(() => Game.Log.Last().StartsWith("music"));
			// Only two music lines are logged, in this order, so the stage track started once.
			Assert.Equal(new[] { "music menu theme", "music stage theme 1" }, Game.Log.Where(l => l.StartsWith("music")));
		}

		[Fact]
		public void TurningSoundOffSilencesTheMusicAndTheEffects()
		{
			// soundState 2 turns all sound off. The options screen may play no music and no
			// effects.
			Start("progress=1 level=1 levelsUnlocked=1 soundState=2");
			ToMenu();
			Pick(32);
			Assert.DoesNotContain(Game.Log, l => l.StartsWith("music"));
			Assert.DoesNotContain(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.isPlaying);
		}

		[Fact]
		public void EffectsFadeAndPanWithTheirDistanceFromTheCamera()
		{
			ToStage(1);
			Until(() => Shown("GO!"));
			Game.Wait(1);
			var stack = Level.transform.Find("SND_enemyExplode");
			float x = Camera.main.transform.position.x;
			// A sound played at the camera's x has full volume and centred pan. One played 7 units
			// to the right is quieter and panned right.
			stack.GetComponent<SCR_soundStack>().playDist(0, x);
			stack.GetComponent<SCR_soundStack>().playDist(0, x + 7);
			var voices = stack.GetComponentsInChildren();
			Assert.Equal((1f, 0f), (voices[0].volume, voices[0].pan));
			Assert.True(voices[1].volume < 1 && voices[1].pan > 0);
		}
	}

	static class SoundQuery
	{
		/// <summary>
		/// Walks direct children only, one entry per child in order. A child without an AudioSource
		/// gives null.
		/// </summary>
		public static AudioSource[] GetComponentsInChildren(this Transform t) =>
			t.Cast<Transform>().Select(c => c.GetComponent<AudioSource>()).ToArray();
	}
}
