/*
 * Runs one defending soldier as a frame-by-frame state machine on the integer action: 20–23 fade
 * the model in, drop it to the ground and make it targetable; 0–3 cycle idle, nearest-enemy
 * search, aim and a four-shot burst; 10 is a hurt flinch; 15–18 die, sink and remove it; 60 and up
 * play cutscene moves. Update runs updateAction, adds updateCutScene from 60 up, then turns toward
 * the target and keeps tracer and shadow placed. setAction resets the step timer and prepares a
 * state; actionNext only advances by one.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class SCR_soldier : MonoBehaviour
{
	public UnityEngine.GameObject gunShotObj;
	public UnityEngine.Material alphaMat;
	private bool iOS;
	private SCR_gunShot gunShot;
	private SCR_defence defence;
	private SCR_level lControl;
	private SCR_enemySpawner spawner;
	private SCR_cutscene cutscene;
	private Transform mesh;
	private Transform muzzleFlare;
	private SCR_soundStack muzzleSound;
	private Transform central;
	private UnityEngine.GameObject shade;
	
	private SCR_enemy target;
	private Vector3 targetPos;
	private Vector2 edge;
	private Vector3 pos;
	
	/// <summary>
	/// Starts at 20, so a newly placed soldier runs the arrival sequence before any combat state.
	/// </summary>
	private int action =20;
	private float actionCounter;
	private float actionLimit;
	private Quaternion rotTarget;
	private bool injured;
	/// <summary>
	/// range[0] is the pick-up radius (plus the enemy's hitRadius) and range[1] the wider radius at
	/// which a target is dropped; startUp sets them to 6 and 7.5.
	/// </summary>
	private float[] range =new float[2];
	
	private int shotTotal =4;
	private float shotCD;
	private int shotSndSlot;
	
	private int anim =-1;
	private string[] animArray;
	private float[] cfSpeedArray;
	private float alpha;
	/// <summary>
	/// fallSpeed[0] is the current vertical speed and fallSpeed[1] the downward acceleration used
	/// while dropping in action 22.
	/// </summary>
	private float[] fallSpeed =new float[2];
	/// <summary>
	/// Grey level written to _Color by updateDisplay(1): eased to 0.5 on landing, then toward 0
	/// while sinking after death.
	/// </summary>
	private float colour =1;

	public virtual void Awake ()
	{
		GameObject gameController = GameObject.FindWithTag ("GameController");
		lControl = (SCR_level)gameController.GetComponent (typeof(SCR_level));
		spawner = (SCR_enemySpawner)gameController.GetComponent (typeof(SCR_enemySpawner));
		defence = (SCR_defence)GetComponent (typeof(SCR_defence));
		iOS = ((SCR_main)GameObject.FindWithTag ("Main").GetComponent (typeof(SCR_main))).iOS;
		mesh = transform.Find ("MESH_body");
		muzzleFlare = transform.Find ("BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/muzzleFlare");
		muzzleSound = (SCR_soundStack)muzzleFlare.GetComponent (typeof(SCR_soundStack));
		central = transform.Find ("BONE_pelvis");
		// Indexed by playAnim; 0–3 are the unhurt idle, aim, fire and hurt clips and 4–7 their
		// injured versions, which playAnim picks by adding 4.
		animArray = new string[] { "soldier_" + "idle_0", "soldier_" + "aim_0", "soldier_" + "fire_0", "soldier_" + "hurt_0", "soldier_" + "idle_1", "soldier_" + "aim_1", "soldier_" + "fire_1", "soldier_" + "hurt_1", "soldier_" + "death", "soldier_" + "deathLoop", "soldier_" + "fall", "soldier_" + "land", "soldier_" + "csIdle", "soldier_" + "csChat", "soldier_" + "csChatLoop", "soldier_" + "csLook", "soldier_" + "csReady", "soldier_" + "csWalk" };
		// Crossfade time for each animArray entry in the same order; a 0 (fall, land) makes
		// playAnim restart the clip at once instead of blending.
		cfSpeedArray = new float[] { 0.175f, 0.25f, 0.12f, 0.05f, 0.175f, 0.25f, 0.12f, 0.05f, 0.075f, 0.150f, 0f, 0f, 0.2f, 0.2f, 0.25f, 0.32f, 0.2f, 0.25f };
		animation[animArray[11]].speed = 1.4f;
		animation[animArray[3]].speed = 1.4f;
		animation[animArray[7]].speed = 1.4f;
		animation[animArray[17]].speed = 1.85f;
		// Holding the current rotation keeps the Slerp in Update from turning the soldier before
		// anything sets a facing.
		rotTarget = transform.rotation;
	}

	public virtual void startUp (Vector2 e)
{
edge = e;
fallSpeed = new float[] { 0, 30 };
range = new float[] { 6, 7.5f };
Vector3 position = transform.position;
position.y = 1.7f;
transform.position = position;
// On non-iOS the body fades in through the alpha material's tint, starting invisible because alpha
// is 0; on iOS the mesh stays hidden until the fade-in ends.
if (!iOS) {
mesh.renderer.material = alphaMat;
updateDisplay (0);
				} else
					mesh.renderer.enabled = false;
// defence.pos is kept on the ground plane even though the body begins 1.7 units up.
defence.pos = new Vector3 (transform.position.x, 0, transform.position.z);
UnityEngine.Object.Instantiate (((SCR_defenceSetup)GetComponent (typeof(SCR_defenceSetup))).spawnEffectObj, new Vector3 (transform.position.x, 3.15f, transform.position.z), new Quaternion (0, 0, 0, 0));
((SCR_sound)GetComponent (typeof(SCR_sound))).playDist (0, transform.position.x);
playAnim (10);
}

	public virtual void Update ()
	{
updateAction ();
// updateAction has no branch for 60 and above, so cutscene states advance only here.
if (action >= 60) updateCutScene ();
if (target) {
			Vector3 offset = new Vector3 (target.pos.x, 0, target.pos.z) - new Vector3 (transform.position.x, 0, transform.position.z);
			rotTarget = Quaternion.LookRotation (offset);
			float dist = Vector2.Distance (new Vector2 (target.pos.x, target.pos.z), new Vector2 (transform.position.x, transform.position.z));
			// Dropping uses range[1], wider than the pick-up radius, so a target near the edge is
			// not lost and re-found repeatedly; aiming falls back to idle, while a burst under way
			// keeps firing without hits.
			if (dist > range [1]||!target.targetable) {
target = null;
if (action == 1) setAction (0);
				}
		}
		transform.rotation = Quaternion.Slerp (transform.rotation, rotTarget, Time.deltaTime * 5);
if (gunShot) updateGunShot ();
if (shade) ((SCR_shadow)shade.GetComponent (typeof(SCR_shadow))).updatePos (new Vector2 (central.transform.position.x, central.transform.position.z));
	}

	/// <summary>
	/// Enters state com with a zeroed timer; only 0, 1, 10 and 15 get extra set-up, any other
	/// number just becomes the current state.
	/// </summary>
	private void setAction (int com)
	{
		action = com;
		actionCounter = 0;
		if (action == 0) {
			playAnim (0);
			actionLimit = Random.Range (1.65f, 2);
		}
		if (action == 1) {
			playAnim (1);
			actionLimit = Random.Range (0.9f, 1.1f);
		}
		if (action == 10) {
			target = null;
			playAnim (3);
		}
		if (action == 15) {
			target = null;
			// Freezing rotTarget at the current rotation stops further turning while dying.
			defence.alive = false;
			rotTarget = transform.rotation;
			playAnim (8);
			
		}
	}

	private void actionNext ()
	{
		action++;
		actionCounter = 0;
	}

	private void updateAction ()
{
actionCounter += Time.deltaTime;
if (action == 0 && actionCounter >= actionLimit) {
findTarget ();
if (target == null)
setAction (0);
				else
					setAction (1);
		}
if (action == 1 && actionCounter >= actionLimit) {
shotTotal = 4;
shotCD = 0;
playAnim (2);
// One of two muzzle sounds is chosen with equal chance and kept for all four shots of the burst.
float roll = Random.Range (0f, 100f);
if (!(roll < 50))
					shotSndSlot = 1;
				else
					shotSndSlot = 0;
actionNext ();
		}
UnityEngine.GameObject shot;
if (action == 2) {
shotCD -= Time.deltaTime;
// shotCD was zeroed, so the first shot fires on the frame firing starts and the next three follow
// every 0.1 s as shotTotal goes 3, 2, 1, 0; the tracer is made on the first.
if (!(shotCD > 0)) {
					shotCD = 0.1f;
shotTotal--;
if (shotTotal == 3) {
shot = (GameObject)UnityEngine.Object.Instantiate (gunShotObj, Vector3.zero, Quaternion.identity);
gunShot = (SCR_gunShot)shot.GetComponent (typeof(SCR_gunShot));
updateGunShot ();
					}
// A target dropped mid-burst is null here, so the remaining shots still sound but deal no damage.
if (target) hitTarget ();
muzzleSound.playDist (shotSndSlot, muzzleFlare.transform.position.x);
					if (shotTotal == 0) {
playAnim (1);
actionNext ();
					}
				}
			}
// The pause after a burst is 0.25 s, or 0.6 s once injured.
if (action == 3 && (!injured && actionCounter >= 0.25f|| injured && actionCounter >= 0.6f)) {
target = null;
setAction (0);
		}
if (action == 10 && actionCounter >= 0.4f) {
mesh.renderer.material.mainTexture = lControl.soldierTex [0];
setAction (0);
// Pre-filling the idle timer shortens the wait after a flinch: with a 2 s limit the counter starts
// at 1.75, so the next search comes 0.25 s later.
actionCounter = actionLimit * 0.875f;
		}
if (action == 15 && actionCounter >= 0.35f) {
spawner.createImpact (1, 1f, new Vector3 (central.transform.position.x, transform.position.y, central.transform.position.z));
				// action++ skips actionNext, so the timer is not reset and the 0.6 s before the
				// death loop counts from when death began.
				action++;
		}
if (action == 16 && actionCounter >= 0.6f) {
playAnim (9);
actionNext ();
		}
if (action == 17 && actionCounter >= 1.25f) {
// pos holds the sinking height apart from the shake, so the shake offset added to
// transform.position each frame never accumulates.
pos = transform.position;
if (shade) ((SCR_shadow)shade.GetComponent (typeof(SCR_shadow))).fadeOut ();
actionNext ();
		}
if (action == 18) {
// Sinks 0.35 units/s; from ground height 0 it reaches the -0.6 removal depth after about 1.7 s.
pos.y = pos.y - Time.deltaTime * 0.35f;
((SCR_shaker)GetComponent (typeof(SCR_shaker))).shake (.3f);
transform.position = pos;
Vector3 position = transform.position;
position.x += ((SCR_shaker)GetComponent (typeof(SCR_shaker))).shakeOffset.x;
position.z += ((SCR_shaker)GetComponent (typeof(SCR_shaker))).shakeOffset.z;
transform.position = position;
colour = Mathf.MoveTowards (colour, 0, Time.deltaTime * 0.5f);
updateDisplay (1);
				if (pos.y <= -0.6f) {
((SCR_main)GameObject.FindWithTag ("Main").GetComponent (typeof(SCR_main))).destroyObj (this.gameObject);
((SCR_shaker)GetComponent (typeof(SCR_shaker))).kill ();
				}
			}
// Arrival states keep the spawn sound's volume and pan matched to the soldier's x position.
if (action >= 20 && action < 60) {
((SCR_sound)GetComponent (typeof(SCR_sound))).updateDist (transform.position.x);
				if (action == 20 && actionCounter >= 1) {
if (spawner.shadowOn) {
shade = (GameObject)UnityEngine.Object.Instantiate (((SCR_main)GameObject.FindWithTag ("Main").GetComponent (typeof(SCR_main))).shadowObj, Vector3.zero, new Quaternion (0, 0, 0, 0));
((SCR_shadow)shade.GetComponent (typeof(SCR_shadow))).startUp (5.65f);
((SCR_shadow)shade.GetComponent (typeof(SCR_shadow))).fadeIn ();
((SCR_shadow)shade.GetComponent (typeof(SCR_shadow))).updatePos (new Vector2 (central.transform.position.x, central.transform.position.z));
}
// A small downward speed makes the body drift 0.2 units/s during the fade-in, before gravity is
// added in action 22.
fallSpeed [0] = -0.2f;
actionNext ();
				}
if (action == 21 && alpha < 1) {
// Alpha goes from 0 to 1 in one second; at 1 the fade material is swapped for the normal one and
// SCR_defenceSetup is removed, after its material and texture are read.
alpha += Time.deltaTime * 1f;
if (!(alpha < 1)) {
alpha = 1;
if (!iOS) mesh.renderer.material = ((SCR_defenceSetup)GetComponent (typeof(SCR_defenceSetup))).defenceMat;
else mesh.renderer.enabled = true;
mesh.renderer.material.mainTexture = ((SCR_defenceSetup)GetComponent (typeof(SCR_defenceSetup))).defenceTex;
((SCR_flasher)mesh.GetComponent (typeof(SCR_flasher))).flash (1, 3);
UnityEngine.Object.Destroy (GetComponent (typeof(SCR_defenceSetup)));
updateDisplay (1);
actionNext ();
} else if (!iOS) updateDisplay (0);
}
if (action == 21 || action == 22) {
Vector3 position = transform.position;
position.y += fallSpeed [0] * Time.deltaTime;
transform.position = position;
}
			if (action == 22) {
colour = Mathf.MoveTowards (colour, 0.5f, Time.deltaTime * 2);
// Speed grows downward by 30 units/s each second; from about 1.5 units up and moving at -0.2, the
// ground is reached after roughly 0.3 s.
fallSpeed [0] = fallSpeed [0] - fallSpeed [1] * Time.deltaTime;
if (!(transform.position.y > 0)) {
spawner.createImpact (0, 1f, new Vector3 (central.transform.position.x, transform.position.y, central.transform.position.z));
Vector3 position = transform.position;
position.y = 0;
transform.position = position;
colour = 0.5f;
playAnim (11);
					actionNext ();
				}
updateDisplay (1);
			}
if (action == 23 && actionCounter >= 0.45f) {
((SCR_enemyTarget)GetComponent (typeof(SCR_enemyTarget))).targetable = true;
setAction (0);
				// A timer of 100 exceeds any idle limit, so the first target search happens on the
				// next frame.
				actionCounter = 100;
			}
		}
	}

	/// <summary>
	/// Picks the closest targetable enemy whose centre lies within range[0] plus its hitRadius,
	/// ranking by squared distance. With hitRadius 0.5 an enemy is taken at 6.5 units or less and
	/// then kept until beyond 7.5. With no candidate, target is left unchanged.
	/// </summary>
	private void findTarget ()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		if (enemies.Length > 0) {
			float leastDist = float.PositiveInfinity;
			float dist;
			Vector3 offset;
			float sqrDist;
			foreach (GameObject enemy in enemies) {
					if (((SCR_enemy)enemy.GetComponent (typeof(SCR_enemy))).targetable) {
					dist = Vector2.Distance (new Vector2 (enemy.transform.position.x, enemy.transform.position.z), new Vector2 (transform.position.x, transform.position.z));
					if (!(dist > range [0] + ((SCR_enemy)enemy.GetComponent (typeof(SCR_enemy))).hitRadius)) {
						offset = new Vector3 (enemy.transform.position.x, 0, enemy.transform.position.z) - new Vector3 (transform.position.x, 0, transform.position.z);
						sqrDist = offset.sqrMagnitude;
						if (!(sqrDist >= leastDist)) {
										target = (SCR_enemy)enemy.GetComponent (typeof(SCR_enemy));
										leastDist = sqrDist;
									}
							}
					}
				}
		}
	}

	private void updateGunShot ()
{
// When the target is gone, the tracer keeps pointing at the last stored position.
if (target) targetPos = target.pos;
gunShot.updatePos (muzzleFlare.transform.position, targetPos);
	}
	private void hitTarget ()
	{
		target.hit (3, 0, new Vector3 (transform.position.x, 0, transform.position.z), 6, this.gameObject, 0);
	}

	private void playAnim (int newAnim)
	{
		// Injured soldiers use the second set: a request for 2 (fire_0) plays 6 (fire_1).
		if (newAnim <= 3 && injured)
			newAnim += 4;
// Any animation change calls kill on the current tracer, so it accompanies only the firing
// animation.
if (gunShot) gunShot.kill ();
anim = newAnim;
float fadeTime = cfSpeedArray [anim];
// Hurt clips are rewound so a repeated hit replays from the start.
if (anim == 3 || anim == 7)
animation.Rewind (animArray [anim]);
if (fadeTime == 0) {
animation.Rewind (animArray [anim]);
animation.Play (animArray [anim]);
		} else
			animation.CrossFade (animArray [anim], fadeTime);
	}

	private void updateDisplay (int com)
	{
		if (com == 0)
			mesh.renderer.material.SetColor ("_TintColor", new Color (0.5f, 0.5f, 0.5f, alpha * 0.5f));
		if (com == 1)
			mesh.renderer.material.SetColor ("_Color", new Color (colour, colour, colour, 1));
	}

	public virtual void hit (Vector3 hitOrigin)
	{
		// setAction(10) clears the target, so the facing code in Update does not override this
		// turn toward the hit's source.
		setAction (10);
		Vector3 offset = new Vector3 (hitOrigin.x, 0, hitOrigin.z) - new Vector3 (transform.position.x, 0, transform.position.z);
		rotTarget = Quaternion.LookRotation (offset);
		mesh.renderer.material.mainTexture = lControl.soldierTex [1];
		((SCR_flasher)mesh.GetComponent (typeof(SCR_flasher))).flash (0, 2);
	}

	public virtual void @event (int com)
	{
		// Only future animations switch to the injured set; the current clip keeps playing.
		if (com == 0)
			injured = true;
		if (com == 1) {
			lControl.soldierKilled ();
			mesh.renderer.material.mainTexture = lControl.soldierTex [1];
			((SCR_flasher)mesh.GetComponent (typeof(SCR_flasher))).flash (0, 4);
			setAction (15);
		}
	}

	public virtual void cutsceneEvent (int com)
{
// Event 0 places the soldier and starts the walk-in (60–64), 1 the reposition at 70, 2 the
// facing-and-chat from 75, and 3 only plays the ready animation.
if (com == 0) {
cutscene = (SCR_cutscene)GameObject.FindWithTag ("GameController").GetComponent (typeof(SCR_cutscene));
setAction (60);
playAnim (12);
transform.position = new Vector3 (0.8f, 0, -3.62f);
mesh.renderer.material.mainTexture = ((SCR_defenceSetup)GetComponent (typeof(SCR_defenceSetup))).defenceTex;
		}
if (com == 1)
setAction (70);
if (com == 2) {
playAnim (12);
setAction (75);
rotTarget = Quaternion.Euler (0, 314.1f, 0);
transform.rotation = rotTarget;
		}
if (com == 3)
playAnim (16);
	}

	private void updateCutScene ()
	{
		if (action == 60 && actionCounter >= 0.85f) {
cutscene.@event (0);
playAnim (17);
actionNext ();
		}
if (action == 61) {
// Walks forward at 1 unit/s until z passes -1.34, then snaps to exactly -1.34.
transform.position = transform.position + transform.forward * Time.deltaTime * 1;
if (transform.position.z > -1.34f) {
Vector3 position = transform.position;
position.z = -1.34f;
transform.position = position;
playAnim (12);
actionNext ();
			}
		}
		if (action == 62 && actionCounter >= 0.25f) {
playAnim (13);
cutscene.@event (1);
actionNext ();
		}
		if (action == 63 && actionCounter >= 0.9f) {
playAnim (14);
actionNext ();
		}
		if (action == 70 && actionCounter >= 0.5f) {
transform.position = new Vector3 (2.02f, 0, -0.57f);
rotTarget = Quaternion.Euler (0, 337.51f, 0);
transform.rotation = rotTarget;
actionNext ();
		}
		if (action == 71 && actionCounter > 1.6f)
				playAnim (15);
		if (action == 75 && actionCounter >= 0.2f) {
playAnim (13);
actionNext ();
		}
		// States 64 and 77 have no branch, so the chat loop plays until a cutsceneEvent changes
		// state.
		if (action == 76 && actionCounter >= 0.9f) {
playAnim (14);
actionNext ();
		}
	}

	public virtual void footStep (int com)
	{
		((SCR_sound)mesh.GetComponent (typeof(SCR_sound))).playSound (com);
	}
}
