// The logos, title and menu scenes.
using UnityEngine;
using static FallenWorld.Host.Art;

namespace FallenWorld.Host
{
	public static partial class Scenes
	{
		public static void LogosScene()
		{
			// Only a bare camera and the SCR_logos object.
			MainCamera();
			Obj("logos", null, typeof(SCR_logos));
		}

		public static void TitleScene()
		{
			MainCamera();
			var title = Obj("title", null, typeof(SCR_title)).GetComponent<SCR_title>();
			title.titleObj = Prefab(() => Obj("titleLogo", null, typeof(Renderer)));
			// Backdrop builds four new prefabs on each call, so the title and the credits don't
			// share theirs.
			title.bgObj = Backdrop();
			title.bgTex = Texs("titleBackground", 4);
		}

		/// The four background planes the title and the credits lay out.
		static GameObject[] Backdrop() => new[]
		{
			Prefab(() => Obj("skyline", null, typeof(Renderer))), Prefab(() => Obj("ruins", null, typeof(Renderer))),
			Prefab(() => Obj("haze", null, typeof(Renderer))), Prefab(() => Obj("ground", null, typeof(Renderer))),
		};

		/// <summary>
		/// The menu camera carries SCR_camMenu; SCR_menu gets its own hideout, ninja and ai
		/// prefabs.
		/// </summary>
		public static void MenuScene()
		{
			MainCamera(typeof(SCR_camMenu));
			var menu = Obj("GameController", "GameController", typeof(SCR_menu)).GetComponent<SCR_menu>();
			menu.hideoutObj = Hideout();
			menu.playerObj = Ninja();
			menu.aiObj = Ai();
			menu.levelMarkerObj = Prefab(() => Obj("levelMarker", null, typeof(Renderer), typeof(SCR_levelMarker)));
			menu.mapObj = Prefab(() =>
			{
				var map = Obj("map");
				foreach (var part in new[] { "MESH_map_shadow", "MESH_map_city", "MESH_map_machine" }) Mesh(map, part);
				return map;
			});
			// Nine upgrade textures, matching the nine upgrade slots Boot gives SCR_main.
			menu.upgradeTex = new[] { Tex("upgradeSoldier"), Tex("upgradeTorrentGun"), Tex("upgradeWindBlast"), Tex("upgradeCleave"),
				Tex("upgradePower"), Tex("upgradeSpeed"), Tex("upgradeFortification"), Tex("upgradeMissileStrike"), Tex("upgradePurity") };
			menu.kickstarterTex = Tex("kickstarter");
		}
	}
}
