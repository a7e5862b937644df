/*
 * Runs a short-lived cinematic camera rig for combat slides, a death sequence, a level intro and a
 * victory screen. One of the startUp entry points sets start and target values for the child
 * camera's offset, look point, yaw/roll, field of view and time scale. Each Update eases those
 * values toward their targets, applies shake, and advances a timed state machine that triggers
 * level events and new shots. updateDisplay turns the current values into transforms. Awake must
 * run before any startUp, because it finds the camera child, the main object and the level
 * controller and creates the shake helper. removeCam ends the rig and hands control back to the
 * main camera data.
 */
using UnityEngine;

public class SCR_camDynamic : MonoBehaviour
{
	public GameObject speedLineObj;
	private GameObject main;
	private SCR_level lControl;
	private GameObject speedLine;
	private GameObject screenFlash;
	
	/// <summary>
	/// Selects the sequence: below 10 are combat shots (0, 1, 5, 6, 8) that follow the midpoint of
	/// two targets, 10 is failure, 20 is intro, 30 is success; updatePos and updateDisplay branch
	/// on these ranges.
	/// </summary>
	private int type;
	private bool fading;
	private Transform cam;
	/// <summary>
	/// Combat and intro use two targets, failure and success use one; updateBasePos reads
	/// target[1], so updatePos calls it only while type is below 10.
	/// </summary>
	private Transform[] target;
	//DIRECT
	private Vector3 camPos;
	private Vector3 camPosTarget;
	private Vector3 camLook;
	private Vector3 camLookTarget;
	/// <summary>
	/// Base orientation of the rig; rot.x is added as yaw around up and rot.z as roll of the
	/// camera.
	/// </summary>
	private Quaternion rotInitial;
	private float fov;
	private float fovTarget;
	private Vector3 rot;
	private Vector3 rotTarget;
	/// <summary>
	/// Lerp rate for all interpolated values; it moves toward moveSpeedTarget each frame, so
	/// setting it to 0 makes a shot start still and ease in.
	/// </summary>
	private float moveSpeed = 20;
	private float moveSpeedTarget = 20;
	private Vector3 basePosTarget;
	//END DIRECT
	private int dir = 1;
	/// <summary>
	/// State codes are grouped by sequence: 0 ends a combat shot, 10 to 13 failure, 20 to 25 intro,
	/// 30 to 36 success.
	/// </summary>
	private int state;
	private float stateCounter;
	private GameObject shakeDir;
	private Vector3 shakeOffset;
	private float shakeScale = 0.05f;
	private Vector3 shakeCurrent;
	private Vector3 shakeTarget;
	/// <summary>
	/// Current shake strength; it decays over time and new directions are picked only while it is
	/// above zero.
	/// </summary>
	private float shakeAmount;
	private float shakeCounter;
	private float shakeSpeed;
	/// <summary>
	/// Scales both how often the shake changes direction and how fast it decays.
	/// </summary>
	private float shakeMult = 1;
	private float speedLineAlpha = 1;
	private float speedLineAlphaTarget = 1;
	private float speedLineAlphaMult = 0.25f;
	private float tScale = 1;
	private float tScaleTarget = 1;
	private float tScaleSpeed = 10;
	private bool clicked;
	/// <summary>
	/// Number of Updates during which an intro click is ignored.
	/// </summary>
	private int clickCD = 5;
	
	public void Awake()
	{
		// All per-shot camera offsets are local to this rig, so moving or rotating the rig carries
		// the camera.
		cam = transform.Find("cam");
		main = GameObject.FindWithTag("Main");
		lControl = (SCR_level) GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_level));
		((SCR_camData)GameObject.FindWithTag("MainCamera").GetComponent(typeof(SCR_camData))).setCamDynamic(true);
		// Bare object used only as a rotating direction source for newShake.
		shakeDir = new GameObject("dir_shake");
	}
	
	public void startUp(int com, Transform t0, Transform t1) //Command Type, 2 Targets
	{
		((SCR_sound)GetComponent(typeof(SCR_sound))).playSound(0);
		((SCR_sound)cam.GetComponent(typeof(SCR_sound))).playSound(0);
		speedLine = (GameObject) Instantiate(speedLineObj, Vector3.zero, new Quaternion(0,0,0,0));
		type = com;
		// A value from 0 to 100; at 50 or above dir flips for the DSLIDE and FINALHIT shots.
		float chance = Random.Range(0f,100f);
		target = new Transform[2];
		target[0] = t0;
		target[1] = t1;
		// Both at 0.05, so updateTime sets Time.timeScale to 0.05; stateCounter adds scaled time,
		// so state 0's 0.195 seconds lasts about 3.9 real seconds.
		tScale = 0.05f;
		tScaleTarget = 0.05f;
		//SUBSLIDE
		if(com == 0 || com == 1)
		{
			if(com == 1) dir = -1;
			rotInitial = t0.transform.rotation;
			fov = 20;
			fovTarget = 90;
			rot = new Vector3(15f*-dir,0,20f*dir);
			rotTarget = new Vector3(40f*dir,0,20f*-dir);
			camPos = new Vector3(0,1.25f,-1f);
			camPosTarget = new Vector3(0,0.15f,-0.5f);
			camLook = new Vector3(0,0.75f,0);
			camLookTarget = new Vector3(0,0.75f,0);
		}
		//DSLIDE
		if(com == 5 || com == 6)
		{
			if(chance >= 50) dir = -1;
			// Flat direction from t0 to t1, so the rig faces along the slide.
			Vector3 dPos = new Vector3(target[1].transform.position.x,0,target[1].transform.position.z) - new Vector3(target[0].transform.position.x,0,target[0].transform.position.z);
			rotInitial = Quaternion.LookRotation(dPos);
			fov = 20;
			fovTarget = 90;
			rot = new Vector3(40f*-dir,0,20*dir);
			rotTarget = new Vector3(25f*dir,0,20*-dir);
			camPos = new Vector3(0,1.25f,-1f);
			camPosTarget = new Vector3(0,0.25f,-0.5f);
			camLook = new Vector3(0,0.4f,0);
			camLookTarget = new Vector3(0,0.25f,0);
		}
		//FINALHIT
		if(com == 8)
		{
			if(chance >= 50) dir = -1;
		
			rot = new Vector3(40f*-dir,0,20*-dir);
			rotTarget = new Vector3(25f*dir,0,20*dir);
			camPos = new Vector3(0,1.25f,-1.2f);
			camPosTarget = new Vector3(0,0.2f,-2.2f);
			camLook = new Vector3(0,0.4f,0);
			camLookTarget = new Vector3(0,1.3f,0);
			fov = 20;
			fovTarget = 90;
			// FINALHIT takes its facing from t1 rather than from the line between targets.
			rotInitial = t1.transform.rotation;
			speedLine.transform.position = new Vector3(target[0].transform.position.x, -1, target[0].transform.position.z);
			speedLine.transform.localEulerAngles = new Vector3(270,0,0);
			speedLine.transform.localScale = new Vector3(100,100,250);
			((SCR_texScroll) speedLine.GetComponent(typeof(SCR_texScroll))).texSpeed[1] = 80;
		}
		
		// Snaps the rig to the targets' midpoint at once instead of easing there.
		updateBasePos();
		transform.position = basePosTarget;
		// For slide shots the speed line is set at t0 and 0.7 high, aimed at t1, then pulled back
		// 4.75 units.
		if(com < 8)
		{
			speedLine.transform.position = new Vector3(target[0].transform.position.x,0,target[0].transform.position.z);
			speedLine.transform.LookAt(new Vector3(target[1].transform.position.x,0,target[1].transform.position.z));
			float sHeight = 0.7f;
			Vector3 newPos = speedLine.transform.position;
			newPos.y = sHeight;
			speedLine.transform.position = newPos;
			speedLine.transform.position -= speedLine.transform.forward*4.75f;
		}
		shake(2f);
		updateDisplay();
		updateTime();
		((SCR_gui) main.GetComponent (typeof(SCR_gui))).createScreenFlash(41);
	}
	
	//Start Screen
	public void startUpIntro(Transform t0, Transform t1)
	{
		type = 20;
		target = new Transform[2];
		target = new Transform[2] { t0, t1 };
		// Starts at 0 and rises toward 0.5, so the intro begins still.
		moveSpeed = 0;
		moveSpeedTarget = 0.5f;
		rotInitial = Quaternion.Euler(0,0,0);
		transform.position = Vector3.zero;
		
		fov = 50;
		fovTarget = 50;
		rot = new Vector3(0,0,0);
		rotTarget = new Vector3(0,0,0);
		
		if(((SCR_main) main.GetComponent(typeof(SCR_main))).level < 9)
		{
			camPos = new Vector3(0,0.75f,-1.1f);
			camPosTarget = new Vector3(0f,0.65f,-1.8f);
			camLook = new Vector3(0,0.65f,0);
			camLookTarget = new Vector3(0,0.5f,0);
		}
		else 
		{
			camPos = new Vector3(0,1.6f,2.49f);
			camPosTarget = new Vector3(0,1.4f,1.45f);
			camLook = new Vector3(0,1.85f,6.75f);
			camLookTarget = new Vector3(0,2.2f,6.75f);
		}
		// Starts the intro chain handled in updateState.
		state = 20;
		
		updateDisplay();
	}
	
	public void startUpSuccess(Transform t0)
	{
		type = 30;
		target = new Transform[1];
		target = new Transform[1] { t0 };
		moveSpeed = 0;
		moveSpeedTarget = 2.25f;
		rotInitial = Quaternion.Euler(0,0,0);
		transform.position = Vector3.zero;
		
		fov = 50;
		fovTarget = 50;
		rot = new Vector3(0,0,0);
		rotTarget = new Vector3(0,0,0);
		
		camPos = new Vector3(0,0.65f,-2.3f);
		camPosTarget = new Vector3(0f,0.65f,-0.95f);
		camLook = new Vector3(0,0.5f,0);
		camLookTarget = new Vector3(0,0.7f,0);
		state = 30;
		
		updateDisplay();
	}
	
	//Death Animation
	public void startUpFailure(Transform t0)
	{
		type = 10;
		float chance = Random.Range(0f,100f);
		if(chance >= 50) dir = -1;
		target = new Transform[1];
		
		target[0] = t0;
		moveSpeed = 5;
		moveSpeedTarget = 5;
		// Time begins at 0.85 and eases toward 0.2 for slow motion; state 10 later raises the
		// target to 1.
		tScale = 0.85f;
		tScaleTarget = 0.2f;
		rotInitial = target[0].transform.rotation;
		// Placed at the target; type 10 is not recentred by updatePos.
		transform.position = target[0].transform.position;
		fov = 20;
		fovTarget = 90;
		rot = new Vector3(35f*-dir,0,20*dir);
		rotTarget = new Vector3(15f*dir,0,20*-dir);
		camPos = new Vector3(0,0.4f,0.5f);
		camPosTarget = new Vector3(0,0.6f,0.8f);
		camLook = new Vector3(0,0.75f,0);
		camLookTarget = new Vector3(0,0.5f,0);
		
		state = 10;
		
		updateDisplay();
		updateTime();
	}
	
	public void Update()
	{
		// When the flash started in fadeOut reports it has finished, the flash fades back, level
		// event 3 fires and the rig is removed.
		if(fading && ((SCR_screenFlash) screenFlash.GetComponent(typeof(SCR_screenFlash))).fadeFinished)
		{
			((SCR_screenFlash) screenFlash.GetComponent(typeof(SCR_screenFlash))).fadeStart();
			lControl.@event(3);
			removeCam();
		}
		// Shake is updated first so updatePos, through updateDisplay, uses this frame's offset.
		updateShake();
		updatePos();
		updateTime();
		updateState();
		if(type == 20) updateClick();
		if(speedLine) updateSpeedLine();
	}
	
	private void updatePos()
	{
		if(type < 10) updateBasePos();
		// Rises at a rate tied to its own target; with a target of 5 it gains 2.25 per second.
		moveSpeed = Mathf.MoveTowards(moveSpeed, moveSpeedTarget, Time.deltaTime*moveSpeedTarget*0.45f);
		//Interpolate Values
		fov = Mathf.Lerp(fov,fovTarget, Time.deltaTime*moveSpeed);
		camPos = Vector3.Lerp(camPos,camPosTarget,Time.deltaTime*moveSpeed);
		rot = Vector3.Lerp(rot,rotTarget,Time.deltaTime*moveSpeed);
		camLook = Vector3.Lerp(camLook,camLookTarget,Time.deltaTime*moveSpeed);
		
		updateDisplay();
	}
	
	private void updateBasePos()
	{
		//SUBSLIDE
		basePosTarget = Vector3.Lerp(new Vector3(target[0].transform.position.x, 0, target[0].transform.position.z), new Vector3(target[1].transform.position.x, 0, target[1].transform.position.z), 0.5f);
		transform.position = Vector3.Lerp(transform.position, basePosTarget, Time.deltaTime*20);
	}
	
	private void updateState()
	{
		// Uses scaled time, so slow motion stretches every delay below.
		stateCounter += Time.deltaTime;
		if(state == 0)
		{
			if(stateCounter >= 0.195f)
			{
				Time.timeScale = 1;
				// Ends a combat shot: restores normal time, removes the rig, re-enables the player
				// and cycles enemies.
				removeCam();
				((SCR_ninjaControl) GameObject.FindWithTag("Player").GetComponent(typeof(SCR_ninjaControl))).alive = true;
				lControl.enemyCycle(0);
				stateNext();
			}
		}
	
		if(state == 10)
		{
			if(stateCounter >= 0.35f)
			{
				tScaleTarget = 1;
				tScaleSpeed = 2.5f;
				stateNext();
			}
		}
		
		if(state == 11)
		{
			if(stateCounter >= 0.2f)
			{
				moveSpeed = 1;
				moveSpeedTarget = 1f;
				fov = 15;
				fovTarget = 40;
				rot = new Vector3(0f,0f,50f*dir);
				rotTarget = new Vector3(0f,0f,0f);
				
				camPos = new Vector3(0,1.25f,0.15f);
				camPosTarget = new Vector3(0,4.8f,0.15f);
				camLook = new Vector3(0,0,0);
				camLookTarget = new Vector3(0,0,0);
				
				updateDisplay();
				stateNext();
			}
		}
		
		if(state == 12)
		{
			if(stateCounter >= 2.5f)
			{
				tScaleTarget = 0;
				tScale = 0;
				// Time is forced to 0 here; scaled deltaTime then stays 0, so stateCounter stops.
				updateTime();
				lControl.@event(6);
				stateNext();
			}
		}
		
		//CINEMATIC INTRO
		if(state == 20)
		{
			if(stateCounter >= 1.7f)
			{
				moveSpeedTarget = 6.5f;
				camPosTarget = new Vector3(0,1.13f,-2.7f);
				camLookTarget = new Vector3(0.2f,0.95f,0);
				rotTarget = new Vector3(-12f,0f,12f);
				stateNext();
			}
		}
		
		if(state == 21)
		{
			if(stateCounter >= 1.7f)
			{
				moveSpeed = 1;
				moveSpeedTarget = 5f;
				((SCR_ninjaAnim) target[0].GetComponent(typeof(SCR_ninjaAnim))).@event(1);
				camPosTarget = new Vector3(target[0].transform.position.x, 1.14f,-2.7f);
				camLookTarget = new Vector3(target[0].transform.position.x + 0f, 0.95f,0);
				rotTarget = new Vector3(0f,0f,0f);
				stateNext();
			}
		}
		
		if(state == 22)
		{
			if(stateCounter >= 1.1f)
			{
				moveSpeed = 1f;
				moveSpeedTarget = 5f;
				camPosTarget = new Vector3(target[0].transform.position.x + 0.38f, 1.03f,-3.6f);
				camLookTarget = new Vector3(target[0].transform.position.x + 0.4f, 0.45f,-1f);
				rotTarget = new Vector3(10f,0f,0f);
				fovTarget = 58;
				stateNext();
			}
		}
		
		if(state == 23)
		{
			if(stateCounter >= 0.3f)
			{
				// Uses state++ without resetting the counter, so state 24's 1.15 second wait
				// counts from the start of state 23.
				speedLine = (GameObject) Instantiate(speedLineObj, Vector3.zero, new Quaternion(0,0,0,0));
				((SCR_texScroll) speedLine.GetComponent(typeof(SCR_texScroll))).texSpeed[1] = -2.5f;
				speedLine.transform.position = new Vector3(target[0].transform.position.x,0.65f,target[0].transform.position.z - 3.5f);
				speedLineAlpha = 0;
				updateSpeedLine();
				state++;
			}
		}
		
		if(state == 24)
		{
			if(stateCounter >= 1.15f)
			{
				fadeOut();
				stateNext();
			}
		}
		
		//SUCCESS END SCREEN
		if(state == 30)
		{
			if(stateCounter >= 0.3f)
			{
				((SCR_gui) main.GetComponent(typeof(SCR_gui))).createText("VICTORY!",new Vector2(0.5f,0.25f),new Vector2(0, 0),null,new Vector2(0.3f,0.2f),"middle","yellow",1.55f,11,0);
				// The counter is not reset, so state 31 fires 2.1 seconds after state 30 began.
				state++;
			}
		}
		
		if(state == 31)
		{
			if(stateCounter >= 2.1f)
			{
				tScaleTarget = 0.7f;
				// Time moves toward 0.7 at 0.7 per second.
				tScaleSpeed = tScaleTarget;
				((SCR_ninjaControl) target[0].GetComponent(typeof(SCR_ninjaControl))).@event(2);
				transform.position = target[0].transform.position;
				rotInitial = target[0].transform.rotation;
				moveSpeed = 0;
				moveSpeedTarget = 6.5f;
				fov = 20;
				fovTarget = 40;
				rot = new Vector3(35f,0,10);
				rotTarget = new Vector3(-50f,0,-15);
				camPos = new Vector3(0,0.1f,2.5f);
				camPosTarget = new Vector3(0,1.1f,1.85f);
				camLook = new Vector3(0,0.85f,0);
				camLookTarget = target[0].transform.forward*0.3f + Vector3.up*0.75f;
				updateTime();
				updateDisplay();
				stateNext();
			}
		}
		
		if(state == 32)
		{
			if(stateCounter >= 0.3f)
			{
				lControl.@event(7);
				state++;
			}
		}
		
		if(state == 33)
		{
			if(stateCounter >= 1.3f)
			{
				fovTarget = 55;
				moveSpeed = 0;
				// A rate of 60 makes Lerp's t reach 1 within a few frames, so moveSpeed jumps the
				// shot almost at once.
				moveSpeedTarget = 60f;
				rotTarget = new Vector3(-11f,0,8.5f);
				camPosTarget = new Vector3(0,0.65f,2.8f);
				camLookTarget = target[0].transform.forward*0.45f + Vector3.up*1.1f;
				speedLine = (GameObject) Instantiate(speedLineObj, Vector3.zero, new Quaternion(0,0,0,0));
				((SCR_texScroll) speedLine.GetComponent(typeof(SCR_texScroll))).texSpeed[1] = 4.5f;
				speedLine.transform.position = new Vector3(target[0].transform.position.x,0.65f,target[0].transform.position.z) + target[0].transform.forward*3.5f;
				speedLine.transform.rotation = target[0].transform.rotation;
				speedLine.transform.Rotate(Vector3.up*180f);
				speedLineAlpha = 0;
				state++;
			}
		}
		
		if(state == 34)
		{
			if(stateCounter >= 1.5f)
			{
				// With a multiplier of 0.1, a 1.1 shake decays at 2 per second and lasts about
				// 0.55 scaled seconds.
				shakeMult = 0.1f;
				shake(1.1f);
				state++;
			}
		}
		
		if(state == 35)
		{
			if(stateCounter >= 1.95f)
			{
				tScaleTarget = 0;
				tScaleSpeed = 8.5f;
				((SCR_level) GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_level))).@event(5);
				state++;
			}
		}
	}
	
	private void fadeOut()
	{
		// Only the first call acts, so a repeated click or state cannot start a second fade.
		if(!fading)
		{
			lControl.@event(4);
			fading = true;
			((SCR_gui) main.GetComponent (typeof(SCR_gui))).removeText(15);
			screenFlash = ((SCR_gui) main.GetComponent(typeof(SCR_gui))).createScreenFlash(30);
		}
	}
	
	private void stateNext()
	{
		state++;
		// Resetting the counter makes the next state's delay count from now; branches that use
		// state++ keep the running count instead.
		stateCounter = 0;
	}
	
	public void updateDisplay()
	{
		cam.localPosition = camPos;
		cam.camera.fieldOfView = fov;
		transform.rotation = rotInitial;
		transform.Rotate(Vector3.up*rot.x);
		// For combat and failure the camera is pushed back by the flat distance from the rig to
		// target[0]; at the midpoint this is half the targets' separation, so the shot widens as
		// they part.
		if(type < 20)
		{
			float dist = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(target[0].transform.position.x, target[0].transform.position.z));
			cam.localPosition = new Vector3(cam.localPosition.x, cam.localPosition.y, cam.localPosition.z - dist);
		}
		
		// Aims before the roll, so the roll turns around the view axis.
		cam.LookAt(transform.position + camLook);
		cam.transform.Rotate(Vector3.forward*rot.z);
		
		//Shake
		cam.localPosition = new Vector3(cam.localPosition.x + shakeOffset.x, cam.localPosition.y, cam.localPosition.z);
		cam.localPosition = new Vector3(cam.localPosition.x, cam.localPosition.y + shakeOffset.z, cam.localPosition.z);
	}
	
	private void updateShake()
	{
		if(shakeAmount > 0)
		{
			// Capped at 1, so at most one new direction each frame; at 60 fps with a multiplier of
			// 1 that is one every frame, with 0.1 about every other frame.
			float changeMult = Time.deltaTime*350f*shakeMult;
			if(changeMult > 1) changeMult = 1;
			shakeCounter += changeMult;
			if(shakeCounter >= 1)
			{
				shakeCounter--;
				newShake();
			}
			// A shake of 2 at a multiplier of 1 lasts 0.1 scaled seconds.
			shakeAmount -= Time.deltaTime*20f*shakeMult;
			
			if(shakeAmount <= 0)
			{
				shakeAmount = 0;
				shakeTarget = Vector3.zero;
			}
		}
		
		// The Lerp rate is at least 0.5 per frame, so after the shake ends the offset settles back
		// to zero quickly.
		shakeCurrent = Vector3.Lerp(shakeCurrent, shakeTarget, Time.deltaTime*shakeAmount*25f + 0.5f);
		shakeOffset = shakeCurrent * shakeScale;
	}
	
	private void updateTime()
	{
		// While the level is paused, Time.timeScale is left to the pause logic.
		if(!lControl.paused)
		{
			tScale = Mathf.MoveTowards(tScale, tScaleTarget, Time.deltaTime*tScaleSpeed);
			Time.timeScale = tScale;
		}
	}
	
	private void newShake()
	{
		// Turning 140 to 220 degrees sends the shake roughly back the way it came, so it
		// oscillates.
		float dirChange = Random.Range(140f,220f);
		shakeDir.transform.Rotate(shakeDir.transform.up*dirChange);
		shakeTarget = shakeDir.transform.forward*shakeAmount;
	}
	
	public void shake(float sAmount)
	{
		// A weaker call never shortens a stronger shake in progress.
		if(sAmount > shakeAmount) shakeAmount = sAmount;
		float dirChange = Random.Range(0f,360f);
		shakeDir.transform.Rotate(shakeDir.transform.up*dirChange);
		newShake();
	}
	
	private void updateSpeedLine()
	{
		// Alpha moves toward 1 at 2 per second, so a line starting at 0 is fully shown after 0.5
		// seconds, and its tint stays at most a quarter opaque.
		speedLineAlpha = Mathf.MoveTowards(speedLineAlpha, speedLineAlphaTarget, Time.deltaTime*2f);
		speedLine.renderer.material.SetColor("_TintColor" ,new Color(1,1,1,speedLineAlpha*speedLineAlphaMult));
	}
	
	private void updateClick()
	{
		if(clickCD > 0) clickCD--;
		if(Input.GetMouseButton(0))
		{
			// Only the press edge counts; holding the button does not fire again until it is
			// released.
			if(!clicked)
			{
				if(clickCD == 0) fadeOut();
				clicked = true;
			}
		}
		else if(clicked) clicked = false;
	}
	
	private void removeCam()
	{
		if(speedLine) Destroy(speedLine);
		((SCR_camData) GameObject.FindWithTag("MainCamera").GetComponent(typeof(SCR_camData))).setCamDynamic(false);
		Destroy(shakeDir);
		((SCR_main) main.GetComponent (typeof(SCR_main))).destroyObj (gameObject);
	}
}
