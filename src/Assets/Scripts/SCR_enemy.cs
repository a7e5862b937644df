/*
 * Drives one enemy unit in a Unity scene. startUp sets stats, bones and animation clip names for
 * one of seven types, then drops the unit onto the ground with a raycast, and it leaps in. Update
 * runs an action state machine keyed by integer codes and writes the rotation and the
 * authoritative pos to the transform. FixedUpdate adds speed into pos and handles leaps, knockback
 * and defeat physics; in slow motion the movement step moves into Update instead. The unit targets
 * the nearest targetable "Defence" object, closes to attack range and then fires, burns, bursts or
 * strikes, with melee damage applied through public hooks that act only in the attack state. hit
 * applies damage and knockback, switches target to soldier attackers, and on death bounces the
 * body until explode awards points and destroys it.
 */
using UnityEngine;

[System.Serializable]

public class SCR_enemy : MonoBehaviour {
	/// <summary>
	/// Element 0 is the prefab each type's attack instantiates (laser, flamethrower, gun shot,
	/// slash trail or lightning), so it must match the type; attackHit also spawns element 1 at the
	/// strike point.
	/// </summary>
	public GameObject[] projectileObj;
	
	//references
	private GameObject projectile;
	private SCR_gunShot gunShot;
	private Vector3 targetPos;
	private SCR_enemySpawner spawner; //ref
	private SCR_level lControl;
	/// <summary>
	/// enemyTarget and defence are always assigned together from the same object, and Update clears
	/// both together when the target stops being targetable.
	/// </summary>
	private SCR_enemyTarget enemyTarget; //settable
	private SCR_defence defence; //settable
	/// <summary>
	/// Indexes the seven-letter typeArray in startUp, so only 0 to 6 are valid; other values make
	/// startUp throw.
	/// </summary>
	private int type; //settable
	
	//components
	private Transform mesh;
	private Transform muzzleFlare;
	private Transform[] arm;
	private Transform central;
	private SCR_shadow shade;
	
	//physics
	private int layermask;
	private bool grounded;
	/// <summary>
	/// Makes the first leap, the one set off by the spawn landing, silent; every later leap plays a
	/// sound.
	/// </summary>
	private bool leapInitial = true;
	/// <summary>
	/// Authoritative position: movement changes pos, and updateMove copies it to transform.position
	/// each frame.
	/// </summary>
	public Vector3 pos;
	private Vector3 speed;
	private float walkSpeed;
	private float leapSpeed = 4;
	private float leapPower = 10;
	/// <summary>
	/// Gravity in units per second squared; updateGravity stops vertical speed at velTerminal.
	/// </summary>
	private float grav = 19;
	private float velTerminal = -22;
	private float impactNegate = 1;
	private float groundY;
	private float impactScale = 1;
	private int impactSound;
	
	//orientation
	private Quaternion rotTarget;
	/// <summary>
	/// Pitch in degrees that eases toward 90 during defeat and is applied about the local right
	/// axis after the facing rotation.
	/// </summary>
	private float rotOffset;
	private float rotOffsetSpeed;
	private float rotSpeed = 130;
	private Quaternion rot;
	
	//gameplay
	private Vector2 edge;
	/// <summary>
	/// Horizontal distance to defence; it is set to 1000 when the target is dropped, so no range
	/// check passes.
	/// </summary>
	private float tDist;
	/// <summary>
	/// Set to 1 while time is paused, so the first frame after unpausing skips one rotation step.
	/// </summary>
	private int timeCD;
	private int hp;
	private float attackRange;
	private int attackPower;
	private int shotTotal;
	private bool ranged;
	private Vector3 trailOffset;
	private float trailScale = 0.72f;
	private int deathSound;
	public float hitRadius;
	public bool targetable;
	public int targeted;
	public int targetTotal;
	private int xp;
	private int xpFinal;
	/// <summary>
	/// Radius of a circle at the world origin that units are pushed out of while barrierOn is true.
	/// </summary>
	[System.NonSerialized] static float barrierRadius = 0.85f;
	private bool barrierOn;
	
	//animation
	private int anim = -1;
	/// <summary>
	/// Slots: 0 idle, 1 walk, 2 damageLight, 3 damageHeavy, 4 leap, 5 fall, 6 charge or attack, 7
	/// fire; cfSpeedArray holds the crossfade time for each slot.
	/// </summary>
	private string[] animArray;
	private float[] cfSpeedArray;
	private float animSpeedDefeat = 1;
	private float animSpeedWalk = 1;
	/// <summary>
	/// Minimum and maximum of the random idle wait before the next target search.
	/// </summary>
	private float[] waitTime = new float[2];
	
	//action
	private int action;
	private float actionCounter;
	private float actionLimit;
	/// <summary>
	/// When true, updateMove adds speed into pos with deltaTime in Update and FixedUpdate skips
	/// updateMoveFixed.
	/// </summary>
	private bool slowMotion; 
	
	//shield
	public int energy;

	/// <summary>
	/// t chooses the type (0 to 6), tex the body texture, dir the starting facing and e the arena
	/// half-extents. It must run before the state machine does anything meaningful.
	/// </summary>
	public virtual void startUp (int t, Texture tex, Quaternion dir, Vector2 e) {
		var cu = this;
		type = t;
		layermask = 256;
		var gameControl = GameObject.FindWithTag ("GameController");
		spawner = gameControl.GetComponent (typeof(SCR_enemySpawner)) as SCR_enemySpawner;
		lControl = gameControl.GetComponent (typeof(SCR_level)) as SCR_level;
		barrierOn = lControl.barrierOn;
		edge = e;
		// Lifting the object to height 100 lets the landing ray, cast down from 10 above pos with
		// no distance limit, start above the ground.
		float yCor = 100;
		transform.position = new Vector3 (transform.position.x, yCor, transform.position.z);
		var main = GameObject.FindWithTag ("Main");
		int level = 0;
		// Difficulty counts only when main's level is above 0, so the higher hp values apply only
		// when difficulty is 1 on such levels.
		if ((main.GetComponent (typeof(SCR_main)) as SCR_main).level > 0) level = (main.GetComponent (typeof(SCR_main)) as SCR_main).difficulty;
		string anName = null;
		float m = 0;
		string[] typeArray = new string[7];
		typeArray = new string[]{"A", "B", "C", "D", "E", "F", "G"};
		// For example, type 3 gives the prefix "robotD_" for every clip name below.
		anName = "robot" + typeArray [type] + "_";
		// Types 0 and 4 share one rig; their walk speed, ground offset and shadow size scale with
		// localScale.x.
		if (type == 0 || type == 4) {
			mesh = transform.Find ("BONE_pelvis");
			central = transform.Find ("BONE_pelvis");
			muzzleFlare = transform.Find ("BONE_pelvis/BONE_neck/BONE_head/muzzleFlare");
			walkSpeed = 0.9f * transform.localScale.x;
			animSpeedDefeat = 1.35f;
			ranged = true;
			groundY = 0.15f * transform.localScale.x;
			rotOffsetSpeed = 1.35f;
			m = 6.75f * transform.localScale.x;
			deathSound = 1;
			if (type == 0) {
				attackRange = Random.Range (1.7f, 3.0f);
				attackPower = 70; 
				xp = 10; 
				hp = 100;
				if (level == 1) hp = 180;
			} else {
				attackRange = Random.Range (2.6f, 3.3f);
				attackPower = 30;
				xp = 20;
				hp = 200;
				if (level == 1) hp = 220;
			}
		}
		if (type == 1) {
			mesh = transform.Find ("MESH_body");
			central = transform.Find ("BONE_pelvis");
			arm = new Transform[2];
			arm = new Transform[] {transform.Find ("BONE_pelvis/BONE_spine_0/BONE_armUpper_L/BONE_armLower_L"), transform.Find ("BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R")};
			walkSpeed = 1.65f * animSpeedWalk;
			attackRange = 0.715f;
			attackPower = 50;
			animSpeedDefeat = 1;
			trailOffset = new Vector3 (-0.47f, 0, 0);
			ranged = false;
			groundY = 0.1f;
			rotOffsetSpeed = 2.8f;
			m = 6.9f;
			xp = 15; 
			hp = 120;
			if (level == 1) hp = 150;
		}
		if (type == 2) {
			mesh = transform.Find ("MESH_body");
			central = transform.Find ("BONE_pelvis");
			muzzleFlare = transform.Find ("BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/muzzleFlare");
			walkSpeed = 1.65f * animSpeedWalk;
			attackRange = Random.Range (2.85f, 3.9f);
			attackPower = 25;
			animSpeedDefeat = 1;
			ranged = true;
			groundY = 0.1f;
			rotOffsetSpeed = 2.8f;
			m = 6.9f;
			xp = 15; 
			hp = 140;
			if (level == 1) hp = 175;
		}
		if (type == 3) {
			mesh = transform.Find ("BONE_body");
			central = transform.Find ("BONE_body");
			arm = new Transform[2];
			arm = new Transform[] {transform.Find ("BONE_body/BONE_claw_L0/BONE_claw_L1/BONE_claw_L2"), transform.Find ("BONE_body/BONE_claw_R0/BONE_claw_R1/BONE_claw_R2")};
			walkSpeed = transform.localScale.x * 0.7f;
			attackRange = 0.9f;
			attackPower = 180;
			animSpeedDefeat = 1.35f;
			trailOffset = new Vector3 (-0.12f, 0, 0);
			ranged = false;
			groundY = 0.25f;
			rotOffsetSpeed = 1.5f;
			m = 8.5f;
			impactSound = 1;
			impactScale = 1.35f;
			deathSound = 2;
			xp = 30; 
			hp = 290;
			if (level == 1) hp = 360;
		}
		if (type == 5) {
			mesh = transform.Find ("MESH_body");
			central = transform.Find ("BONE_body");
			walkSpeed = 1.55f;
			attackRange = Random.Range (0.9f, 1.35f);
			attackPower = 100;
			animSpeedDefeat = 1.35f;
			ranged = false;
			groundY = transform.localScale.x * 0.15f;
			rotOffsetSpeed = 1.35f;
			m = transform.localScale.x * 4.5f;
			deathSound = 3;
			xp = 25; 
			hp = 200;
			if (level == 1) hp = 240;
		}
		if (type == 6) {
			mesh = transform.Find ("MESH_body");
			central = transform.Find ("BONE_pelvis");
			Texture katanaTex = spawner.katanaTex;
			arm = new Transform[2];
			arm = new Transform[] {transform.Find ("BONE_pelvis/BONE_spine_0/BONE_armUpper_L/BONE_armLower_L/BONE_hand_L/MESH_katanaLoose01"), transform.Find ("BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/MESH_katanaLoose")};
			arm[0].renderer.material.mainTexture = katanaTex;
			arm[1].renderer.material.mainTexture = katanaTex;
			walkSpeed = transform.localScale.x * 1.65f * animSpeedWalk;
			attackRange = transform.localScale.x * 0.8f;
			attackPower = 450;
			animSpeedDefeat = 1;
			trailOffset = new Vector3 (0, -0.48f, 0);
			trailScale = 1.1f;
			ranged = false;
			groundY = transform.localScale.x * 0.1f;
			rotOffsetSpeed = 2.8f;
			m = transform.localScale.x * 6.9f;
			impactSound = 1;
			impactScale = 1.45f;
			xp = 150;
			hp = 3500;
			if (level == 1) hp = 4400;
		}
		// Harder settings shorten the idle wait and raise rewards and damage: for type 0, xp 10
		// becomes 15 and attackPower 70 becomes round(87.5) = 88.
		if (level == 0) waitTime = new float[] {0.5f, 1.3f}; else {
			waitTime = new float[] {0.35f, 0.9f};
			float newXP = xp;
			float newAttackPower = attackPower;
			xp = (int)Mathf.Round (newXP * 1.5f);
			attackPower = (int)Mathf.Round (newAttackPower * 1.25f);
		}
		int animTotal = 8;
		animArray = new string[animTotal];
		cfSpeedArray = new float[animTotal];
		// The last two slots start empty; ranged types fill both, and melee types fill only slot
		// 6.
		animArray = new string[] {anName + "idle", anName + "walk", anName + "damageLight", anName + "damageHeavy", anName + "leap", anName + "fall", string.Empty, string.Empty};
		if (ranged) {
			animArray [6] = anName + "charge";
			animArray [7] = anName + "fire";
		} else animArray [6] = anName + "attack";
		cfSpeedArray = new float[] {0.15f, 0.2f, 0.1f, 0.1f, 0.04f, 0.3f, 0.2f, 0.02f};
		if (type == 0 || type == 4) {
			// Setting speed on a named AnimationState requires that clip to exist on the Animation
			// component.
			animation [animArray [2]].speed = 1.35f;
			animation [animArray [6]].speed = 1.5f;
			if (type == 4) cfSpeedArray [7] = 0.2f;
		}
		if (type == 1 || type == 6) {
			cfSpeedArray [6] = 0.1f;
			animation [animArray [6]].speed = 1.35f;
		}
		if (type == 2) {
			cfSpeedArray [6] = 0.3f;
			cfSpeedArray [7] = 0.1f;
		}
		if (type == 3) {
			cfSpeedArray [6] = 0.1f;
			animation [animArray [2]].speed = 1.35f;
		}
		if (type == 5) cfSpeedArray [6] = 0.1f;
		// The walk speed is reused with a negative sign to play the walk backwards when backing
		// off.
		animation [animArray [1]].speed = animSpeedWalk;
		animation [animArray [3]].speed = animSpeedDefeat;
		mesh.renderer.material.mainTexture = tex;
		pos = transform.position;
		rot = dir;
		rotTarget = dir;
		transform.rotation = dir;
		if (spawner.shadowOn) {
			// The shadow is created out of view at y -100; updateMove then places it under central
			// every frame.
			var shadeObj = (GameObject)Instantiate ((main.GetComponent (typeof(SCR_main)) as SCR_main).shadowObj, new Vector3 (0, -100, 0), new Quaternion (0, 0, 0, 0));	
			shade = shadeObj.GetComponent (typeof(SCR_shadow)) as SCR_shadow;
			shade.startUp (m);
		}
		// Ground snap: types below 6 land at the hit point and start a leap (10); type 6 is placed
		// 11.5 above the ground and starts falling (11). If the ray misses, the action stays 0
		// with an actionLimit of 0, so the first Update searches at once.
		cu.collisionCheck (0);
		transform.position = pos;
	}

	/// <summary>
	/// While timeScale is 0, nothing moves or changes state; only timeCD is armed.
	/// </summary>
	public virtual void Update () {
		var cu = this;
		if (Time.timeScale > 0) {
			// The target's targetable flag is checked every frame, so a defeated or removed target
			// is dropped at once.
			if (defence) {
				cu.getTargetDistance ();
				if (!enemyTarget.targetable) {
					defence = null;
					enemyTarget = null;
					tDist = 1000;
				}
			}
			cu.updateAction ();
			cu.updateMove ();
		} else timeCD = 1;
	}

	public virtual void FixedUpdate () {
		var cu = this;
		if (!slowMotion) cu.updateMoveFixed ();
		// Action physics still run during slow motion; only the plain movement step moves to
		// Update.
		cu.updateActionFixed ();
	}

	//distance
	void getTargetDistance () {
		// Uses only x and z, so height differences never affect attack range.
		tDist = Vector2.Distance (new Vector2 (defence.pos.x, defence.pos.z), new Vector2 (transform.position.x, transform.position.z));
	}

	//states
	void updateWalk () {
		// In action 1 the unit faces the target and walks; it enters 20 once tDist <
		// defence.radius + attackRange (with radius 0.5 and attackRange 0.715, below 1.215).
		var cu = this;
		if (defence) {
			cu.getRotTarget ();
			speed = transform.forward * walkSpeed;
			if (tDist < defence.radius + attackRange) cu.setAction (20);
		} else cu.setAction (0);
	}

	/// <summary>
	/// The unit walks backwards until it is just past the attack threshold. The 0.1 margin against
	/// the 0.2 entry margin in action 20 keeps the unit from flipping between states each frame.
	/// </summary>
	void updateBackOff () {
		var cu = this;
		if (defence) {
			cu.getRotTarget ();
			speed = transform.forward * -walkSpeed;
			if (tDist > defence.radius + attackRange - 0.1f) cu.setAction (20);
		} else cu.setAction (0);
	}

	/// <summary>
	/// While rising (10), only gravity applies until speed.y turns negative. While falling (11),
	/// each step casts a ray 10 units long from 10 above pos, so it hits only when the ground is at
	/// or above pos, which counts as landing.
	/// </summary>
	void updateLeap () {
		var cu = this;
		cu.updateGravity ();
		if (action == 10) {
			if (speed.y < 0) cu.setAction (11);
		} else cu.collisionCheck (1);
	}

	void updateGravity () {
		// Example: speed.y -21.9 minus 19 × 0.02 gives -22.28, which is clamped to -22.
		if (speed.y > velTerminal) {
			speed.y -= grav * Time.deltaTime;
			if (speed.y < velTerminal) speed.y = velTerminal;
		}
	}

	/// <summary>
	/// Facing is worked out on the XZ plane only; with no defence, the unit faces the world origin.
	/// </summary>
	void getRotTarget () {
		Vector3 pTarget = Vector3.zero;
		if (defence) pTarget = defence.pos;
		Vector3 dir = new Vector3 (pTarget.x, 0, pTarget.z) - new Vector3 (pos.x, 0, pos.z);
		rotTarget = Quaternion.LookRotation (dir);
	}

	void updateMove () {
		var cu = this;
		// The turn is limited to rotSpeed degrees per second: 130 normally and 340 after a
		// knockback hit.
		if (timeCD > 0) timeCD --; else rot = Quaternion.RotateTowards (rot, rotTarget, Time.deltaTime * rotSpeed);
		transform.rotation = rot;
		if (rotOffset != 0) transform.Rotate (Vector3.right * -rotOffset);
		if (slowMotion) {
			pos +=  speed * Time.deltaTime;
			if (action == 2) cu.edgeCheck (1);
		}
		transform.position = pos;
		if (shade) shade.updatePos (new Vector2 (central.transform.position.x, central.transform.position.z));
	}

	/// <summary>
	/// During back-off (2), the arena bounds clamp the position without bouncing.
	/// </summary>
	void updateMoveFixed () {
		var cu = this;
		pos +=  speed * Time.fixedDeltaTime;
		if (action == 2) cu.edgeCheck (1);
	}

	/// <summary>
	/// com 0 bounces by reversing the offending speed component at 75%; com 1 only clamps. Example:
	/// edge.x 5, hitRadius 0.3, pos.x 4.9 becomes 4.7, and with com 0 speed.x 2 becomes -1.5.
	/// </summary>
	void edgeCheck (int com) {
		if (pos.x < -edge.x + hitRadius) {
			pos.x = -edge.x + hitRadius;
			if (com == 0 && speed.x < 0) speed.x = speed.x * -0.75f;
		}
		if (pos.x > edge.x - hitRadius) {
			pos.x = edge.x - hitRadius;
			if (com == 0 && speed.x > 0) speed.x = speed.x * -0.75f;
		}
		if (pos.z < -edge.y + hitRadius) {
			pos.z = -edge.y + hitRadius;
			if (com == 0 && speed.z < 0) speed.z = speed.z * -0.75f;
		}
		if (pos.z > edge.y - hitRadius) {
			pos.z = edge.y - hitRadius;
			if (com == 0 && speed.z > 0) speed.z = speed.z * -0.75f;
		}
		if (barrierOn) {
			float dist = Vector2.Distance (new Vector2 (pos.x, pos.z), new Vector2 (0, 0));
			if (dist < barrierRadius + hitRadius) {
				Vector3 dir = Vector3.zero - pos;
				float length = dir.magnitude;
				dir /= length;
				// Rescales pos along its direction from the origin to length barrierRadius +
				// hitRadius + 0.05, which is 1.2 when hitRadius is 0.3.
				pos = (dir * (barrierRadius + hitRadius + 0.05f)) * -1;
				if (com == 0) {
					speed.x = speed.x * -0.75f;
					speed.z = speed.z * -0.75f;
				}
			}
		}
	}
	
	/// <summary>
	/// actionCounter counts seconds since the last setAction; timed states compare it with
	/// actionLimit or with fixed limits.
	/// </summary>
	void updateAction () {
		var cu = this;
		actionCounter += Time.deltaTime;
		if (action == 0) {
			if (defence && tDist < defence.radius + attackRange - 0.1f) cu.setAction (2);
			if (actionCounter >= actionLimit) {
				cu.findTarget ();
				// targetable becomes true only on a landing strictly inside the arena, so a unit
				// that landed outside leaps again instead of searching.
				if (targetable) {
					if (defence) cu.setAction (1); else cu.setAction (0);
				} else cu.setAction (10);
			}
		}
		if (action == 1) cu.updateWalk ();
		if (action == 2) cu.updateBackOff ();
		if (action == 20) {
			if (defence) {
				if (ranged && tDist < defence.radius + attackRange - 0.2f) cu.setAction (2);
				// After the 0.65 to 0.95 s wait, the unit reports its energy and position to
				// lControl, then ranged types charge (21) and melee types attack (50).
				if (actionCounter >= actionLimit) {
				lControl.updateMissile (energy, new Vector2 (pos.x, pos.z));
					if (ranged) cu.setAction (21); else cu.setAction (50);
				}
			} else cu.setAction (0);
		}
		// The charge lasts 1 s. Types 0 and 4 then fire (22); type 2 starts a burst (60) with the
		// counter preset to 100, so its first shot lands at once.
		if (action == 21 && actionCounter >= actionLimit) {
			if (type == 0 || type == 4) {
				cu.setAction (22);
				cu.fire ();
			}
			if (type == 2) {
				cu.setAction (60);
				actionCounter = 100;
				cu.playAnim (7);
			}
		}
		if (action == 22 && actionCounter >= actionLimit) cu.setAction (20);
		if (action == 35) cu.updateDefeatDir ();
		// One hit every 0.11 s: shotTotal counts down from 3, and the first shot (count 2) creates
		// the gun-shot visual. Hits go straight to enemyTarget with no projectile. After the third
		// hit, actionNext moves to 61, which waits 0.45 s before returning to 20.
		if (action == 60 && actionCounter >= 0.11f) {
			shotTotal --;
			if (shotTotal == 2) {
				var gunShotObj = (GameObject)Instantiate (projectileObj [0], Vector3.zero, Quaternion.identity);
				gunShot = gunShotObj.GetComponent (typeof(SCR_gunShot)) as SCR_gunShot;
				cu.updateGunShot ();
			}
			actionCounter = 0;
			if (enemyTarget) enemyTarget.hit (attackPower, new Vector3 (transform.position.x, 0, transform.position.z));
			spawner.playSound (7, transform.position.x);
			if (shotTotal == 0) {
				cu.playAnim (6);
				cu.actionNext ();
			}
		}
		if (action == 61 && actionCounter >= 0.45f) cu.setAction (20);
		// Keeps the gun-shot visual stretched from the muzzle to the target every frame.
		if (gunShot) cu.updateGunShot ();
	}

	void updateActionFixed () {
		var cu = this;
		if (action == 10 || action == 11) cu.updateLeap ();
		// Knockback slows by 8 units per second each second and bounces off the arena bounds, then
		// returns to idle once speed reaches exactly zero.
		if (action == 30) {
			speed = Vector3.MoveTowards (speed, Vector3.zero, Time.deltaTime * 8);
			cu.edgeCheck (0);
			if (speed == Vector3.zero) cu.setAction (0);
		}
		if (action == 35 || action == 36) cu.updateDefeat ();
	}

	/// <summary>
	/// In 35 the body falls, and ground checks run only while descending. In 36 it slides to a
	/// stop, the defeat animation eases to a halt, and explode runs 0.4 s after entering 36.
	/// </summary>
	void updateDefeat () {
		var cu = this;
		if (action == 35) {
			cu.updateGravity ();
			if (speed.y <= 0) cu.collisionCheck (2);
		}
		if (action == 36) {
			speed = Vector3.MoveTowards (speed, Vector3.zero, Time.deltaTime * 10);
			animSpeedDefeat =  Mathf.Lerp (animSpeedDefeat, 0, Time.deltaTime * 3);
			animation [animArray [3]].speed = animSpeedDefeat;
			if (actionCounter >= 0.4f) cu.explode ();
		}
		cu.edgeCheck (0);
	}
	
	void updateDefeatDir () {
		// Each call closes a fraction dt × rotOffsetSpeed of the remaining gap; with 2.8 and dt
		// 0.02 that is 5.6%, so the tilt eases toward 90 and never overshoots.
		rotOffset = Mathf.Lerp (rotOffset, 90, Time.deltaTime * rotOffsetSpeed);
	}
	
	/// <summary>
	/// Exit work for the old action (turning off muzzle particles, ending the flamer) runs before
	/// action changes, because it tests the previous value; then the counter resets and entry work
	/// runs.
	/// </summary>
	void setAction (int com) {
		var cu = this;
		if (type == 0 && action == 21) (muzzleFlare.GetComponent (typeof(ParticleEmitter)) as ParticleEmitter).emit = false;
		// The type 4 emitter stays on through both charge (21) and fire (22) and turns off on any
		// other action.
		if (type == 4 && com != 21 && com != 22) (muzzleFlare.GetComponent (typeof(ParticleEmitter)) as ParticleEmitter).emit = false;
		if (action == 22 && type == 4) cu.finishFlamer ();
		action = com;
		actionCounter = 0;
		if (com == 0) {
			cu.playAnim (0);
			speed = Vector3.zero;
			// Each idle period draws a fresh random wait; the turn rate also goes back to normal
			// after knockback.
			actionLimit = Random.Range (waitTime [0], waitTime [1]);
			if (shade) shade.setSearch (false);
			rotSpeed = 130;
		}
		if (com == 1) {
			animation [animArray [1]].speed = animSpeedWalk;
			cu.playAnim (1);
		}
		if (com == 2) {
			animation [animArray [1]].speed = -animSpeedWalk;
			cu.playAnim (1);
		}
		if (com == 10) {
			cu.playAnim (4);
			rotTarget = transform.rotation;
			// A leap keeps the current facing and starts at 4 forward and 10 up; at gravity 19 the
			// apex comes after about 0.53 s.
			speed = transform.forward * leapSpeed + Vector3.up * leapPower;
			if (shade) shade.setSearch (true);
			if (leapInitial) leapInitial = false; else (GetComponent (typeof(SCR_sound)) as SCR_sound).playDist (0, pos.x);
		}
		if (com == 11) cu.playAnim (5);
		if (com == 20) {
			cu.playAnim (0);
			actionLimit = Random.Range (0.65f, 0.95f);	
			speed = Vector3.zero;
		}
		if (com == 21) {
			cu.playAnim (6);
			actionLimit = 1;
			if (type == 0) {
				(GetComponent (typeof(SCR_sound)) as SCR_sound).playDist (1, muzzleFlare.transform.position.x);
				if (!spawner.limitParticles) (muzzleFlare.GetComponent (typeof(ParticleEmitter)) as ParticleEmitter).emit = true;
			}
			if (type == 4) {
				if (!spawner.limitParticles) (muzzleFlare.GetComponent (typeof(ParticleEmitter)) as ParticleEmitter).emit = true;
			}
			// Sets the burst length counted down in action 60.
			if (type == 2) shotTotal = 3;
		}
		if (com == 22) {
			cu.playAnim (7);
			// How long the fire pose holds before returning to 20: 0.4 s for type 0 and 0.85 s for
			// type 4.
			if (type == 0) actionLimit = 0.4f;
			if (type == 4) actionLimit = 0.85f;
		}
		if (com == 50) cu.playAnim (6);
		if (com == 30) cu.playAnim (2);
		if (com == 35) {
			cu.updateDefeatDir ();
			cu.playAnim (3);
		}
	}
	
	/// <summary>
	/// Steps to the next numeric state without entry work; it is used to go from burst 60 to
	/// recovery 61.
	/// </summary>
	void actionNext () {
		action ++;
		actionCounter = 0;
	}

	//collisions
	void collisionCheck (int com) {//0 = land, //1 = ground, //2 = ground defeat
		var cu = this;
		RaycastHit hit;
		var dir = new Vector3 ();
		float dist = new float ();
		Vector3 p = pos;
		if (com == 0) {
			dir = -Vector3.up;
			dist = Mathf.Infinity;
			p += Vector3.up * 10;
		}
		if (com == 1) {
			dir = -Vector3.up;
			dist = 10;
			p += Vector3.up * 10;
		}
		if (com == 2) {
			dir = -Vector3.up;
			dist = 10;
			p += Vector3.up * (10 - groundY);
		}
		if (Physics.Raycast (p, dir, out hit, dist, layermask)) {
			// The else binds to the inner if (type < 6), so it handles type 6 landing high.
			if (com == 0) if (type < 6) {
				pos.y = hit.point.y;
				cu.setAction (10);
			} else {
				pos.y = hit.point.y + 11.5f;
				cu.setAction (11);
				if (shade) shade.fadeIn ();
			}
			if (com == 1) {
				pos.y = hit.point.y;
				cu.setAction (0);
				cu.createImpact (0);
				// Bounds are strict, so a unit landing exactly on an edge stays untargetable and
				// leaps again.
				if (pos.x > -edge.x && pos.x < edge.x && pos.z > -edge.y && pos.z < edge.y) targetable = true;
			}
			if (com == 2) {
				pos.y = hit.point.y + groundY;
				speed.z = speed.z * 0.85f;
				speed.x = speed.x * 0.85f;
				// Each bounce keeps 85% of horizontal speed and reverses vertical speed at 60%. A
				// hit at -8 rebounds at 4.8, above 3, so it makes an impact; a hit at -1.5
				// rebounds at 0.9, below 1, so the body settles into 36.
				speed.y = speed.y * -0.6f;
				if (speed.y > 3) cu.createImpact (1);
				if (speed.y < 1) {
					speed.y = 0;
					cu.setAction (36);
				}
			}
			// Only the height is copied, because updateMove writes the full pos later.
			transform.position = new Vector3 (transform.position.x, pos.y, transform.position.z);
		}
	}
	
	//animations
	void playAnim (int newAnim) {
		// Runs only on a change of slot. Any change ends the gun-shot visual, and falling into
		// idle uses a quicker 0.1 s crossfade.
		if (anim != newAnim) {
			float crossSpeed = cfSpeedArray [newAnim];
			if (anim == 5 && newAnim == 0) crossSpeed = 0.1f;
			if (gunShot) gunShot.kill ();
			anim = newAnim;
			if (crossSpeed == 0) {
				animation.Rewind (animArray [anim]);
				animation.Play (animArray [anim]);
			} else animation.CrossFade (animArray [anim], crossSpeed);
		}
	}
	
	public virtual void createSlashTrail_0 () {
		var cu = this;
		// Right-hand trail; only types 1, 3 and 6 assign arm.
		cu.createSlashTrail (arm [1].transform, trailOffset, 0.4f, trailScale);
	}
	
	public virtual void createSlashTrail_1 () {
		var cu = this;
		cu.createSlashTrail (arm [0].transform, trailOffset, 0.4f, trailScale);
	}
	
	public virtual void attackFinish () {
		var cu = this;
		// Ends the melee state and returns to the attack wait; it has no effect in other states.
		if (action == 50) cu.setAction (20);
	}

	//targeting
	void findTarget () {
		var cu = this;
		GameObject[] defenceArray = null as GameObject[];
		defenceArray = GameObject.FindGameObjectsWithTag ("Defence");
		if (defenceArray.Length > 0) {
			var leastDist = Mathf.Infinity;
			Vector3 offset;
			float sqrDist;
			for (int n = 0, runs0 = defenceArray.Length; n < runs0; n++) if ((defenceArray [n].GetComponent (typeof(SCR_enemyTarget)) as SCR_enemyTarget) && (defenceArray [n].GetComponent (typeof(SCR_enemyTarget)) as SCR_enemyTarget).targetable) {
				offset = new Vector3 (defenceArray [n].transform.position.x, 0, defenceArray [n].transform.position.z) - new Vector3 (pos.x, 0, pos.z);
				sqrDist = offset.sqrMagnitude;
				if (sqrDist < leastDist) {
					enemyTarget = defenceArray [n].GetComponent (typeof(SCR_enemyTarget)) as SCR_enemyTarget;
					defence = defenceArray [n].GetComponent (typeof(SCR_defence)) as SCR_defence;
					leastDist = sqrDist;
				}
			}
		}
		if (defence) cu.getTargetDistance ();
		cu.getRotTarget ();
	}
	
	//attacks ranged
	void fire () {
		GameObject laserObj = null;
		Quaternion dir = transform.rotation;
		if (defence && type < 4) {
			Vector3 dist = new Vector3 ();
			if (type == 0) dist = new Vector3 (defence.pos.x, defence.yMiddle, defence.pos.z) - muzzleFlare.transform.position;
			dir = Quaternion.LookRotation (dist);
		}
		if (type == 0) {
			laserObj = (GameObject)Instantiate (projectileObj [0], muzzleFlare.transform.position, dir);
			(laserObj.GetComponent (typeof(SCR_laser)) as SCR_laser).startUp (1, gameObject, edge, attackPower);
			spawner.playSound (5, muzzleFlare.transform.position.x);
		}
		if (type == 4) {
			projectile = (GameObject)Instantiate (projectileObj [0], transform.position + Vector3.up * 1, Quaternion.Euler (18, transform.localEulerAngles.y, 0));
			projectile.transform.position = projectile.transform.position - projectile.transform.forward * 0.4f;
			(projectile.GetComponent (typeof(SCR_flamethrower)) as SCR_flamethrower).startUp (attackPower);
			spawner.playSound (9, muzzleFlare.transform.position.x);
		}
	}
	
	void updateGunShot () {
		// targetPos keeps the last known target point, so the visual still has an end if defence
		// is cleared mid-burst.
		if (defence) targetPos = defence.pos;
		gunShot.updatePos (muzzleFlare.transform.position, targetPos);
	}
	
	//attacks melee
	void createSlashTrail (Transform t, Vector3 tOffset, float lifeSpan, float sc) {
		var slash = (GameObject)Instantiate (projectileObj [0], Vector3.zero, new Quaternion (0, 0, 0, 0));
		(slash.GetComponent (typeof(SCR_attackTrail)) as SCR_attackTrail).startUp (t, tOffset, lifeSpan, "red", sc);
		spawner.playSound (6, transform.position.x);
	}
	
	/// <summary>
	/// Damage applies only while the unit is still in melee state 50 with a target; the hit effect
	/// appears attackRange + 0.65 ahead and 0.65 up.
	/// </summary>
	public virtual void attackHit () {
		if (defence && action == 50) {
			enemyTarget.hit (attackPower, new Vector3 (transform.position.x, 0, transform.position.z));
			spawner.playSound (7, transform.position.x);
			Vector3 pos = transform.position + transform.forward * (attackRange + 0.65f) + Vector3.up * 0.65f;
			var prefab = (GameObject)Instantiate (projectileObj [1], pos, transform.rotation);
		}
	}
	
	public virtual void createLightning () {
		// Works only during melee state 50; the bolt starts at the body's central height and the
		// mesh flashes.
		if (action == 50) {
			GameObject bolt = (GameObject)Instantiate (projectileObj [0], new Vector3 (transform.position.x, central.transform.position.y, transform.position.z), Quaternion.Euler (270, 180, transform.localEulerAngles.y));
			(bolt.GetComponent (typeof(SCR_redLightning)) as SCR_redLightning).startUp (attackPower);
			spawner.playSound (10, transform.position.x);
			(mesh.GetComponent (typeof(SCR_flasher)) as SCR_flasher).flash (0, 3);
		}
	}
	
	void finishFlamer () {
		if (projectile) (projectile.GetComponent (typeof(SCR_flamethrower)) as SCR_flamethrower).kill ();
	}

	//hit
	public virtual void hit (int damage, float force, Vector3 hitOrigin, int attackType, GameObject attacker, int hitOrder) {
		var cu = this;
		if (targetable) {
			hp -= damage;
			if (type == 6 && attackType == 5) force = 0;
			// A lethal hit always uses a knockback force of at least 6, so the body is launched.
			if (hp <= 0 && force < 6) force = 6;
			var hitDist = hitOrigin - new Vector3 (pos.x, 0, pos.z);
			if (attackType == 0) (mesh.GetComponent (typeof(SCR_flasher)) as SCR_flasher).flash (1, 2); else (mesh.GetComponent (typeof(SCR_flasher)) as SCR_flasher).flash (1, 1);
			if (force > 0) {
				Vector3 dir = hitOrigin - pos;
				float length = dir.magnitude;
				if (length > 0) dir /= length;
				// Pushes the unit horizontally away from hitOrigin at force × impactNegate and
				// raises the turn rate to 340.
				speed = dir * -force * impactNegate;
				speed.y = 0;
				rotSpeed = 340;
			}
			if (hp > 0) {
				if (force > 0) {
					cu.setAction (30);
					rotTarget = Quaternion.LookRotation (hitDist);
				}
				// A soldier attacker becomes the new target, unless the current target's type
				// field is 2 or the attacker is not targetable.
				if (attacker.GetComponent (typeof(SCR_soldier))) {
					var b = true;
					if (defence && enemyTarget.type == 2) b = false;
					if (b && (attacker.GetComponent (typeof(SCR_enemyTarget)) as SCR_enemyTarget).targetable) {
						enemyTarget = attacker.GetComponent (typeof(SCR_enemyTarget)) as SCR_enemyTarget;
						defence = attacker.GetComponent (typeof(SCR_defence)) as SCR_defence;
						cu.getTargetDistance ();
						cu.getRotTarget ();
						cu.setAction (1);
					}
				}
			} else {
				(mesh.GetComponent (typeof(SCR_flasher)) as SCR_flasher).flash (1, 3);
				spawner.enemyDefeated (attackType, attacker, gameObject, deathSound);
				targetable = false;
				// On death, horizontal speed keeps 75% and the body launches upward at force × 0.9
				// to 1.1 (force 6 gives 5.4 to 6.6).
				speed *= 0.75f;
				float randomSpin = Random.Range (0.9f, 1.1f);
				speed.y = force * impactNegate * randomSpin;
				cu.setAction (35);
				cu.calculateXP (attackType, hitOrder);
			}
		}
	}

	/// <summary>
	/// Bonus over the base xp depends on the kind of kill: xp 10 with attackType 0 and hitOrder 3
	/// gives 10 + 6 = 16, and attackType 5 gives 15.
	/// </summary>
	void calculateXP (int attackType, int hitOrder) {
		float baseXP = xp;
		float newXP = 0;
		if (attackType == 0 && hitOrder > 0) newXP = baseXP * 0.2f * hitOrder;
		if (attackType == 5) newXP = baseXP * 0.5f;
		if (attackType == 6) newXP = baseXP * 0.25f;
		xpFinal = (int)Mathf.Round (xp + newXP);
	}

	/// <summary>
	/// Order matters: the shadow goes first, then points and the explosion are created at central
	/// (lowered by groundY), and only then is the object destroyed.
	/// </summary>
	void explode () {
		if (shade) shade.kill ();
		lControl.createPoints (xpFinal, central.transform.position);
		spawner.enemyExplode (type, new Vector3 (central.transform.position.x, central.transform.position.y - groundY, central.transform.position.z));
		(GameObject.FindWithTag ("Main").GetComponent (typeof(SCR_main)) as SCR_main).destroyObj (gameObject);
	}
	
	void createImpact (int com) {
		Vector3 pos = new Vector3 (central.transform.position.x, this.pos.y, central.transform.position.z);
		// com is 0 for a landing and 1 for a defeat bounce, offset by impactSound (1 for types 3
		// and 6).
		spawner.createImpact (com + impactSound, impactScale, pos);
	}

	//event
	public virtual void @event (int com) {
		// Event code 0 turns off the central barrier for this unit.
		if (com == 0) barrierOn = false;
	}
	
	public virtual void setSlowMotion (bool com) {
		slowMotion = com;
	}
}
