/*
 * Drives the player character: it turns touch input into movement toward a target point, automatic
 * slash attacks on nearby enemies, and timed defence-placing sequences paid for with energy orbs.
 * touchInput sets the targets and flags. Each Update outside the menu ticks the cooldowns, then
 * runs exactly one of movement, attack or the current action step, then updateSpeed moves the
 * simulated position and updatePos eases the visible transform after it. Three positions are kept:
 * posTarget (destination), pos (simulated, clamped to the arena) and posFollow (displayed).
 * startUp must run after Awake and before gameplay, because it creates acc, attackDir, the orb
 * holder, the move icon and the bone references those steps use.
 */
using UnityEngine;

[System.Serializable]
public class SCR_ninjaControl : MonoBehaviour {

	public GameObject[] defenceObj; //0: soldier, 1: torrent, 2: windBlast

	public GameObject trailObj;
	public GameObject[] hitSparkObj; //0: red hit spark, 1: blue orange spark
	private int hitSparkSlot = 0; //0: particle counter: off, 1: particle counter: on
	private float hitSparkOffset = 1.15f; //standard 1.15f, limitParticles 1.15f - 0.4f (0.75f)   

	public  bool alive;

	private SCR_ninjaAnim ninjaAnim;
	private SCR_input input;
	private SCR_level lControl;
	private SCR_shadow shade;
	private GameObject spotLight;
	private Transform katana;
	private Transform hand;
	private Transform central;
	private Transform SND_slashHit;
	private Transform SND_voice;
	private Transform mesh;
	private Transform shimmer;
	private SCR_footCollider[] foot = new SCR_footCollider[2];
	private SCR_moveIcon moveIcon;

	private float speedMag;
	private bool touchOn = false;
	private Quaternion rotTarget;
	private float rotSpeed = 10f;
	private Vector3 posTarget;
	private Vector3 posFollow;
	private Vector3 pos;
	private Vector3 touchPoint;
	/// <summary>
	/// Margin kept between pos and the arena edge in edgeCheck; with edge.x 5, pos.x is clamped to
	/// [-4.6, 4.6].
	/// </summary>
	private float hitRadius = 0.4f;
	/// <summary>
	/// Within this horizontal distance of posTarget, updateMovement scales speedTarget down
	/// linearly so the ninja brakes on arrival.
	/// </summary>
	private float slowDistance;
	/// <summary>
	/// Unit-scale velocity: its length stays at most 1 because speedTarget is a unit vector times
	/// at most 1.
	/// </summary>
	private Vector3 speed;
	private Vector3 speedTarget;
	/// <summary>
	/// World velocity in units per second (speed × maxVel), read by the feet and the animation
	/// code.
	/// </summary>
	public Vector3 speedFinal;
	private bool wallHugging;
	/// <summary>
	/// [0] is how much speed may change per second in updateSpeed; [1] is 1/slowDistance, used to
	/// scale braking.
	/// </summary>
	private float[] acc;
	private float maxVel = 5f;
	private bool moving;
	private bool clickHeld;
	/// <summary>
	/// Seconds after a move starts before the run animation (2) may replace animation 1.
	/// </summary>
	private float moveCD;
	/// <summary>
	/// Seconds after a release during which animation 1 is held before switching to idle (0).
	/// </summary>
	private float stopCD;
	/// <summary>
	/// Factor for the posFollow lerp, taken from how far the displayed position lags behind pos.
	/// </summary>
	private float moveMult;
	private float moveMultTarget;

	/// <summary>
	/// Arena half-extents: x bounds pos.x and y bounds pos.z.
	/// </summary>
	private Vector2 edge;

	private bool iOS;

	//action - shimmer: 0: none, 1: start, 2: defence placed, 3: finish
	int action;
	/// <summary>
	/// Seconds since the last setAction; every step of a sequence compares against this one running
	/// total.
	/// </summary>
	float actionCounter;
	/// <summary>
	/// Counted in frames, not seconds: Update lowers it by one per frame, so 3 or 4 means a few
	/// frames.
	/// </summary>
	int actionCD;

	int printCounter;

	private int defencesPlaced;

	private GameObject attackTarget;
	private float[] attackRange = new float[2];
	private GameObject attackDir;
	/// <summary>
	/// 0 when idle, otherwise 1 or 2 for the two slash variants; the animation index is attacking +
	/// 3 and the katana sound index attacking - 1.
	/// </summary>
	private int attacking;
	/// <summary>
	/// Phase of a slash: 0 speeds the animation up, 1 slows it down, 2 is recovery before control
	/// returns.
	/// </summary>
	private int attackState;
	private float attackCounter;
	private float slashSpeed;
	private float speedMult = 1f;
	private float slashHitCounter;
	private bool slashHit;
	private int slashDamage;
	/// <summary>
	/// Enemies struck by the current slash, indexed by their targeted number minus one; getHitList
	/// rebuilds it.
	/// </summary>
	private GameObject[] hitList;
	private int hitLimit;

	/// <summary>
	/// Largest allowed distance between an enemy and the touch point for it to be auto-targeted.
	/// </summary>
	private float touchRange = 1.65f;

	/// <summary>
	/// Seconds until the hand shimmer emitter is switched off.
	/// </summary>
	private float shimmerCD;

	private int[] defenceLevel = new int[3];

	private SCR_powerOrbHolder powerOrbHolder;
	/// <summary>
	/// One orb is worth 100 energy, and energyLimit caps it at 300, so at most three orbs can be
	/// earned.
	/// </summary>
	private int energy; //100: power orbs
	private float energyMult;
	private int energyLimit = 300;
	public int orbTotal;

	private bool isMenu = true;
	private bool isTutorial;

	/// <summary>
	/// Reads global settings from the object tagged Main. With limitParticles the second spark
	/// prefab is used and sparks sit 0.4 closer (1.15 becomes 0.75). The shadow is created only
	/// when shadowOn is set or scene is not 1; otherwise shade stays null and updateShadePos skips
	/// it.
	/// </summary>
	public void Awake () {
		GameObject main = GameObject.FindWithTag("Main");
		iOS = main.GetComponent<SCR_main>().iOS;
		if (main.GetComponent<SCR_main>().limitParticles) {
			hitSparkSlot = 1;
			hitSparkOffset -= 0.4f;
		}
		input = main.GetComponent<SCR_input>();
		ninjaAnim = GetComponent<SCR_ninjaAnim>();
		if (main.GetComponent<SCR_main>().shadowOn || main.GetComponent<SCR_main>().scene != 1) {
			// Spawned far below the floor, out of view until updatePos moves it.
			GameObject shadow = (GameObject) Instantiate(main.GetComponent<SCR_main>().shadowObj, new Vector3(0, -100, 0), new Quaternion(0,0,0,0));
			shade = shadow.GetComponent<SCR_shadow>();
			shade.startUp(7.15f);
		}
		SND_slashHit = transform.Find("SND_slashHit");
		SND_voice = transform.Find("SND_voice");
		central = transform.Find("BONE_pelvis");
		foot = new SCR_footCollider[2];
		foot[0] = transform.Find("BONE_footControl_L").GetComponent<SCR_footCollider>();
		foot[1] = transform.Find("BONE_footControl_R").GetComponent<SCR_footCollider>();
		if (iOS) touchRange = 4.35f;
	}

	/// <summary>
	/// e is the arena half-size. Stage 0 swaps the stored upgrades for an all-zero array of the
	/// same length, so the tutorial runs unupgraded.
	/// </summary>
	public void startUp (Vector2 e) {
		isMenu = false;

		GameObject main = GameObject.FindWithTag("Main");
		int stage = main.GetComponent<SCR_main>().level;

		lControl = GameObject.FindWithTag("GameController").GetComponent<SCR_level>();

		int[] upgrade = null;
		if (stage > 0) upgrade = main.GetComponent<SCR_main>().upgrade as int[];
		else upgrade = new int[main.GetComponent<SCR_main>().upgrade.Length];
		defenceLevel = new int[3] {upgrade[0], upgrade[1], upgrade[2]};
		hitLimit = 1 + upgrade[3];

		// Upgrade slots: 0–2 are defence levels, 3 adds extra slash targets, 4 damage, 5 speed and
		// 8 energy gain; for example upgrade[4] = 3 gives 160 damage.
		slashDamage = 100 + (upgrade[4] * 20);
		//0: soldier, 1: turret, 2: wind blast
		//3: hitLimit, 4: slashDamage, 5: speed, 

		float speedPower = upgrade[5];
		// Example: upgrade[5] = 2 gives maxVel 4.3 + 0.78 = 5.08 and acc[0] 2.3 + 0.13 = 2.43.
		maxVel = 4.3f + (speedPower * 0.39f);

		float energyPower = upgrade[8];
		energyMult = 1 + (energyPower * 0.07f);

		attackDir = new GameObject("dir_attack");
		attackRange = new float[] {1f, 1.25f}; //0: attack select, 1: hit when attacking
 		
		pos = transform.position;
		posFollow = pos;
		posTarget = pos;
		rotTarget = Quaternion.Euler(0, 180, 0);
		transform.rotation = rotTarget;

		hand = transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_armUpper_L/BONE_armLower_L/BONE_hand_L");
		shimmer = hand.transform.Find("shimmer");
		katana = transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/MESH_katana");
		mesh = transform.Find("MESH_body");

		slowDistance = 1.5f;
		acc = new float[2];
		acc[0] = 2.3f + (speedPower * 0.065f);
		// 1/1.5 ≈ 0.667, so at 0.75 units from the target speedTarget shrinks to length 0.5.
		acc[1] = 1 / slowDistance;

		GameObject poHobj = (GameObject) Instantiate(GetComponent<SCR_ninjaSetup>().powerOrbHolderObj, Vector3.zero, new Quaternion(0,0,0,0));
		powerOrbHolder = poHobj.GetComponent<SCR_powerOrbHolder>();

		spotLight = (GameObject) Instantiate(GetComponent<SCR_ninjaSetup>().spotLightObj, Vector3.zero, new Quaternion(0,0,0,0));

		if (stage == 0) isTutorial = true;
		if (stage == 2 || stage == 4 || stage == 5) spotLight.renderer.material.mainTexture = GetComponent<SCR_ninjaSetup>().spotLightDimTex;

		edge = e;

		GameObject moObj = (GameObject) Instantiate(GetComponent<SCR_ninjaSetup>().moveIconObj, Vector3.zero, new Quaternion(0,0,0,0));
		moveIcon = moObj.GetComponent<SCR_moveIcon>();

		// Action 20 matches no step in updateAction, so movement and attacks stay off, and
		// placeDefence refuses, until @event(0) calls setAction(0).
		setAction(20);
	}

	/// <summary>
	/// The order matters: the decision step writes speedTarget and posTarget, updateSpeed
	/// integrates them into pos, and only then updatePos moves the transform.
	/// </summary>
	public void Update () {
		if (!isMenu) {
			//cooldowns
			if (actionCD > 0) actionCD--;
			printCounter++;
			if (stopCD > 0) {
				stopCD -= Time.deltaTime;
				if (stopCD <= 0) stopCD = 0;
			}
			if (moveCD > 0) {
				moveCD -= Time.deltaTime;
				if (moveCD <= 0) moveCD = 0;
			}

			//methods
			if (action == 0) {
				// A running action sequence takes priority, so input cannot start movement or
				// attacks until the action returns to 0.
				if (attacking == 0) updateMovement();
				else updateAttack();
			}
			else updateAction();
			// These run during actions too, so after placeDefence zeroes speedTarget the ninja
			// glides to a stop rather than halting at once.
			updateSpeed();
			updatePos();
		}
		//methods (menu)
		else updateShadePos();
		
		// The emitter started by startShimmer is turned off here once its duration has elapsed.
		if (shimmerCD > 0) {
			shimmerCD -= Time.deltaTime;
			if (shimmerCD <= 0) {
				shimmerCD = 0;
				((ParticleEmitter) shimmer.GetComponent(typeof(ParticleEmitter))).emit = false;
			}
		}
		
	}
	
	/// <summary>
	/// Aims speedTarget at posTarget as a unit vector. Inside slowDistance it is scaled by the
	/// remaining distance; beyond it, a new direction more than 120° off the current velocity sets
	/// noInput and selects the turn animation (3).
	/// </summary>
	void updateMovement () {
		bool noInput = false;
		if (moving) {
			Vector3 posDif = posTarget - pos;
			if (posDif != Vector3.zero) {
				float posDifMag = posDif.magnitude;
				posDif /= posDifMag;
				speedTarget = posDif;
				// Braking uses the flat distance, although the direction above also includes any
				// height difference.
				float dist2D = Vector2.Distance( new Vector2(pos.x, pos.z), new Vector2(posTarget.x, posTarget.z) );
				if (dist2D <= slowDistance) speedTarget *= dist2D * acc[1];
				else {
					Vector3 cSpeedTarget = Vector3.Normalize(speed);
					float angle = Vector3.Angle(posDif, cSpeedTarget);
					if (angle > 120) noInput = true;
				}
			}
		}
		// Squared magnitude: speed 3 gives 9. Animation 1 speed becomes 9 × 0.23 = 2.07, clamped
		// to 1.5, and animation 2 speed becomes 0.81.
		speedMag = speedFinal.sqrMagnitude;
		if (speedMag > 0) {
			float animSpeed = speedMag * 0.23f;
			if (animSpeed < 0.5f) animSpeed = 0.5f;
			if (animSpeed > 1.5f) animSpeed = 1.5f;
			ninjaAnim.setAnimSpeed(1, animSpeed);
			float animSpeed2 = speedMag * 0.09f;
			if (animSpeed2 > 2.3f) animSpeed2 = 2.3f;
			ninjaAnim.setAnimSpeed(2, animSpeed2);
		}
		updateFoot();
		if (clickHeld) {
			if (actionCD == 0) attackCheck(0);
			// While held and not attacking: turn animation if reversing; otherwise run (2) once
			// moveCD has expired, unless hugging a wall at under 3 units/s (squared 9), in which
			// case animation 1 plays.
			if (attacking == 0) if (noInput) ninjaAnim.playAnim(3); else if (!wallHugging || (wallHugging && speedMag > 9)) { if (moveCD == 0) ninjaAnim.playAnim(2); else ninjaAnim.playAnim(1); } else ninjaAnim.playAnim(1);
		}
		// After a release, stopCD keeps animation 1 for 0.2 s before idle.
		if (!moving && attacking == 0) if (stopCD > 0) ninjaAnim.playAnim(1); else ninjaAnim.playAnim(0);
		float posDifMag2 = Vector2.Distance( new Vector2(posFollow.x, posFollow.z), new Vector2(pos.x, pos.z));
		// The further the display lags, the faster it catches up: a lag of 0.1 gives moveMult
		// 0.15, so the lerp factor is dt × 2.55.
		moveMult = posDifMag2 * 1.5f;
	}

	public void updateFoot () {
		for (int i = 0; i < 2; i++) foot[i].updateFoot(speedFinal);
	}

	void updateSpeed () {
		// MoveTowards limits each frame's change to acc[0] × dt; at 2.3 per second, speed goes
		// from rest to full in about 0.43 s. edgeCheck runs after the step so pos never ends a
		// frame outside the arena.
		speed = Vector3.MoveTowards(speed, speedTarget * speedMult, acc[0] * Time.deltaTime);
		speedFinal = speed * maxVel;
		pos += speedFinal * Time.deltaTime;
		edgeCheck();
	}

	void updatePos () {
		// rotSpeed is 10 normally and 23 while a slash is in progress.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotTarget, Time.deltaTime * rotSpeed);

		// While attacking, a fixed factor makes the display track pos tightly instead of using the
		// lag-based moveMult.
		if (attacking == 0) posFollow = Vector3.Lerp(posFollow, pos, Time.deltaTime * moveMult * 17);
		else posFollow = Vector3.Lerp(posFollow, pos, Time.deltaTime * 17);
		transform.position = posFollow;
		updateShadePos();
		powerOrbHolder.updatePos(transform.position + (Vector3.up * 0.7f));
	}

	void updateShadePos () {
		if (shade) shade.updatePos(new Vector2(central.transform.position.x, central.transform.position.z));
		if (spotLight) spotLight.transform.position = new Vector3(central.transform.position.x, 0.005f, central.transform.position.z);
	}

	/// <summary>
	/// Teleport: setting all three positions stops the display from sliding from the old spot and
	/// cancels travel toward an old target.
	/// </summary>
	public void setPos (Vector3 newPos) {
		posTarget = newPos;
		pos = newPos;
		posFollow = newPos;
		updatePos();
	}

	/// <summary>
	/// Each axis is clamped on its own, and only the velocity component pointing outward is zeroed,
	/// so the ninja can slide along a wall; wallHugging feeds the animation choice.
	/// </summary>
	void edgeCheck () {
		wallHugging = false;
		if (pos.x < -edge.x + hitRadius) {
			pos.x = -edge.x + hitRadius;
			if (speed.x < 0) speed.x = 0;
			wallHugging = true;
		}
		if (pos.x > edge.x - hitRadius) {
			pos.x = edge.x - hitRadius;
			if (speed.x > 0) speed.x = 0;
			wallHugging = true;
		}
		if (pos.z < -edge.y + hitRadius) {
			pos.z = -edge.y + hitRadius;
			if (speed.z < 0) speed.z = 0;
			wallHugging = true;
		}
		if (pos.z > edge.y - hitRadius) {
			pos.z = edge.y - hitRadius;
			if (speed.z > 0) speed.z = 0;
			wallHugging = true;
		}
	}

	/// <summary>
	/// Input counts while alive and either touched is true or touchOn is latched. A point within
	/// 0.6 units holds the click but stops movement, and a farther point sets a new destination and
	/// facing unless an attack or action is running.
	/// </summary>
	public void touchInput (bool touched, Vector3 tp) {
		bool moveInput = false;
		bool showMoveIcon = false;
		if ((touched && alive) || (touchOn && alive)) {
			touchPoint = tp;
			showMoveIcon = true;
			float rangeCheck = Vector2.Distance( new Vector2(pos.x, pos.z), new Vector2(touchPoint.x, touchPoint.z));
			clickHeld = true;
			// Dead zone of 0.6 units around the ninja, so taps on the character do not start a
			// move.
			if (rangeCheck > 0.6f) {
				if (attacking == 0 && action == 0) {
					posTarget = touchPoint;
					Vector3 moveDir = touchPoint - transform.position;
					rotTarget = Quaternion.LookRotation(moveDir);
				}
				if (!moving) {
					moving = true;
					moveMultTarget = 1f;
					moveCD = 0.2f;
				}
				moveInput = true;
				// On iOS the latch keeps input active on later calls with touched false, until a
				// touch lands inside the dead zone.
				if (iOS) touchOn = true;
			}
			else touchOn = false;
		}
		else clickHeld = false;

		// With no move input the ninja brakes; stopCD is armed only when this call had touched
		// set.
		if (!moveInput) {
			speedTarget = Vector3.zero;
			if (moving) {
				moving = false;
				// moveMultTarget is written here and in the move branch above.
				if (touched) stopCD = 0.2f;
				moveMultTarget = 0.02f;
			}
		}

		if (showMoveIcon) moveIcon.updatePos(new Vector2(touchPoint.x, touchPoint.z));
		moveIcon.appear(showMoveIcon);
	}

	/// <summary>
	/// Picks, among targetable Enemy objects, those within attackRange[1] + hitRadius of the ninja
	/// and within touchRange of the touch point, keeping the one nearest the touch point. com 0
	/// starts slash 1 and com 1 starts slash 2; if nothing qualifies, attackTarget keeps its
	/// previous value.
	/// </summary>
	void attackCheck (int com) {
		GameObject[] targetAry = GameObject.FindGameObjectsWithTag("Enemy");
		if (targetAry.Length > 0) {
			float posDifMag = Mathf.Infinity;
			for (int i = 0, iEnd = targetAry.Length; i < iEnd; i++) { //find closest target
				if (targetAry[i].GetComponent<SCR_enemy>().targetable) {
					float distCheck = Vector2.Distance( new Vector2(targetAry[i].transform.position.x, targetAry[i].transform.position.z), new Vector2(transform.position.x, transform.position.z));
					float distCheck2 = Vector2.Distance( new Vector2(targetAry[i].transform.position.x, targetAry[i].transform.position.z), new Vector2(touchPoint.x, touchPoint.z));
					if (distCheck <= attackRange[1] + targetAry[i].GetComponent<SCR_enemy>().hitRadius && distCheck2 < touchRange) {
						Vector3 posDif = new Vector3(targetAry[i].transform.position.x, 0, targetAry[i].transform.position.z) - new Vector3(touchPoint.x, 0, touchPoint.z);
						float posDifMag2 = posDif.sqrMagnitude;
						if (posDifMag2 < posDifMag) {
							attackTarget = targetAry[i];
							posDifMag = posDifMag2;
						}
					}
				}
			}
		}
		if (attackTarget) {
			updateAttackDir();
			// Marks the chosen target as number 1, so getHitList skips it when counting extras and
			// stores it at index 0.
			attackTarget.GetComponent<SCR_enemy>().targeted = 1;
			setAttack(com + 1);
			for (int i = 0; i < 2; i++) foot[i].makeDust(speedFinal);
		}
	}

	/// <summary>
	/// Puts a helper at the target facing away from the ninja, then backs it off by hitRadius +
	/// attackRange[0]; with hitRadius 0.3 the ninja aims for a spot 1.3 from the enemy's centre and
	/// faces it.
	/// </summary>
	void updateAttackDir () {
		attackDir.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		attackDir.transform.LookAt( new Vector3(attackTarget.transform.position.x, 0, attackTarget.transform.position.z) );
		attackDir.transform.position = new Vector3(attackTarget.transform.position.x, 0, attackTarget.transform.position.z);
		attackDir.transform.position -= attackDir.transform.forward * (attackTarget.GetComponent<SCR_enemy>().hitRadius + attackRange[0]);
		rotTarget = attackDir.transform.rotation;
		posTarget = attackDir.transform.position;
		speedTarget = attackDir.transform.forward;
	}

	/// <summary>
	/// Two passes over the enemies. Pass 0 numbers extra untargeted enemies within reach and within
	/// 65° of the facing as 2, 3, and so on, up to hitLimit in total. Pass 1 stores each numbered
	/// enemy at its index and resets targeted to 0.
	/// </summary>
	void getHitList () {
		GameObject[] targetAry = GameObject.FindGameObjectsWithTag("Enemy");
		int hits = 1;
		GameObject targetAngle = new GameObject("targetAngle");
		// With hitLimit 1 (no upgrade), hits starts at 1 and hits < hitLimit is false, so only the
		// primary target is struck.
		for (int i = 0; i < 2; i++) { //0: counter, 1: store
			for (int j = 0, jEnd = targetAry.Length; j < jEnd; j++) {
				if (i == 0 && targetAry[j].GetComponent<SCR_enemy>().targeted == 0 && targetAry[j].GetComponent<SCR_enemy>().targetable && hits < hitLimit) {
					float dist = Vector2.Distance( new Vector2(transform.position.x, transform.position.z), new Vector2(targetAry[j].transform.position.x, targetAry[j].transform.position.z));
					if (dist <= attackRange[0] + targetAry[j].GetComponent<SCR_enemy>().hitRadius + 0.05f) {
						targetAngle.transform.position = new Vector3(targetAry[j].transform.position.x, 0, targetAry[j].transform.position.z);
						// Looking from the enemy toward a point just behind the ninja, then
						// turning 180°, gives a direction from that point toward the enemy, which
						// is compared with the facing.
						targetAngle.transform.LookAt(transform.position - transform.forward * 0.15f);
						targetAngle.transform.Rotate(Vector3.up * 180);
						float targetAngleCheck = Vector3.Angle( transform.forward, targetAngle.transform.forward );
						if (targetAngleCheck < 65) {
							hits++;
							targetAry[j].GetComponent<SCR_enemy>().targeted = hits;
						}
					}
				}
				if (i == 1 && targetAry[j].GetComponent<SCR_enemy>().targeted > 0) {
					hitList[targetAry[j].GetComponent<SCR_enemy>().targeted - 1] = targetAry[j];
					targetAry[j].GetComponent<SCR_enemy>().targeted = 0;
				}
			}
			// Sized from the count in pass 0, so every number from 1 to hits has a slot in pass 1.
			if (i == 0) hitList = new GameObject[hits];
		}
		Destroy(targetAngle);
	}

	/// <summary>
	/// Starts a slash: turning speeds up to 23, movement drops to 70%, and the animation starts at
	/// 0.1 speed so updateAttack can ramp it.
	/// </summary>
	void setAttack (int com) {
		attacking = com;
		attackState = 0;
		attackCounter = 0;

		rotSpeed = 23f;
		// updateAttack keeps lowering this toward 0.1 while the swing lasts.
		speedMult = 0.7f;

		slashHit = false;
		slashHitCounter = 0;

		((SCR_sound) katana.GetComponent(typeof(SCR_sound))).playSound(attacking - 1);
		((SCR_sound) SND_voice.GetComponent(typeof(SCR_sound))).playRandom();

		slashSpeed = 0.1f;
		ninjaAnim.setAnimSpeed(attacking + 3, slashSpeed);
		ninjaAnim.playAnim(attacking + 3);
		createSlashTrail(0.375f);
	}

	/// <summary>
	/// Slash timeline: the animation speeds up toward 6 for 0.115 s, eases back to 0.1 at 30 per
	/// second, then recovers for 0.1 s. Damage is applied once, 0.13 s after the start.
	/// </summary>
	void updateAttack () {
		attackCounter += Time.deltaTime;
		slashHitCounter += Time.deltaTime;

		// At 70 per second, the speed reaches 6 from 0.1 in about 0.084 s, before the 0.115 s
		// switch.
		if (attackState == 0) {
			slashSpeed = Mathf.MoveTowards(slashSpeed, 6f, Time.deltaTime * 70);
			if (attackCounter >= 0.115f) attackState = 1;
		}
		if (attackState == 1) {
			slashSpeed = Mathf.MoveTowards(slashSpeed, 0.1f, Time.deltaTime * 30);
			if (slashSpeed <= 0.11f) {
				attackState = 2;
				attackCounter = 0;
			}
		}
		// attackCounter was reset on entering this phase, so these times count from the end of the
		// slowdown.
		if (attackState == 2) {
			if (attackCounter >= 0.1f) {
				rotSpeed = 10f;
				attacking = 0;
				actionCD = 4;
				speedMult = 1f;
			}
			// If the player is still moving after 0.02 s, the slash chains into the other variant:
			// slash 1 leads to slash 2 and slash 2 back to slash 1. Once attacking has reset to 0,
			// neither branch fires.
			if (attackCounter >= 0.02f && moving) { //inbetween attack
				if (attacking == 1) attackCheck(1);
				else if (attacking == 2) attackCheck(0);
			}
		}

		// At 0.75 per second, 0.7 falls to the 0.1 floor in about 0.8 s.
		speedMult = Mathf.MoveTowards(speedMult, 0.1f, Time.deltaTime * 0.75f);
		if (!slashHit) {
			updateAttackDir();
			// Until this moment, updateAttackDir re-aims every frame, so the ninja follows a
			// moving target.
			if (slashHitCounter >= 0.13f) {
				slashHit = true;
				getHitList();
				bool activate = false;
				for (int i = 0; i < hitList.Length; i++) if (hitList[i].GetComponent<SCR_enemy>().targetable) { //auto aim
					GameObject hitSpark = (GameObject) Instantiate(hitSparkObj[hitSparkSlot], new Vector3(transform.position.x, 0, transform.position.z), new Quaternion(0,0,0,0));
					hitSpark.transform.LookAt(new Vector3(hitList[i].transform.position.x, 0, hitList[i].transform.position.z));
					// The spark is pushed hitSparkOffset toward the enemy and lifted 0.7, to about
					// chest height of the strike.
					hitSpark.transform.position += (hitSpark.transform.forward * hitSparkOffset) + (Vector3.up * 0.7f);
					hitList[i].GetComponent<SCR_enemy>().hit(slashDamage, 6f, new Vector3(transform.position.x, 0, transform.position.z), attacking - 1, gameObject, i);
					addEnergy(hitList[i].GetComponent<SCR_enemy>().energy);
					activate = true;
				}
				if (activate) {
					((SCR_katana) katana.GetComponent(typeof(SCR_katana))).glow(2);
					((SCR_sound) SND_slashHit.GetComponent(typeof(SCR_sound))).playRandom();
				}
				// Cleared so the next attackCheck must find a target anew.
				attackTarget = null;
			}
		}
		ninjaAnim.setAnimSpeed(attacking + 3, slashSpeed);
	}

	/// <summary>
	/// Every step compares against the one counter reset here, so its thresholds are times from the
	/// start of the sequence.
	/// </summary>
	void setAction (int com) {
		action = com;
		actionCounter = 0;
	}

	/// <summary>
	/// The steps are separate ifs, so after one advances, the next is tested in the same frame;
	/// each threshold is higher, so it normally waits.
	/// </summary>
	void updateAction () {
		actionCounter += Time.deltaTime;
		//turret
		if (action == 1) {
			if (actionCounter >= 0.05f) {
				startShimmer(0.275f);
				action++;
			}
		}
		if (action == 2) {
			if (actionCounter >= 0.3f) {
				Vector3 position = new Vector3(hand.transform.position.x, 0, hand.transform.position.z);
				GameObject defenceObj = (GameObject) Instantiate(this.defenceObj[1], position, transform.rotation);
				defenceObj.GetComponent<SCR_torrentGun>().startUp(defenceLevel[1]);
				((SCR_sound) hand.GetComponent(typeof(SCR_sound))).playSound(0);
				action++;
			}
		}
		if (action == 3) {
			if (actionCounter >= 0.6f) {
				actionCD = 3;
				setAction(0);
			}
		}
		//soldier
		if (action == 5) {
			// Soldier: shimmer at 0.13 s, spawn 0.45 ahead at 0.33 s, control returns at 0.6 s.
			if (actionCounter >= 0.13f) {
				startShimmer(0.35f);
				action++;
			}
		}
		if (action == 6) {
			if (actionCounter >= 0.33f) {
				Vector3 position = transform.position + transform.forward * 0.45f;
				GameObject defenceObj = (GameObject) Instantiate(this.defenceObj[0], position, transform.rotation);
				defenceObj.GetComponent<SCR_soldier>().startUp(edge);
				// Health grows 120 per level: level 2 gives 280 + 240 = 520.
				defenceObj.GetComponent<SCR_enemyTarget>().setMaxHP(280 + (defenceLevel[0] * 120));
				((SCR_sound) hand.GetComponent(typeof(SCR_sound))).playSound(0);
				action++;
			}
		}
		if (action == 7) {
			if (actionCounter >= 0.6f) {
				actionCD = 3;
				setAction(0);
			}
		}
		//wind blast
		if (action == 10) {
			// Wind blast: shimmer at 0.15 s, trail at 0.4 s, sound at 0.45 s, blast 0.7 ahead plus
			// camera shake at 0.7 s, control returns at 1.85 s.
			if (actionCounter >= 0.15f) {
				startShimmer(0.7f);
				action++;
			}
		}
		if (action == 11) {
			if (actionCounter >= 0.4f) {
				createSlashTrail(0.5f);
				action++;
			}
		}
		if (action == 12) {
			if (actionCounter >= 0.45f) {
				((SCR_sound) katana.GetComponent(typeof(SCR_sound))).playSound(0);
				ninjaAnim.@event(0);
				action++;
			}
		}
		if (action == 13) {
			if (actionCounter >= 0.7f) {
				Vector3 position = transform.position + transform.forward * 0.7f;
				GameObject defenceObj = (GameObject) Instantiate(this.defenceObj[2], position, transform.rotation);
				defenceObj.GetComponent<SCR_windBlast>().startUp(defenceLevel[2], gameObject);
				((SCR_shaker) GameObject.FindWithTag("MainCamera").GetComponent(typeof(SCR_shaker))).shake(1.2f);
				action++;
			}
		}
		if (action == 14) {
			if (actionCounter >= 1.85f) {
				actionCD = 3;
				setAction(0);
			}
		}
	}

	/// <summary>
	/// com 0 places a soldier, 1 a turret and 2 a wind blast. This needs an orb, no cooldown, no
	/// running action, a live ninja and an unpaused level. It returns whether a placement started.
	/// </summary>
	public bool placeDefence (int com) {
		bool defencePlaced = false;

		if (actionCD == 0 && action == 0 && orbTotal > 0 && alive && !lControl.paused) {

			bool run = true;
			// Only soldier and turret are spacing-checked; the wind blast may go anywhere.
			if (com == 0 || com == 1) run = defenceCheck(com);

			if (run) {
				speedTarget = Vector3.zero;
				defencesPlaced++;
				if (com == 1) {
					setAction(1);
					ninjaAnim.playAnim(6);
				}
				if (com == 2) {
					setAction(10);
					((SCR_katana) katana.GetComponent(typeof(SCR_katana))).glow(11);
					((SCR_sound) hand.GetComponent(typeof(SCR_sound))).playSound(1);
					ninjaAnim.playAnim(8);
				}
				if (com == 0) {
					setAction(5);
					ninjaAnim.playAnim(7);
				}

				if (isTutorial) ((SCR_tutorial) GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_tutorial))).defencePlaced(com);
				defencePlaced = true;
				powerOrbHolder.addOrb(-1);
				orbTotal--;
				// Spending 100 energy with the orb keeps the rule that orb n exists only while
				// energy is at least 100 × n.
				energy -= 100;
				input.updateDefenceIconState();
			}
		}
		return defencePlaced;
	}

	public int getDefencesPlaced () {
		return defencesPlaced;
	}

	/// <summary>
	/// Rejects placement when the spot 0.45 ahead is closer to a live defence than the sum of the
	/// two radii.
	/// </summary>
	bool defenceCheck (int com) {
		bool go = true;
		GameObject[] defenceAry = GameObject.FindGameObjectsWithTag("Defence");
		if (defenceAry.Length > 0) {
			for (int i = 0, iEnd = defenceAry.Length; i < iEnd; i++) {
				if (defenceAry[i].GetComponent<SCR_defence>().alive) {
					Vector3 position = transform.position + transform.forward * 0.45f;
					float dist = Vector3.Distance( position, new Vector3(defenceAry[i].transform.position.x, 0, defenceAry[i].transform.position.z ));
					// Radius of the prefab for this type, not of a placed instance.
					if (dist < defenceAry[i].GetComponent<SCR_defence>().radius + defenceObj[com].GetComponent<SCR_defence>().radius) go = false;
				}
			}
		}
		return go;
	}

	/// <summary>
	/// Scales the gain by energyMult, caps the total at 300, then grants an orb for each 100
	/// threshold met but not yet backed by an orb.
	/// </summary>
	public void addEnergy (int amount) {
		int orbsAdded = 0;
		float energyAmount = amount;
		energyAmount *= energyMult;
		// The cast truncates: 80 energy plus 50 × 1.07 = 53.5 gives 133, which passes the first
		// threshold and grants one orb when orbTotal was 0.
		energy = (int) (energy + energyAmount);
		if (energy > energyLimit) energy = energyLimit;
		// Several orbs can come from one call: with orbTotal 0 and energy 250, the first two tests
		// pass and two orbs are added.
		if (orbTotal < 1 && energy >= 100) orbsAdded++;
		if (orbTotal < 2 && energy >= 200) orbsAdded++;
		if (orbTotal < 3 && energy >= 300) orbsAdded++;
		if (orbsAdded > 0) {
			for (int i = 0; i < orbsAdded; i++) powerOrbHolder.addOrb(1);
			orbTotal += orbsAdded;
			((SCR_flasher) mesh.GetComponent(typeof(SCR_flasher))).flash(0, 2); //white, 2 cycles
			input.updateDefenceIconState();
		}
	}

	//COM: 1: start, 2: win, 3: shadow search
	public void @event (int com) {
		// com 0 releases the hold left by action 20 and returns control to the player.
		if (com == 0) {
			setAction(0);
			ninjaAnim.@event(2);
		}
		if (com == 1) {
			alive = true;
			GameObject main = GameObject.FindWithTag("Main");
			if (main.GetComponent<SCR_main>().level > 0) addEnergy(100);
		}
		if (com == 2) {
			// The Vector2 arguments widen to Vector3 with z = 0, so this is the flat distance from
			// the arena centre.
			float targetDist = Vector3.Distance(new Vector2(0,0), new Vector2(pos.x, pos.z));
			transform.LookAt(Vector3.zero);
			// Within 3.9 units of the centre the ninja turns away from it; farther out it faces
			// the centre. Action 20 then holds the pose.
			if (targetDist < 3.9f)
				transform.Rotate(Vector3.up * 180);
			rotTarget = transform.rotation;
			setAction(20);
			ninjaAnim.@event(3);


		}
		if (com == 3) if (shade) shade.setSearch(true);
	}

	public void setAlive(bool com) {
		alive = com;
	}

	public void createSlashTrail (float lifeSpan) {
		GameObject trailObj = (GameObject) Instantiate(this.trailObj, Vector3.zero, new Quaternion(0,0,0,0));
		// The trail follows the katana, offset 0.47 down its local y axis, and lasts lifeSpan
		// seconds.
		trailObj.GetComponent<SCR_attackTrail>().startUp(katana.transform, new Vector3(0, -0.47f, 0), lifeSpan, "blue", 0.72f);
	}

	//----------- action specific ----------------

	void startShimmer (float com) {
		((ParticleEmitter) shimmer.GetComponent(typeof(ParticleEmitter))).emit = true;
		// com is the emission time in seconds; Update switches the emitter off when it runs out.
		shimmerCD = com;
	}
}
