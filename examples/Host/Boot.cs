// The boot scene: the persistent Main object with its scripts, sounds, GUI prefabs and inspector values.
using UnityEngine;
using static FallenWorld.Host.Art;

namespace FallenWorld.Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Scene indices, with Stage at 1 and Logos at 7. Game's builders dictionary keys its scene
		/// builders by these numbers, so a scene needs both a constant here and an entry there
		/// before Engine.SceneLoader can build it.
		/// </summary>
		public const int Stage = 1, Menu = 2, Title = 3, Ending = 4, Credits = 5, Intro = 6, Logos = 7;

		/// <summary>
		/// Builds the persistent boot scene: a bare camera and the Main object, which carries the
		/// game-wide scripts, sounds and GUI prefabs; cheat comes from the --cheat argument.
		/// </summary>
		public static void Boot(bool cheat)
		{
			MainCamera();
			var main = Obj("Main", "Main");
			var m = main.AddComponent<SCR_main>();
			m.levelTotal = 9;
			m.gotoScene = Logos;
			m.cheatOn = cheat;
			m.iOSIconOn = true;
			// Both arrays start zeroed; the nine upgrade slots line up with the nine upgrade
			// textures MenuScene hands to SCR_menu.
			m.infoReady = new int[4];
			m.upgrade = new int[9];
			m.shadowObj = Prefab(() => Obj("shadow", null, typeof(Renderer), typeof(SCR_shadow)));

			var gui = main.AddComponent<SCR_gui>();
			gui.optionObj = Prefab(() => Obj("option", "Option", typeof(GUITexture), typeof(SCR_option)));
			gui.textBoxObj = Prefab(() => Obj("textBox", "TextBox", typeof(GUITexture), typeof(SCR_textBox)));
			gui.screenFlashObj = Prefab(() => Obj("screenFlash", null, typeof(GUITexture), typeof(SCR_screenFlash)));
			gui.toonTex = Tex("toonShade");
			gui.optionTex = new[] { Tex("option"), Tex("arrowLeft"), Tex("arrowRight"), Tex("logoDeveloper"), Tex("logoPublisher") };
			// The second text prefab carries a child GUIText named shadow; Game.VisibleTexts drops
			// any GUIText whose parent has a GUIText, so only the main line is reported.
			gui.textObj = new[]
			{
				Prefab(() => Obj("text", "Text", typeof(GUIText), typeof(SCR_text))),
				Prefab(() =>
				{
					var t = Obj("text", "Text", typeof(GUIText), typeof(SCR_text));
					Child(t, "shadow", typeof(GUIText));
					return t;
				}),
			};
			// Parallel to textShadowColour: three entries each, paired by index.
			gui.textColour = new[] { new Color(1, 1, 1, 1), new Color(1, 0.85f, 0.3f, 1), new Color(1, 0.2f, 0.2f, 1) };
			gui.textShadowColour = new[] { new Color(0, 0, 0, 1), new Color(0.3f, 0.2f, 0, 1), new Color(0.3f, 0, 0, 1) };

			main.AddComponent<SCR_input>().defenceIconTex = new[] { Tex("iconSoldier"), Tex("iconTorrentGun"), Tex("iconWindBlast") };
			main.AddComponent<SCR_script>();
			main.AddComponent<SCR_music>().musicListObj = Prefab(() =>
			{
				var list = Obj("musicList", null, typeof(SCR_musicList));
				list.GetComponent<SCR_musicList>().music = new[]
				{
					new AudioClip { name = "menu theme" }, new AudioClip { name = "stage theme 1" },
					new AudioClip { name = "stage theme 2" }, new AudioClip { name = "stage theme 3" },
				};
				return list;
			});
			main.AddComponent<AudioSource>();
			SoundStack(main, "SND_menu", 3, 6);
			Sound(Child(main, "SND_text"), "SND_text", 2);
			// GUIText positions are viewport fractions; Game.Pixel scales them, so at 800x600 this
			// sits near pixel (8, 12).
			var fps = Child(main, "FPS", typeof(GUIText), typeof(SCR_FPS));
			fps.transform.position = new Vector3(0.01f, 0.02f, 0);
		}

		/// The scene's camera, tagged MainCamera.
		static GameObject MainCamera(params System.Type[] scripts)
		{
			// Tagged MainCamera so Camera.main, which Game.OnScreen uses, finds it.
			var cam = Obj("MainCamera", "MainCamera", typeof(Camera));
			foreach (var s in scripts) cam.AddComponent(s);
			return cam;
		}
	}
}
