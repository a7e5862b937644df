// The intro and ending cutscenes and the credits.
using UnityEngine;
using static FallenWorld.Host.Art;

namespace FallenWorld.Host
{
	public static partial class Scenes
	{
		/// The camera the cutscenes move and shake.
		static void CutsceneCamera() => MainCamera(typeof(SCR_shaker)).GetComponent<SCR_shaker>().shakeScale = 0.1f;

		/// <summary>
		/// Shared by IntroScene and EndingScene: a shaking camera and a GameController holding
		/// SCR_cutscene of the given type. The same SCR_levelSetup fields the stage uses are filled
		/// in through LevelSetup.
		/// </summary>
		static SCR_cutscene Cutscene(int type)
		{
			CutsceneCamera();
			var gc = Obj("GameController", "GameController");
			var cutscene = gc.AddComponent<SCR_cutscene>();
			cutscene.type = type;
			Sound(gc, "SND_cutscene", 1);
			LevelSetup(gc.AddComponent<SCR_levelSetup>());
			return cutscene;
		}

		public static void IntroScene()
		{
			var cutscene = Cutscene(1);
			// The intro gets the hideout and a soldier as its effect prefabs.
			cutscene.effectObj = new[] { Hideout(), Soldier() };
			SoundStack(cutscene.gameObject, "FX_alarm", 2, 2);
		}

		public static void EndingScene()
		{
			// Registers the terrain models under their Resources names, as StageScene does, before
			// the cutscene's level setup is built.
			TerrainPieces();
			var cutscene = Cutscene(0);
			cutscene.effectObj = new[] { TorrentBeam() };
			// Reaches the SCR_levelSetup that Cutscene added to the same GameController.
			cutscene.GetComponent<SCR_levelSetup>().mainframeObj = Mainframe();
			SoundStack(cutscene.gameObject, "FX_upload", 2, 2);
			SoundStack(cutscene.gameObject, "FX_destruct", 2, 2);
			// Loose scene objects made with emitting switched off.
			Particles(Obj("uploadGlow")).emit = false;
			Particles(Obj("miniExplosions", null, typeof(Renderer))).emit = false;
			var fireWave = Obj("fireWave", null, typeof(Renderer));
			// The fire wave is built with its renderer hidden.
			fireWave.renderer.enabled = false;
			Sound(fireWave, "SND_fireWave", 1);
			Particles(Obj("fireWaveShock")).emit = false;
			Particles(Obj("shineBeam")).emit = false;
		}

		public static void CreditsScene()
		{
			MainCamera();
			// SCR_credits gets its own ninja, ai and backdrop prefabs, made fresh by these calls.
			var credits = Obj("credits", null, typeof(SCR_credits)).GetComponent<SCR_credits>();
			credits.playerObj = Ninja();
			credits.aiObj = Ai();
			credits.bgObj = Backdrop();
			credits.bgTex = Texs("creditsBackground", 4);
			// The road prefab has two meshed children, r0 and r1.
			credits.roadObj = Prefab(() =>
			{
				var road = Obj("road");
				Mesh(road, "r0");
				Mesh(road, "r1");
				return road;
			});
			credits.roadTex = Tex("road");
		}
	}
}
