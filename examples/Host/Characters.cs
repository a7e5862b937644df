// Prefabs shared by several scenes: the ninja with its bones, clips and defences, the ai, the hideout.
using UnityEngine;
using static FallenWorld.Host.Art;

namespace FallenWorld.Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Shared bone path prefix ending in a slash, so appending a bone name gives a full path
		/// for Child; Child reuses bones it finds, so every limb hangs off one spine chain.
		/// </summary>
		const string Spine = "BONE_pelvis/BONE_spine_0/BONE_spine_1/";

		/// <summary>
		/// Anim prefixes each name with ninja_; the clips left out of the once list below (idle,
		/// walk_0, run, skid, lean, walk_1) loop.
		/// </summary>
		static readonly string[] NinjaClips = { "idle", "walk_0", "run", "skid", "slash_1", "slash_2", "place_1", "place_2",
			"windBlast", "intro_0", "intro_1", "pose", "lean", "walk_1", "fall" };

		/// <summary>
		/// Each call runs the builder again and returns a separate prefab, so LevelSetup, MenuScene
		/// and CreditsScene each get their own ninja.
		/// </summary>
		static GameObject Ninja() => Prefab(() =>
		{
			var n = Obj("ninja", "Player");
			var setup = n.AddComponent<SCR_ninjaSetup>();
			n.AddComponent<SCR_ninjaAnim>();
			var control = n.AddComponent<SCR_ninjaControl>();
			Anim(n, "ninja_", NinjaClips, new[] { "slash_1", "slash_2", "place_1", "place_2", "windBlast", "intro_0", "intro_1", "pose", "fall" });
			Sound(n, "SND_ninja", 2);

			// Mesh makes the child by path and gives it a Renderer with one blank material; Sound
			// then adds a second component set to that same body object.
			var body = Mesh(n, "MESH_body");
			Sound(body, "SND_ninjaBody", 2);
			body.AddComponent<SCR_flasher>().flashTex = Tex("ninjaFlash");
			Mesh(n, "MESH_trenchCoat");
			Mesh(n, Spine + "BONE_neck/MESH_eyes");
			Sound(Child(n, Spine + "BONE_coat_0"), "SND_coat", 1);
			Mesh(n, Spine + "MESH_katanaSheathed");
			// Goes through the shared spine down the left arm; every bone on the way is created
			// the first time a path names it.
			var hand = Child(n, Spine + "BONE_armUpper_L/BONE_armLower_L/BONE_hand_L");
			Sound(hand, "SND_place", 2);
			// The shimmer emitter is built with emitting switched off.
			Particles(Child(hand, "shimmer")).emit = false;
			var katana = Mesh(n, Spine + "BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/MESH_katana");
			katana.AddComponent<SCR_katana>();
			Sound(katana, "SND_slash", 2);
			Mesh(katana, "katanaGlow");
			// These two coat bones hang straight off the ninja root, unlike BONE_coat_0, which
			// sits under the spine.
			Child(n, "BONE_coat_1");
			Child(n, "BONE_coat_2");
			foreach (var side in new[] { "L", "R" })
			{
				// Each foot gets its own dust prefab, since the builder runs again on every pass
				// of the loop.
				var foot = Child(n, "BONE_footControl_" + side);
				Sound(foot, "SND_footStep", 2);
				foot.AddComponent<SCR_footCollider>().dustObj = Prefab(() => Effect("dust"));
			}
			Sound(Child(n, "SND_slashHit"), "SND_slashHit", 3);
			Sound(Child(n, "SND_voice"), "SND_voice", 3);

			// A prefab nested in a prefab: the holder's builder makes the orb prefab it hands on.
			setup.powerOrbHolderObj = Prefab(() =>
			{
				var holder = Obj("powerOrbHolder", null, typeof(SCR_powerOrbHolder));
				holder.GetComponent<SCR_powerOrbHolder>().orbObj = Prefab(() =>
				{
					var orb = Obj("powerOrb", null, typeof(Renderer));
					var anim = orb.AddComponent<SCR_animated>();
					// The three SCR_animated arrays run parallel, one entry per animation: offsets
					// 0, 4 and 8, each four frames long, cover frames 0 to 11 of the 4 by 4 sheet.
					anim.rowSize = new Vector2(4, 4);
					anim.animSpeed = new float[] { 20, 20, 20 };
					anim.frameLimit = new[] { 4, 4, 4 };
					anim.animOffset = new[] { 0, 4, 8 };
					anim.loop = new[] { 1, 100, -1 };
					orb.AddComponent<SCR_powerOrb>();
					return orb;
				});
				return holder;
			});
			setup.spotLightObj = Prefab(() => Obj("spotLight", null, typeof(Renderer)));
			setup.spotLightDimTex = Tex("spotLightDim");
			setup.texBody = Tex("ninjaBody");
			setup.texCoat = Tex("ninjaCoat");
			setup.texKatana = Tex("katana");
			setup.moveIconObj = Prefab(() => Obj("moveIcon", null, typeof(Renderer), typeof(SCR_moveIcon)));

			// Kept in the same order as SCR_input's defence icons in Boot: soldier, torrent gun,
			// wind blast.
			control.defenceObj = new[] { Soldier(), TorrentGun(), WindBlast() };
			control.trailObj = Trail();
			control.hitSparkObj = new[] { Prefab(() => Effect("hitSpark")), Prefab(() => Effect("hitSparkLight")) };
			return n;
		});

		/// <summary>
		/// Shared by the ninja and the melee enemies (types 1, 3 and 6); each call returns a new
		/// prefab.
		/// </summary>
		static GameObject Trail() => Prefab(() => Obj("trail", null, typeof(TrailRenderer), typeof(SCR_attackTrail)));

		static readonly string[] SoldierClips = { "idle_0", "aim_0", "fire_0", "hurt_0", "idle_1", "aim_1", "fire_1", "hurt_1",
			"death", "deathLoop", "fall", "land", "csIdle", "csChat", "csChatLoop", "csLook", "csReady", "csWalk" };

		static GameObject Soldier() => Prefab(() =>
		{
			// Tagged Defence, so Game.Show lists it and reports alive or down from its
			// SCR_defence.
			var s = Obj("soldier", "Defence", typeof(SCR_defence), typeof(SCR_enemyTarget), typeof(SCR_shaker));
			var soldier = s.AddComponent<SCR_soldier>();
			soldier.alphaMat = new Material { name = "soldierAlpha" };
			soldier.gunShotObj = GunShot();
			var d = s.GetComponent<SCR_defence>();
			d.radius = 0.3f;
			d.yMiddle = 0.5f;
			var setup = s.AddComponent<SCR_defenceSetup>();
			setup.defenceTex = Tex("soldier");
			setup.defenceMat = new Material { name = "soldier" };
			setup.spawnEffectObj = Prefab(() => Effect("soldierSpawn"));
			Sound(s, "SND_soldierSpawn", 1);
			Anim(s, "soldier_", SoldierClips, new[] { "fire_0", "fire_1", "hurt_0", "hurt_1", "death", "fall", "land" },
				"csWalk:footStep:0@0.25", "csWalk:footStep:1@0.75");
			var body = Mesh(s, "MESH_body");
			body.AddComponent<SCR_flasher>().flashTex = Tex("soldierFlash");
			Sound(body, "SND_soldierStep", 2);
			// Child builds the whole arm chain, and the stack ends up named muzzleFlare. Its
			// voices are therefore muzzleFlare_0 and muzzleFlare_1, each with clips muzzleFlare0
			// and muzzleFlare1.
			SoundStack(s, "BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/muzzleFlare", 2, 2);
			return s;
		});

		/// <summary>
		/// Used both as the soldier's shot and as the projectile of type 2 enemies.
		/// </summary>
		static GameObject GunShot() => Prefab(() =>
		{
			var g = Obj("gunShot", null, typeof(Renderer), typeof(SCR_gunShot));
			Particles(Child(g, "shotBlast"));
			Particles(Child(g, "hitSpark"));
			return g;
		});

		static GameObject TorrentGun() => Prefab(() =>
		{
			// The torrent gun gets the widest radius of the defences built here: 0.4, against the
			// soldier's 0.3.
			var t = Obj("torrentGun", "Defence", typeof(SCR_defence), typeof(SCR_shaker));
			t.GetComponent<SCR_defence>().radius = 0.4f;
			t.AddComponent<SCR_defenceSetup>().defenceTex = Tex("torrentGun");
			Sound(t, "SND_torrent", 1);
			t.AddComponent<SCR_torrentGun>().torrentBeamObj = TorrentBeam();
			Mesh(t, "MESH_torrentGun");
			Mesh(t, "form");
			var turret = Child(t, "BONE_turret");
			Sound(turret, "SND_turret", 1);
			// Both turret emitters start with emitting switched off.
			Particles(Child(turret, "spark")).emit = false;
			Particles(Child(turret, "smoke")).emit = false;
			return t;
		});

		static GameObject TorrentBeam() => Prefab(() =>
		{
			var b = Obj("torrentBeam", null, typeof(SCR_torrentBeam));
			// Makes BONE_0 to BONE_3 as flat siblings; the spark path below finds the existing
			// BONE_3 rather than making a second one.
			for (int i = 0; i < 4; i++) Child(b, "BONE_" + i);
			Particles(Child(b, "BONE_3/spark"));
			// The beam's mesh gets two blank materials rather than one.
			Mesh(b, "MESH_torrentBeam", 2);
			return b;
		});

		static GameObject WindBlast() => Prefab(() =>
		{
			var w = Obj("windBlast");
			var blast = w.AddComponent<SCR_windBlast>();
			Sound(w, "SND_windBlast", 1);
			Sound(Child(w, "impact"), "SND_windImpact", 1);
			blast.windBlastCurveObj = Prefab(() => Obj("windBlastCurve", null, typeof(Renderer), typeof(SCR_windBlastCurve)));
			// Two effect prefabs: windRing with an extra ParticleAnimator, and plain windDust.
			blast.windBlastEffectObj = new[]
			{
				Prefab(() => { var e = Effect("windRing"); e.AddComponent<ParticleAnimator>(); return e; }),
				Prefab(() => Effect("windDust")),
			};
			return w;
		});

		/// <summary>
		/// Anim prefixes each name with ai_; clips missing from the once list loop.
		/// </summary>
		static readonly string[] AiClips = { "idle", "run", "look", "shock", "cower", "scared", "death", "deathLoop", "summon", "cheer",
			"cheerLoop", "sit", "walk", "upload", "uploadLoop", "fall" };

		static GameObject Ai() => Prefab(() =>
		{
			var a = Obj("ai", "Defence", typeof(SCR_defence), typeof(SCR_enemyTarget));
			a.GetComponent<SCR_defence>().radius = 0.3f;
			a.GetComponent<SCR_defence>().yMiddle = 0.5f;
			a.AddComponent<SCR_defenceSetup>().defenceTex = Tex("ai");
			a.AddComponent<SCR_ai>().mouthTex = Tex("aiMouth");
			Sound(a, "SND_aiHit", 1);
			// Footstep events go on both the run and walk clips, at a quarter and three quarters
			// of the clip's one-second length.
			Anim(a, "ai_", AiClips, new[] { "look", "shock", "death", "summon", "cheer", "upload", "fall" },
				"run:footStep:0@0.25", "run:footStep:1@0.75", "walk:footStep:0@0.25", "walk:footStep:1@0.75");
			var body = Mesh(a, "MESH_body");
			Sound(body, "SND_aiStep", 2);
			body.AddComponent<SCR_flasher>().flashTex = Tex("aiFlash");
			Mesh(a, Spine + "BONE_head/MESH_eyes");
			Mesh(a, Spine + "BONE_head/MESH_mouth");
			// The left hand bone is made with no components on it.
			Child(a, Spine + "BONE_armUpper_L/BONE_armLower_L/BONE_hand_L");
			return a;
		});

		static GameObject Hideout() => Prefab(() =>
		{
			var h = Obj("hideout", null, typeof(SCR_hideout));
			// Ten blank textures, named hideout0 to hideout9.
			h.GetComponent<SCR_hideout>().tex = Texs("hideout", 10);
			Sound(h, "SND_door", 1);
			// The main hideout mesh gets five blank materials; the listed parts below get one
			// each.
			Mesh(h, "MESH_HO_main", 5);
			foreach (var part in new[] { "MESH_doorLeft_0", "MESH_doorRight_0", "MESH_doorLeft_1", "MESH_doorRight_1", "MESH_HO_light",
				"MESH_HO_box", "MESH_HO_gun", "MESH_HO_shelf", "MESH_HO_document", "MESH_HO_pipe" })
				Mesh(h, part);
			// A separate light object with SCR_light; MESH_HO_light above is only a mesh.
			Child(h, "HO_light", typeof(Light), typeof(SCR_light));
			return h;
		});
	}
}
