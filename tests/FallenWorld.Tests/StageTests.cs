/*
 * Tests what the player does and sees on a stage. Most tests start with Go and then steer the
 * ninja by aiming the pointer every frame until a position or game state is reached. Defence
 * placement, the orb count, pausing, the camera, culling and a reversed sprite animation are all
 * checked against live game objects. RendererQuery gathers the renderers under an object without
 * walking its hierarchy, by filtering every renderer in the scene.
 */
using System.Linq;
using FallenWorld.Host;
using UnityEngine;
using Xunit;
using static FallenWorld.Tests.Play;

namespace FallenWorld.Tests
{
	public class StageTests
	{

		[Fact]
		public void TheStageOpensWithItsTitlesTheDomeAndAiTheNinjasEntranceAndGo()
		{
			// controlType=1 is used here, although this test only watches the intro.
			ToStage(2, "progress=1 levelsUnlocked=9 controlType=1");
			Until(() => GameObject.Find("ai(Clone)").animation.playing == "ai_summon");
			Until(() => Shown("STAGE  2") && Shown("CITY RUINS") && Shown("CENTRAL DISTRICT"));
			Until(() => Ninja.animation.playing == "ninja_intro_1");
			// The ninja is not alive during its entrance and only becomes alive at "GO!".
			Assert.False(Ninja.alive);
			Until(() => Shown("GO!"));
			Assert.True(Ninja.alive);
			// The stage starts with one orb.
			Assert.Equal(1, Ninja.orbTotal);
			Assert.True(Shown("XP:"));
			Assert.Contains(Game.Options(), o => o.id == 20);
			var dome = GameObject.Find("dome(Clone)").transform.Find("domeOuter").renderer;
			// The dome shield must be both enabled and visible, with a tint alpha above 0.
			Assert.True(dome.enabled && dome.material.GetColor("_TintColor").a > 0);
		}

		[Fact]
		public void TheNinjaRunsToTheGroundUnderThePointerButNotPastTheEdge()
		{
			Go();
			var target = new Vector3(3, 0, 2);
			// Aims again every frame and succeeds within 0.7 units, allowing 5 seconds.
			Until(() => { Aim(target); return Vector3.Distance(Ninja.transform.position, target) < 0.7f; }, 5);
			// Single fails if there are no move icons or more than one.
			var icon = All<SCR_moveIcon>().Single();
			Assert.Equal(target.x, icon.transform.position.x, 1);
			Game.Wait(1);
			// After another second the ninja must still be at the target and not have run past it.
			Assert.True(Vector3.Distance(Ninja.transform.position, target) < 0.7f);

			// The point at x = 20 lies beyond the map edge.
			Until(() => { Aim(new Vector3(20, 0, 0)); return Ninja.transform.position.x > 8.5f; }, 5);
			Game.Wait(1);
			// The ninja stops 0.4 units short of the edge at x = 9, so at about 8.6 when compared
			// to one decimal.
			Assert.Equal(9 - 0.4f, Ninja.transform.position.x, 1);
		}

		[Fact]
		public void WithControlTypeBTheNinjaOnlyMovesWhileTheButtonIsHeld()
		{
			Go(1, "progress=1 levelsUnlocked=9 controlType=1");
			var start = Ninja.transform.position;
			Aim(new Vector3(4, 0, 0));
			Game.Wait(1);
			// With control type B, aiming alone must not move the ninja.
			Assert.True(Vector3.Distance(Ninja.transform.position, start) < 0.1f);
			Game.Down(0);
			// Mouse button 0 stays held from here until Up releases it.
			Until(() => { Aim(new Vector3(4, 0, 0)); return Ninja.transform.position.x > 3; }, 5);
			Game.Up(0);
		}

		[Fact]
		public void TheKatanaSlashesRobotsAndItsHitsBuildEnergyIntoPowerOrbs()
		{
			Go();
			Input.PressButton("Defence1");
			// Placing the soldier spends the starting orb, so the count falls to 0.
			Game.Frame();
			Assert.Equal(0, Ninja.orbTotal);
			bool slashed = false;
			var spawner = Level.GetComponent<SCR_enemySpawner>();
			// Uses |= so that a slash seen on any earlier frame still counts. The test ends once
			// the orb has been earned back.
			Fight(() => (slashed |= Ninja.animation.playing == "ninja_slash_1") && Ninja.orbTotal == 1);
			Assert.True(spawner.getEnemiesDefeated() > 0);
		}

		[Fact]
		public void AnOrbAnimationWithANegativeSpeedPlaysBackwardsAndStopsOnItsFirstFrame()
		{
			Go();
			var orb = All<SCR_powerOrb>().Single(o => o.renderer.enabled);
			var anim = orb.GetComponent<SCR_animated>();
			// Gives animation 2 a negative speed before appear(false) plays it.
			anim.animSpeed[2] = -20;
			orb.appear(false);
			var frames = new System.Collections.Generic.List<int>();
			// Records the frame on each step until the orb is hidden, allowing one second.
			Until(() => { frames.Add(anim.frame); return !orb.renderer.enabled; }, 1);
			// Distinct keeps the first order, so the frames must have run down from 3 to 0.
			Assert.Equal(new[] { 3, 2, 1, 0 }, frames.Distinct());
			Game.Wait(0.5f);
			// The animation stays on frame 0 and does not wrap around.
			Assert.Equal(0, anim.frame);
		}

		[Fact]
		public void EachDefenceIsPlacedForAnOrbAndDoesItsWork()
		{
			Go();
			Until(() => Tagged("Enemy").Any(e => e.GetComponent<SCR_enemy>().targetable));
			// One orb plus 200 energy gives 3, so 100 energy makes one orb, which matches the orb
			// gained in ADefenceNeedsAnOrbAndRoom.
			Ninja.addEnergy(200);
			Assert.Equal(3, Ninja.orbTotal);

			Game.Key("Defence1");
			Until(() => All<SCR_soldier>().Any());
			Until(() => All<SCR_gunShot>().Any(), 20);

			// Moves away from the soldier so the torrent gun has room of its own.
			Until(() => { Aim(new Vector3(-3, 0, -2)); return Vector3.Distance(Ninja.transform.position, new Vector3(-3, 0, -2)) < 0.7f; });
			Game.Key("Defence2");
			Until(() => All<SCR_torrentGun>().Any());
			Until(() => All<SCR_torrentBeam>().Any(), 30);

			var enemy = Tagged("Enemy").First(e => e.GetComponent<SCR_enemy>().targetable);
			// The wind blast is placed within 1.5 units of a robot.
			Until(() => { Aim(enemy.transform.position); return Vector3.Distance(Ninja.transform.position, enemy.transform.position) < 1.5f; });
			Game.Key("Defence3");
			Until(() => All<SCR_windBlastCurve>().Any(), 2);
			Assert.Equal(3, Ninja.getDefencesPlaced());
		}

		[Fact]
		public void ADefenceNeedsAnOrbAndRoom()
		{
			Go();
			// Aiming at the ninja's own spot keeps it still, so every placement tries the same
			// ground.
			Aim(Ninja.transform.position);
			Game.Key("Defence1");
			Game.Wait(1);
			// This attempt must fail because no orb is left.
			Game.Key("Defence1");
			Game.Wait(1);
			Assert.Single(All<SCR_soldier>());
			Ninja.addEnergy(100);
			// With an orb available, placing on the same spot still fails, and the orb is not
			// spent.
			Game.Key("Defence1");
			Game.Wait(1);
			Assert.Single(All<SCR_soldier>());
			Assert.Equal(1, Ninja.orbTotal);
		}

		[Fact]
		public void PauseStopsTheStageAndItsMenuResumesRestartsOrQuits()
		{
			Go();
			Game.Key("Pause");
			Until(() => Shown("PAUSED"), 1);
			// Pausing sets timeScale to 0. Option 10 resumes and sets it back to 1.
			Assert.Equal(0, Time.timeScale);
			Pick(10);
			Until(() => !Shown("PAUSED"), 1);
			Assert.Equal(1, Time.timeScale);

			Game.Wait(0.5f);
			Game.Key("Pause");
			var before = Level;
			// Option 11 restarts the stage, and option 12 later quits to the menu.
			Pick(11);
			Until(() => !before && GameObject.Find("GameController"));
			Assert.Equal(Scenes.Stage, Main.scene);
			Until(() => Shown("GO!"));

			Game.Key("Pause");
			Pick(12);
			Until(() => Main.scene == Scenes.Menu && Game.Options().Any(o => o.id == 40));
		}

		[Fact]
		public void TheCameraFollowsTheNinjaWithinTheLevelAndShakes()
		{
			Go();
			var cam = Camera.main.transform;
			Until(() => { Aim(new Vector3(4, 0, 0)); return Ninja.transform.position.x > 3.5f; });
			Game.Wait(2);
			Assert.True(cam.position.x > 2);
			Until(() => { Aim(new Vector3(20, 0, 0)); return Ninja.transform.position.x > 8.5f; });
			Game.Wait(3);
			// The camera may move no nearer the edge than 9 - 2.4 * aspectMult, with 0.5 of slack.
			// If aspectMult were 1, this would be 6.6.
			float edge = 9 - 2.4f * Main.aspectMult;
			Assert.True(cam.position.x <= edge + 0.5f);
			Game.Key("Defence3");
			// Placing the wind blast must shake the camera.
			Until(() => cam.GetComponent<SCR_shaker>().shakeOffset != Vector3.zero, 2);
		}

		[Fact]
		public void WithCullingOnWhatIsOutOfViewIsHidden()
		{
			Start("progress=1 levelsUnlocked=9");
			Game.Wait(0.1f);
			// Culling is switched on before the stage loads, so the steps of ToStage are repeated
			// here by hand.
			Main.cullOn = true;
			Main.level = 1;
			Main.gotoScene = Scenes.Stage;
			Main.fadeOut(0);
			Until(() => Shown("GO!"));
			// Waits for a robot more than 3.8 * aspectMult + 1 units from the camera's x.
			Until(() => Tagged("Enemy").Any(e => System.Math.Abs(e.transform.position.x - Camera.main.transform.position.x) > 3.8f * Main.aspectMult + 1));
			// One more frame lets the culling apply to that robot.
			Game.Frame();
			var far = Tagged("Enemy").First(e => System.Math.Abs(e.transform.position.x - Camera.main.transform.position.x) > 3.8f * Main.aspectMult + 1);
			Assert.All(far.GetComponentsInChildrenRenderers(), r => Assert.False(r.enabled));
		}
	}

	static class RendererQuery
	{
		/// <summary>
		/// Transform.IsChildOf is true for the transform itself, so g's own renderer is included.
		/// </summary>
		public static Renderer[] GetComponentsInChildrenRenderers(this GameObject g) =>
			Object.FindObjectsOfType(typeof(Renderer)).Cast<Renderer>().Where(r => r.transform.IsChildOf(g.transform)).ToArray();
	}
}
