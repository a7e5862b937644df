// The stage scene: the GameController with the level, its setup and the enemy spawner, the gameplay camera,
// and every prefab they instantiate, with the terrain pieces SCR_terrain loads through Resources.
using System.Linq;
using UnityEngine;
using static FallenWorld.Host.Art;

namespace FallenWorld.Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// COL is the collision piece; the other six match the terrain prefab's children.
		/// </summary>
		static readonly string[] TerrainParts = { "COL", "edge", "ground", "elevated", "road", "shadow", "block" };

		public static void StageScene()
		{
			// The gameplay camera gets SCR_cam, SCR_camData and SCR_shaker.
			var cam = MainCamera(typeof(SCR_cam), typeof(SCR_camData), typeof(SCR_shaker));
			cam.GetComponent<SCR_shaker>().shakeScale = 0.1f;
			TerrainPieces();
			var gc = Obj("GameController", "GameController");
			var level = gc.AddComponent<SCR_level>();
			var setup = gc.AddComponent<SCR_levelSetup>();
			var spawner = gc.AddComponent<SCR_enemySpawner>();

			level.pointsObj = Prefab(() => Obj("points", null, typeof(GUIText), typeof(SCR_points)));
			level.missileObj = Missile();
			level.soldierTex = new[] { Tex("soldier"), Tex("soldierHurt") };
			level.pauseButtonTex = new[] { Tex("pause"), Tex("play") };

			// LevelSetup fills the fields shared with the cutscenes; the dome and mainframe are
			// only added here.
			LevelSetup(setup);
			setup.domeObj = Dome();
			setup.mainframeObj = Mainframe();

			spawner.camDynamicObj = CamDynamic();
			// Seven enemy prefabs with the array index equal to the type: robotA at 0 through
			// robotG at 6.
			spawner.enemyObj = Enumerable.Range(0, 7).Select(Enemy).ToArray();
			// Seven textures, robot0 to robot6, one per enemy type.
			spawner.enemyTex = Texs("robot", 7);
			spawner.explodeObj = new[]
			{
				Prefab(() => Obj("scrapMetal", null, typeof(MeshFilter), typeof(Renderer), typeof(Rigidbody), typeof(SCR_scrapMetal))),
				Prefab(() => Effect("explosion")), Prefab(() => Effect("explosionSmoke")), Prefab(() => Effect("blast")),
			};
			// Two flat scrap squares, one unit across.
			spawner.scrapMesh = new[] { Quad("scrap0", 0.5f), Quad("scrap1", 0.5f) };
			spawner.scrapTex = Tex("scrap");
			spawner.katanaTex = Tex("katanaLoose");
			spawner.impactObj = Prefab(() => Effect("impact"));
			// Makes its own object, apart from the GameController.
			TerrainGenerator();
			// Each sound becomes a stack on the GameController with two voices of two clips.
			foreach (var snd in new[] { "enemyExplode", "enemyDefeat", "impactLight", "impactMedium", "impactHeavy", "robotShotLight",
				"enemySlash", "enemySlashHit", "enemyGunShot", "flame", "electricShock", "robotCry_0", "robotCry_1", "robotCry_2", "robotCry_3" })
				SoundStack(gc, "SND_" + snd, 2, 2);
		}

		/// What SCR_levelSetup hands on: the terrain, the characters, sky, light and the level textures.
		static void LevelSetup(SCR_levelSetup setup)
		{
			setup.terrainObj = Prefab(() =>
			{
				// Layer 8 with a MeshCollider on the root. The six visual parts become children,
				// and no child is made for COL.
				var t = Obj("terrain", null, typeof(MeshCollider), typeof(SCR_terrain));
				t.layer = 8;
				foreach (var part in new[] { "edge", "ground", "elevated", "road", "shadow", "block" })
					Child(t, part, typeof(MeshFilter), typeof(Renderer));
				return t;
			});
			setup.playerObj = Ninja();
			setup.aiObj = Ai();
			// The second sky prefab is a skyDome skinned with two blank materials.
			setup.skyObj = new[] { Prefab(() => Obj("sky", null, typeof(Renderer))), Prefab(() => Skin(Obj("skyDome"), 2)) };
			setup.distantObj = Prefab(() => Obj("distant", null, typeof(Renderer)));
			setup.lightObj = Prefab(() => Obj("light", null, typeof(Light), typeof(SCR_light)));
			// Ten textures per set, matching the ten terrain sets TerrainPieces registers.
			setup.edgeTex = Texs("edge", 10);
			setup.groundTex = Texs("ground", 10);
			setup.elevatedTex = Texs("elevated", 10);
			setup.blockTex = Texs("block", 10);
			setup.roadTex = Texs("road", 10);
			setup.distantTex = Texs("distant", 10);
			setup.skyTex = Texs("sky", 10);
		}

		/// Each level's terrain models for Resources.Load: flat squares, the collision one wider than the spawn points.
		static void TerrainPieces()
		{
			// Registers 10 sets of 7 parts, 70 models in all, named terrain00_COL through
			// terrain09_block.
			for (int n = 0; n < 10; n++)
				foreach (var part in TerrainParts)
				{
					string name = "terrain0" + n + "_" + part;
					// name is declared inside the loop, so each builder keeps its own name and
					// part.
					var model = Prefab(() =>
					{
						var m = Obj(name);
						// The collision square has half 4 (8 across) and the others half 3 (6
						// across); the child mesh object takes the model's own name.
						Child(m, name, typeof(MeshFilter)).GetComponent<MeshFilter>().mesh = Quad(name, part == "COL" ? 4 : 3);
						return m;
					});
					// Registered under Mesh/ plus the name, for example Mesh/terrain03_road.
					Resources.Add("Mesh/" + name, model);
				}
		}

		/// The tile-based terrain builder SCR_level turns to when its debug level is set, with blank tile meshes.
		static void TerrainGenerator()
		{
			// SCR_mapData and SCR_terrainGenerator share one object.
			var g = Obj("terrainGenerator", null, typeof(SCR_mapData)).AddComponent<SCR_terrainGenerator>();
			// Upright squares with half 0.5: one unit across and standing in the XY plane.
			Mesh[] Tiles(string name, int count) => Enumerable.Range(0, count).Select(i => Quad(name + i, 0.5f, true)).ToArray();
			g.meshCol_Flat = Tiles("colFlat", 3);
			g.meshCol_Edge = Tiles("colEdge", 3);
			g.mesh_Flat = Tiles("flat", 2);
			g.mesh_Edge = Tiles("edge", 4);
			g.mesh_EdgeCliff = Tiles("edgeCliff", 3);
			g.mesh_ElevatedCliff = Tiles("elevatedCliff", 3);
			g.mesh_Road_0 = Tiles("road0_", 7);
			g.mesh_Road_1 = Tiles("road1_", 7);
			g.mesh_Shadow = Tiles("shadow", 4);
			g.meshCol_Block = Tiles("colBlock", 2);
			g.mesh_Block = Tiles("block", 2);
			g.mesh_BlockShadow = Tiles("blockShadow", 2);
			g.mesh_Tower = Tiles("tower", 2);
			g.mesh_TowerShadow = Tiles("towerShadow", 2);
		}

		static GameObject Dome() => Prefab(() =>
		{
			var d = Obj("dome", "Defence", typeof(SCR_defence), typeof(SCR_dome));
			// The dome's SCR_enemyTarget starts targetable.
			d.AddComponent<SCR_enemyTarget>().targetable = true;
			Sound(d, "SND_dome", 2);
			// The dome explosion lasts 1 second instead of the 0.3 default and carries its own
			// sound.
			d.GetComponent<SCR_dome>().explodeObj = Prefab(() => { var e = Effect("domeExplosion", 1); Sound(e, "SND_domeExplode", 1); return e; });
			Mesh(d, "domeInner");
			Mesh(d, "domeOuter");
			return d;
		});

		static GameObject Mainframe() => Prefab(() =>
		{
			var m = Obj("mainframe");
			var script = m.AddComponent<SCR_mainframe>();
			Sound(m, "SND_mainframe", 1);
			Child(m, "BONE_top");
			Mesh(m, "MESH_mainframe_glow", 2);
			// Two parts: a base skinned with two materials, and a head with its own clips, sound
			// and flashing mesh.
			script.mainframeObj = new[]
			{
				Prefab(() => Skin(Obj("mainframeBase"), 2)),
				Prefab(() =>
				{
					var head = Obj("head");
					// shout and death play once; idle and sad loop.
					Anim(head, "mainframe_", new[] { "idle", "shout", "sad", "death" }, new[] { "shout", "death" });
					Sound(head, "SND_mainframeHead", 2);
					Mesh(head, "MESH_mainframeHead").AddComponent<SCR_flasher>().flashTex = Tex("mainframeFlash");
					Child(head, "BONE_main");
					return head;
				}),
			};
			script.baseTex = Texs("mainframeBase", 2);
			script.headTex = Tex("mainframeHead");
			return m;
		});

		static GameObject Missile() => Prefab(() =>
		{
			var m = Obj("missile", null, typeof(Renderer));
			Sound(m, "SND_missile", 1);
			var missile = m.AddComponent<SCR_missile>();
			missile.missileTex = Tex("missile");
			// Like the dome explosion, this effect lasts 1 second and carries its own sound.
			missile.explosionObj = Prefab(() => { var e = Effect("missileExplosion", 1); Sound(e, "SND_missileExplode", 1); return e; });
			Particles(Child(m, "fireTrail"));
			Particles(Child(m, "smokeTrail"));
			return m;
		});

		static GameObject CamDynamic() => Prefab(() =>
		{
			var c = Obj("camDynamic");
			var script = c.AddComponent<SCR_camDynamic>();
			Sound(c, "SND_camDynamic", 1);
			// A camera on a child object, with its own whoosh sound.
			var cam = Child(c, "cam", typeof(Camera));
			Sound(cam, "SND_camWhoosh", 1);
			script.speedLineObj = Prefab(() =>
			{
				var line = Obj("speedLine", null, typeof(Renderer));
				var scroll = line.AddComponent<SCR_texScroll>();
				scroll.texScale = new Vector2(1, 1);
				// Two speeds, both zero.
				scroll.texSpeed = new float[2];
				return line;
			});
			return c;
		});

		/// <summary>
		/// Hit radius per enemy type, indexed 0 to 6.
		/// </summary>
		static readonly float[] EnemyRadius = { 0.35f, 0.3f, 0.3f, 0.5f, 0.35f, 0.4f, 0.45f };

		static GameObject Enemy(int type) => Prefab(() =>
		{
			// The type picks a letter: 0 gives robotA and 6 gives robotG.
			string name = "robot" + "ABCDEFG"[type];
			var e = Obj(name, "Enemy");
			var enemy = e.AddComponent<SCR_enemy>();
			enemy.hitRadius = EnemyRadius[type];
			// Type 6 starts with 60 energy; every other type has 30.
			enemy.energy = type == 6 ? 60 : 30;
			Sound(e, "SND_robot", 2);
			// Ranged types get a charge clip in place of attack. They get no events, since Anim
			// would find no attack clip to attach them to.
			bool ranged = type == 0 || type == 2 || type == 4;
			var clips = new[] { "idle", "walk", "damageLight", "damageHeavy", "leap", "fall", ranged ? "charge" : "attack", "fire" };
			// Type 5's attack creates lightning; the other melee types get two slash trails and a
			// hit.
			string[] events = type == 5 ? new[] { "attack:createLightning@0.4", "attack:attackFinish@0.9" }
				: new[] { "attack:createSlashTrail_0@0.2", "attack:createSlashTrail_1@0.3", "attack:attackHit@0.4", "attack:attackFinish@0.9" };
			Anim(e, name + "_", clips, new[] { "damageLight", "damageHeavy", "attack", "fire" }, ranged ? new string[0] : events);

			// Types 3 and 5 are built around BONE_body and the rest around BONE_pelvis.
			string central = type == 3 || type == 5 ? "BONE_body" : "BONE_pelvis";
			// Types 0, 3 and 4 skin the central bone itself, and the others get a MESH_body child.
			// Child below then finds or makes the central bone.
			var mesh = type == 0 || type == 4 || type == 3 ? Mesh(e, central) : Mesh(e, "MESH_body");
			mesh.AddComponent<SCR_flasher>().flashTex = Tex("robotFlash");
			Child(e, central);
			// Types 0 and 4 fire from the head and type 2 from the right hand; these flares start
			// with emitting off.
			if (type == 0 || type == 4) Particles(Child(e, "BONE_pelvis/BONE_neck/BONE_head/muzzleFlare")).emit = false;
			if (type == 2) Particles(Child(e, "BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/muzzleFlare")).emit = false;
			foreach (var side in new[] { "L", "R" })
			{
				// For each side, type 1 gets its arm chain and type 3 its three-bone claw.
				if (type == 1) Child(e, "BONE_pelvis/BONE_spine_0/BONE_armUpper_" + side + "/BONE_armLower_" + side);
				if (type == 3) Child(e, "BONE_body/BONE_claw_" + side + "0/BONE_claw_" + side + "1/BONE_claw_" + side + "2");
			}
			// Type 6 holds a loose katana in each hand.
			if (type == 6)
			{
				Mesh(e, "BONE_pelvis/BONE_spine_0/BONE_armUpper_L/BONE_armLower_L/BONE_hand_L/MESH_katanaLoose01");
				Mesh(e, "BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/MESH_katanaLoose");
			}

			// Each of the seven types gets exactly one projectile set: 0 laser, 2 gun shot, 4
			// flamethrower, 5 red lightning, and 1, 3 and 6 a trail plus a slash hit.
			if (type == 0) enemy.projectileObj = new[] { Laser() };
			if (type == 2) enemy.projectileObj = new[] { GunShot() };
			if (type == 4) enemy.projectileObj = new[] { Prefab(() => { var f = Obj("flamethrower", null, typeof(SCR_flamethrower)); Particles(f); return f; }) };
			if (type == 5) enemy.projectileObj = new[] { Prefab(() => Obj("redLightning", null, typeof(Renderer), typeof(SCR_redLightning))) };
			if (type == 1 || type == 3 || type == 6) enemy.projectileObj = new[] { Trail(), Prefab(() => Effect("slashHit")) };
			return e;
		});

		static GameObject Laser() => Prefab(() =>
		{
			var l = Obj("laser", null, typeof(Renderer));
			var laser = l.AddComponent<SCR_laser>();
			// Two laser textures, and separate spark and shot blast effects.
			laser.laserTex = Texs("laser", 2);
			laser.laserSparkObj = Prefab(() => Effect("laserSpark"));
			laser.shotBlastObj = Prefab(() => Effect("shotBlast"));
			return l;
		});
	}
}
