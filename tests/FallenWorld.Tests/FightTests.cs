/*
 * Exercises combat on a loaded stage through the shared Play helpers: each test steers the ninja
 * by aiming the pointer and steps frames with Until until a game condition holds, failing if its
 * time runs out. Hp reads a private field by reflection, so the dome's damage can be checked
 * without a public accessor. Alone and Robot build a controlled fight together. Alone calls the
 * spawner's event and destroys every Enemy-tagged object, and Robot then instantiates one robot of
 * a chosen type at a fixed point.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using FallenWorld.Host;
using UnityEngine;
using Xunit;
using static FallenWorld.Tests.Play;

namespace FallenWorld.Tests
{
	public class FightTests
	{
		/// <summary>
		/// GetField yields null if the field is absent or renamed, and the GetValue call then
		/// throws. A missing SCR_enemyTarget passes null as the instance, which also makes GetValue
		/// throw.
		/// </summary>
		static int Hp(GameObject g) => (int)typeof(SCR_enemyTarget).GetField("hp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g.GetComponent<SCR_enemyTarget>());
		/// <summary>
		/// Unity appends "(Clone)" to the names of instantiated objects. Find returns null when no
		/// dome exists, so Hp(Dome) then throws.
		/// </summary>
		static GameObject Dome => GameObject.Find("dome(Clone)");

		/// Level 1 with its waves stopped and cleared, the ninja kept in a corner.
		static SCR_enemySpawner Alone(string save = "progress=1 levelsUnlocked=9")
		{
			Go(1, save);
			var spawner = Level.GetComponent<SCR_enemySpawner>();
			// The @ is needed because event is a C# keyword.
			spawner.@event(0);
			// Unity's Destroy takes effect at the end of the frame, so these robots can still be
			// found by tag until a frame has run.
			foreach (var e in Tagged("Enemy")) Object.Destroy(e);
			// Sends the ninja to the far corner, away from the robot's path and the dome.
			Aim(new Vector3(-8, 0, -6));
			return spawner;
		}

		/// A robot of that type landed at (5, 0, 0), heading for the dome.
		static GameObject Robot(SCR_enemySpawner spawner, int type)
		{
			// enemyObj and enemyTex are both indexed by the same type number.
			var robot = (GameObject)Object.Instantiate(spawner.enemyObj[type], new Vector3(5, 0, 0), Quaternion.identity);
			// The ninety-degree turn and the (9, 6.75) pair match the bounds that the first test
			// checks landed robots against.
			robot.GetComponent<SCR_enemy>().startUp(type, spawner.enemyTex[type], Quaternion.Euler(0, 270, 0), new Vector2(9, 6.75f));
			return robot;
		}

		[Fact]
		public void WavesArriveLandOnTheTerrainAndHeadForTheDome()
		{
			Go(3);
			Aim(new Vector3(-8, 0, -6));
			// Uses Until's default 30-second limit.
			Until(() => Tagged("Enemy").Any(e => e.GetComponent<SCR_enemy>().targetable));
			var robot = Tagged("Enemy").First(e => e.GetComponent<SCR_enemy>().targetable);
			// With precision 2, the height must round to 0.00.
			Assert.Equal(0, robot.transform.position.y, 2);
			Assert.True(System.Math.Abs(robot.transform.position.x) < 9 && System.Math.Abs(robot.transform.position.z) < 6.75f);
			float far = robot.transform.position.magnitude;
			// Passes once the robot is at least one unit nearer the origin or the dome's hp has
			// dropped below 1000, within 10 seconds.
			Until(() => robot.transform.position.magnitude < far - 1 || Hp(Dome) < 1000, 10);
			Assert.All(Tagged("Enemy"), e => Assert.StartsWith("robotA", e.name));
		}

		[Fact]
		public void EveryKindOfRobotDamagesTheDomeWithItsWeapon()
		{
			var spawner = Alone();
			// Covers types 0 to 6. Each robot gets up to 15 seconds to hurt the dome and is
			// destroyed before the next one appears.
			for (int type = 0; type < 7; type++)
			{
				var robot = Robot(spawner, type);
				int hp = Hp(Dome);
				Until(() => Hp(Dome) < hp, 15);
				Object.Destroy(robot);
			}
			// The Concat<Object> unifies the three array types. The check runs after the loop, so
			// a single weapon effect of any kind satisfies it.
			Assert.NotEmpty(All<SCR_redLightning>().Concat<Object>(All<SCR_flamethrower>()).Concat(All<SCR_laser>()));
		}

		[Fact]
		public void RobotsTurnOnANearerSoldierAndCanKillIt()
		{
			Go(1);
			Aim(new Vector3(6, 0, 0));
			// The ninja must stand near x = 6 so that the soldier is placed close to where robots
			// pass.
			Until(() => Ninja.transform.position.x > 5.5f);
			Game.Key("Defence1");
			// Any() is checked first so that the [0] index cannot throw on an empty array.
			Until(() => All<SCR_soldier>().Any() && All<SCR_soldier>()[0].GetComponent<SCR_enemyTarget>().targetable);
			var soldier = All<SCR_soldier>()[0].gameObject;
			// Sends the ninja back to the corner, which leaves the soldier as the nearer target.
			Aim(new Vector3(-8, 0, -6));
			Until(() => !soldier.GetComponent<SCR_defence>().alive, 90);
		}

		[Fact]
		public void AttacksCallInAirstrikesThatHitRobots()
		{
			Go(1);
			var spawner = Level.GetComponent<SCR_enemySpawner>();
			Aim(new Vector3(-8, 0, -6));
			Until(() => All<SCR_missile>().Any(), 60);
			// The count is taken only after a missile exists, so the 3-second wait measures that
			// strike.
			int defeated = spawner.getEnemiesDefeated();
			Until(() => spawner.getEnemiesDefeated() > defeated, 3);
		}

		[Fact]
		public void ARobotStruckByItsOwnAirstrikeStaysTargetableAndASlashDefeatsItAndItExplodes()
		{
			var spawner = Alone("progress=1 levelsUnlocked=9 difficulty=1");
			// A single robot of type 3 is created in a field Alone has cleared.
			var robot = Robot(spawner, 3);
			int hp = Hp(Dome);
			// Waits until the robot has reached the dome and hit it, so it is standing still when
			// struck.
			Until(() => Hp(Dome) < hp, 15);
			var stood = robot.transform.position;
			// Calls the airstrike onto the robot's own ground position, using x and z as the 2-D
			// point.
			Level.updateMissile(1000, new Vector2(stood.x, stood.z));
			// A missile whose renderer has turned off is taken as one that has landed.
			Until(() => All<SCR_missile>().Any() && !All<SCR_missile>()[0].renderer.enabled, 3);
			Game.Frame();
			Assert.True(robot.GetComponent<SCR_enemy>().targetable);
			// Re-aims every frame so the ninja keeps chasing the robot. A count of exactly 1 means
			// this robot, the only one present, was defeated.
			Until(() => { Aim(robot.transform.position); return spawner.getEnemiesDefeated() == 1; }, 20);
			// Unity's overloaded == reports a destroyed object as null.
			Until(() => robot == null, 5);
		}

		[Fact]
		public void DefeatedRobotsBreakIntoScrapAndPointsAndTheXpCounts()
		{
			Go(1);
			Fight(() => All<SCR_points>().Any());
			Assert.NotEmpty(All<SCR_scrapMetal>());
			var points = All<SCR_points>()[0].guiText.text;
			// Requires the points text to stay on screen and some shown number to reach it. For
			// example, points "50" needs a displayed integer of 50 or more.
			Until(() => Shown(points) && Game.Texts().Any(t => int.TryParse(t, out int xp) && xp >= int.Parse(points)));
		}

		[Fact]
		public void ClearingTheLastWaveWinsBonusXpUnlocksAndSavesTheNextLevelAndAnnouncesIt()
		{
			ToStage(1, "progress=1 level=1 levelsUnlocked=1 levelsUnlockedHard=1");
			Until(() => Shown("GO!"));
			// Strikes down robots until one is defeated and a dynamic camera exists, and game time
			// must then run slower than normal.
			Smite(() => Level.GetComponent<SCR_enemySpawner>().getEnemiesDefeated() > 0 && All<SCR_camDynamic>().Any());
			Assert.True(Time.timeScale < 1);
			Smite(() => Shown("VICTORY!"));
			Until(() => Shown("BONUS XP:  700"));
			Until(() => Game.Options().Any(o => o.id == 12));
			// The save is read from disk, so these checks prove it was written and not just held
			// in memory.
			var save = File.ReadAllLines(PlayerPrefs.FilePath);
			Assert.Contains("levelsUnlocked=2", save);
			Assert.Contains($"xp={Main.xp}", save);
			// The bonus alone is 700, so the total must also include XP from the kills.
			Assert.True(Main.xp > 700);
			Pick(12);
			Until(() => Shown("STAGE  2") && Shown("UNLOCKED!"));
			Assert.Contains("text \"UNLOCKED!\"", Game.Show());
			// This is the centre of the 1280x800 screen that Start sets.
			Game.Click(640, 400);
			Until(() => Game.Options().Any(o => o.id == 40));
			Assert.Equal(2, Main.level);
		}

		[Fact]
		public void LosingAiEndsTheStageSavesTheXpAndRetryStartsItAgain()
		{
			Go(1);
			Aim(new Vector3(-8, 0, -6));
			// Up to 120 seconds is allowed, because the idle ninja leaves the robots free to win.
			Until(() => Shown("GAME OVER"), 120);
			Until(() => Game.Options().Any(o => o.id == 11));
			Assert.Contains($"xp={Main.xp}", File.ReadAllLines(PlayerPrefs.FilePath));
			// Keeps the old level so its destruction can be seen. Unity turns a destroyed object
			// false when converted to bool.
			var before = Level;
			Pick(11);
			Until(() => !before && GameObject.Find("GameController"));
			Until(() => Shown("GO!"));
		}

		[Fact]
		public void TheFinalLevelsMainframeStandsUntilItsWaveFallsThenTheEndingPlays()
		{
			Go(9);
			Assert.NotNull(GameObject.Find("mainframeHead"));
			// The final level is expected to spawn a wave of exactly three robots.
			Until(() => Tagged("Enemy").Length == 3);
			Assert.All(Tagged("Enemy"), e => Assert.StartsWith("robotG", e.name));
			// Option 13 is the one that leads to the ending.
			Smite(() => Game.Options().Any(o => o.id == 13));
			Pick(13);
			Until(() => Main.scene == Scenes.Ending);
		}
	}
}
