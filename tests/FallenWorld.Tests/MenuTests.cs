/*
 * Tests the title and main-menu flow on a fresh temporary save each time, stepping frames until
 * texts or options appear. The save tests write or read the key=value lines of the save file
 * directly and call Restart, so values are checked as the next run loads them. Other tests cover
 * scene changes waiting for the fade, layout after a resize, clicks that miss every option, and
 * link options whose output is captured from the console.
 */
using System;
using System.IO;
using System.Linq;
using FallenWorld.Host;
using UnityEngine;
using Xunit;
using static FallenWorld.Tests.Play;

namespace FallenWorld.Tests
{
	public class MenuTests
	{
		[Fact]
		public void EmptySaveGetsTheDefaultsAndASecondStartLoadsTheSave()
		{
			// No save file is written before this start, so the game must create one with its
			// defaults.
			Start();
			Game.Frame();
			var saved = File.ReadAllLines(PlayerPrefs.FilePath);
			Assert.Contains("levelsUnlocked=1", saved);
			Assert.Contains("u8=0", saved);
			Assert.Contains("controlType=0", saved);

			// The keys are written one per line, in the same form the game saves, and are loaded
			// by Restart.
			File.WriteAllText(PlayerPrefs.FilePath, "progress=10\nlevel=4\nlevelsUnlocked=5\nlevelsUnlockedHard=2\nxp=1200\nu3=2\nsoundState=1\ncontrolType=1\ndifficulty=1");
			Restart();
			Assert.Equal((10, 4, 5, 2, 1200, 2), (Main.progress, Main.level, Main.levelsUnlocked, Main.levelsUnlockedHard, Main.xp, Main.upgrade[3]));
			Assert.Equal((1, 1, 1), (Main.soundState, Main.controlType, Main.difficulty));
			// soundState 1 turns the music off; the options screen labels this setting "FX On /
			// Music Off".
			Assert.False(Main.musOn);
		}

		[Fact]
		public void LogosShowInTurnAClickSkipsOneAndTheTitleFollows()
		{
			Start();
			Until(() => Shown("Produced by"));
			// Any click skips the current logo.
			Game.Click(10, 10);
			Until(() => Shown("Developed by"), 1);
			Assert.False(Shown("Produced by"));
			ToTitle();
			Assert.Equal(Scenes.Title, Main.scene);
		}

		[Fact]
		public void ANewSceneLoadsOnlyOnceTheScreenHasFaded()
		{
			Start();
			ToMenu();
			Main.gotoScene = Scenes.Title;
			Main.fadeOut(0);
			// After a single frame the old scene must still be there, because loading waits for
			// the fade to finish.
			Game.Frame();
			Assert.NotNull(GameObject.FindWithTag("GameController"));
			Until(() => GameObject.FindWithTag("GameController") == null, 1);
			Assert.Equal(Scenes.Title, Main.scene);
		}

		[Fact]
		public void ClickingTheTitleOpensTheMainMenu()
		{
			Start();
			ToMenu();
			Assert.True(Shown("MAIN MENU"));
			// Checks the exact ids in their order, not just the count.
			Assert.Equal(new[] { 39, 32, 301, 42, 300 }, Game.Options().Select(o => o.id));
		}

		[Fact]
		public void OptionsAreSavedAndFoundAtTheNextStart()
		{
			Start("progress=10 level=1 levelsUnlocked=3 levelsUnlockedHard=1");
			ToMenu();
			Pick(32);
			Until(() => Shown("OPTIONS"));
			// Options 25, 26 and 27 each move one setting forward by one step, and 41 returns to
			// the menu.
			Pick(25);
			Until(() => Shown("Control Type B"), 1);
			Pick(26);
			Until(() => Shown("FX On / Music Off"), 1);
			Pick(27);
			Until(() => Shown("Hard Mode"), 1);
			Pick(41);
			Until(() => Shown("MAIN MENU"));

			Restart();
			Assert.Equal((1, 1, 1), (Main.controlType, Main.soundState, Main.difficulty));
		}

		[Fact]
		public void WipingTheSaveGoesBackToTheTitleWithTheDefaults()
		{
			Start("progress=10 level=5 levelsUnlocked=6 levelsUnlockedHard=1 xp=900 u0=3");
			ToMenu();
			Pick(32);
			// Option 33 opens the wipe screen, and option 34 confirms it.
			Pick(33);
			Until(() => Shown("WIPE DATA"));
			Pick(34);
			ToTitle();
			Restart();
			// The defaults are level 1 with one level unlocked, and progress, XP and upgrades at
			// 0.
			Assert.Equal((0, 1, 1, 0, 0), (Main.progress, Main.level, Main.levelsUnlocked, Main.xp, Main.upgrade[0]));
		}

		[Fact]
		public void LinksPrintTheirText()
		{
			Start();
			ToMenu();
			// Console output is redirected so the link options' output can be checked. The finally
			// block restores the console even if Pick times out.
			var output = new StringWriter();
			var console = Console.Out;
			Console.SetOut(output);
			try
			{
				Pick(301);
				Pick(300);
			}
			finally { Console.SetOut(console); }
			// The links are checked as window.open calls printed to the console, not as pages
			// opened.
			Assert.Contains("window.open('http://studio.example','_blank')", output.ToString());
			Assert.Contains("window.open('https://store.example/app/fallen-world','_blank')", output.ToString());
		}

		[Fact]
		public void AClickWithNoOptionUnderThePointerDoesNothing()
		{
			Start();
			ToMenu();
			Game.Wait(0.5f);
			// This point is taken to lie outside every option, so the menu and its five options
			// must stay unchanged.
			Game.Click(300, 600);
			Game.Wait(1);
			Assert.True(Shown("MAIN MENU"));
			Assert.Equal(5, Game.Options().Count);
		}

		[Fact]
		public void ResizingLaysTheTextsAndOptionsOutAgain()
		{
			Start();
			ToMenu();
			// At 640x400 the title's scale must be 0.22 * 400 / 640 = 0.1375, and an option must
			// be 200 pixels wide.
			Game.Size(640, 400);
			Game.Frame();
			var title = GameObject.FindGameObjectsWithTag("Text").First(t => t.GetComponent<GUIText>().text == "MAIN MENU");
			Assert.Equal(0.22f * 400 / 640, title.transform.localScale.x, 3);
			var options = GameObject.FindGameObjectsWithTag("Option").First().GetComponent<GUITexture>();
			Assert.Equal(200, options.pixelInset.width, 1);
			// The options must still respond to clicks after the layout changes.
			Pick(32);
			Until(() => Shown("OPTIONS"));
		}
	}
}
