/*
 * Tests the level-select map and the upgrade screen, both reached from the main menu through
 * option 30, with option 45 for upgrades. Arrow finds the two arrow options and sorts them by
 * screen x, and Step clicks one and then waits so the selection settles. The level tests check
 * that stepping stops at the last unlocked level for the current mode. The upgrade tests restart
 * the program to prove that a purchase reached the save file.
 */
using System.Linq;
using FallenWorld.Host;
using UnityEngine;
using Xunit;
using static FallenWorld.Tests.Play;

namespace FallenWorld.Tests
{
	public class LevelSelectTests
	{
		/// <summary>
		/// First throws if no marker has that id.
		/// </summary>
		static SCR_levelMarker Marker(int id) => Object.FindObjectsOfType(typeof(SCR_levelMarker)).Cast<SCR_levelMarker>().First(m => m.id == id);
		/// <summary>
		/// Among the objects that move on the map, the one that also animates as the ninja is the
		/// map's ninja.
		/// </summary>
		static Transform MapNinja => Object.FindObjectsOfType(typeof(SCR_mapMovement)).Cast<SCR_mapMovement>().First(m => m.GetComponent<SCR_ninjaAnim>()).transform;
		/// <summary>
		/// The arrows are sorted by x, so a negative dir picks the left one and any other value
		/// picks the right one.
		/// </summary>
		static Vector2 Arrow(int dir) => Game.Options().Where(o => o.id == 50).OrderBy(o => o.at.x).ElementAt(dir < 0 ? 0 : 1).at;

		static void ToLevelSelect(string save)
		{
			Start(save);
			ToMenu();
			Pick(30);
			// Waits until both arrows exist, then pauses briefly before any click.
			Until(() => Game.Options().Count(o => o.id == 50) == 2);
			Game.Wait(0.5f);
		}

		static void Step(int dir)
		{
			var at = Arrow(dir);
			Game.Click(at.x, at.y);
			Game.Wait(0.5f);
		}

		[Fact]
		public void ArrowsStepThroughTheUnlockedLevelsTheMapFollowsAndPlayLoadsTheStage()
		{
			ToLevelSelect("progress=1 level=1 levelsUnlocked=3 levelsUnlockedHard=1");
			// Three right steps from level 1 with three levels unlocked go 1, 2, 3 and then stay
			// at 3.
			Step(1);
			Step(1);
			Step(1);
			Assert.Equal(3, Main.level);
			Assert.True(Shown("STAGE  3") && Shown("EASTERN DISTRICT"));
			// Gives the map ninja time to walk to the new marker.
			Game.Wait(1.5f);
			Assert.Equal(Marker(3).transform.position.x, MapNinja.position.x, 1);
			// The selected marker is drawn larger than its neighbour.
			Assert.True(Marker(3).transform.localScale.x > Marker(2).transform.localScale.x);
			Step(-1);
			Assert.Equal(2, Main.level);
			Pick(40);
			Until(() => Main.scene == Scenes.Stage);
			Assert.Equal(2, Main.level);
		}

		[Fact]
		public void HardModeCountsItsOwnUnlockedLevels()
		{
			ToLevelSelect("progress=10 level=1 levelsUnlocked=5 levelsUnlockedHard=2 difficulty=1");
			// In hard mode with two hard levels unlocked, two steps from level 1 stop at level 2,
			// even though five normal levels are unlocked.
			Step(1);
			Step(1);
			Assert.Equal(2, Main.level);
			Color Tint(int id) => Marker(id).renderer.material.GetColor("_TintColor");
			// Markers 4 and 9 both lie beyond the hard unlock count and share a tint. Marker 1 is
			// inside that count and marker 3 is not, and their tints differ.
			Assert.Equal(Tint(4).r, Tint(9).r);
			Assert.NotEqual(Tint(1).b, Tint(3).b);
		}

		static void ToUpgrades(string save)
		{
			Start(save);
			ToMenu();
			Pick(30);
			Pick(45);
			Until(() => Shown("Page  1 / 3"));
		}

		[Fact]
		public void BuyingAnUpgradeTakesItsCostAndIsSaved()
		{
			ToUpgrades("progress=1 level=1 levelsUnlocked=1 xp=5000 u0=1");
			Pick(100);
			Until(() => Shown("Confirm Upgrade?"));
			Pick(60);
			Until(() => Shown("Upgraded!"));
			Restart();
			// Buying from u0=1 with 5000 XP leaves 2000 XP and u0=2, so that step cost 3000. Both
			// values are read back after a restart.
			Assert.Equal((2000, 2), (Main.xp, Main.upgrade[0]));
		}

		[Fact]
		public void RefusingAnUpgradeLeavesTheXpAndTheLevel()
		{
			ToUpgrades("progress=1 level=1 levelsUnlocked=1 xp=5000");
			// Option 101 starts the purchase and 61 refuses it.
			Pick(101);
			Pick(61);
			Until(() => Game.Options().Any(o => o.id == 100));
			Assert.Equal((5000, 0), (Main.xp, Main.upgrade[1]));
		}

		[Fact]
		public void AnUpgradeTheXpDoesNotCoverOrAtTheTopCannotBeBought()
		{
			ToUpgrades("progress=1 level=1 levelsUnlocked=1 xp=900 u2=6");
			// Option 100 is tried with 900 XP and option 102 is tried at u2=6. Neither opens the
			// confirmation, and nothing changes.
			Pick(100);
			Pick(102);
			Assert.False(Shown("Confirm Upgrade?"));
			Assert.Equal((900, 0, 6), (Main.xp, Main.upgrade[0], Main.upgrade[2]));
		}

		[Fact]
		public void CheatUnlocksEveryLevelGivesXpAndReturnsToTheTitle()
		{
			// The cheat start exposes option 305, which sets every unlock count to 9 and XP to
			// 9,000,000.
			Start(cheat: true);
			ToMenu();
			Pick(305);
			ToTitle();
			Assert.Equal((9, 9, 9000000), (Main.levelsUnlocked, Main.levelsUnlockedHard, Main.xp));
		}
	}
}
