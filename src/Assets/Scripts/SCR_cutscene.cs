using UnityEngine;

/// <summary>
/// Plays a timed cutscene: type 0 after the game, type 1 after a level. Each Update advances a
/// numbered state once stateCounter passes that state's delay.
/// </summary>
[System.Serializable]
public class SCR_cutscene : MonoBehaviour
{
	//local
	public int type; //0 = post-game, 1 = post-level
	
	/*SLOTS
	 * 0 = projectile
	 * 1 = newSoldier
	*/
	public GameObject[] effectObj;
	
	//references
	private GameObject main;
	private GameObject player;
	private GameObject ai;
	private GameObject soldier;
	private GameObject screenFlash;
	private GameObject levelLight;
	private GameObject mainframe; //AKA enemy
	private GameObject uploadBeam;
	private GameObject[] effect;
	private GameObject[] hideout;
	private GameObject aiHand;
	private GameObject cam; //main camera
	
	//state
	private int state = 0; //current intro state
	private float stateCounter = 0; //time since state update
	
	//cam
	private Quaternion camRotTarget; //camPosTarget and current handled by main camera
	private Vector3 camPosTarget;
	private Vector3 camPos;
	private float camSpeed; //0 = smooth, otherwise move at constant speed
	private float camSpeedTarget;
	
	private float camFov =60;
	private float camFovTarget =60;
	
	private float camShake; //0 = none, 1 = full
	private float camShakeTarget; //0 = none, 1 = full
	private float camShakeChangeSpeed =1.5f; //per second
	
	private float tScale =1f; //aka Time.timeScale
	private float tScaleTarget =1f; //aka Time.timeScale
	private float tScaleSpeed =1f; //time scale increase/decrease (per second, real time)
	
	//sound
	private Transform[] soundFX;
	private int loopSlot; //0 = FX_upload in soundFX, 1 = FX_destruct in soundFX
	private float[] loopRange =new float[2];
	//slot0 = 0.4s, 0.4s
	//slot1 = 0.15s, 0.25s
	private bool loopOn;
	private float loopCounter;
	private float loopLimit;
	
	//skip arrow
	private float skipArrowCD = 0.65f; //countdown, 0 = time to create
	private GameObject skipArrow; //reference
	
	public virtual void Awake ()
	{
		// Clears any slow motion left over; the post-game explosion lowers timeScale.
		Time.timeScale =1;
		
		//find
		main =GameObject.FindWithTag("Main");
		cam =GameObject.FindWithTag("MainCamera");
		
		Vector3 playerPos =new Vector3(0,0,0);
		
		if (type ==0)
		{
		//sound
		soundFX =new Transform[2]; //children
		// The order matches loopSlot: 0 upload, 1 destruct.
		soundFX =new Transform[] {transform.Find("FX_upload"), transform.Find("FX_destruct")};
		
		setLoop(0);
		
		//level setup
		GetComponent <SCR_levelSetup>().startUp(9);
		
		//AI
		ai =(GameObject) Instantiate(GetComponent <SCR_levelSetup>().aiObj, Vector3.zero, new Quaternion(0,0,0,0));
		
		aiHand =ai.transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_armUpper_L/BONE_armLower_L/BONE_hand_L").gameObject;
		GameObject arm =ai.transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_armUpper_L/BONE_armLower_L").gameObject;
		
		//effect
		effect =new GameObject[1];
		effect[0] =GameObject.Find("uploadGlow");
		
		Transform newParent =effect[0].transform;
		// The glow is parented to the forearm so it follows the animation, then placed 0.22 back
		// along the arm.
		newParent.parent =arm.transform;
		
		effect[0].transform.localScale =new Vector3(1,1,1);
		effect[0].transform.localEulerAngles =Vector3.zero;
		effect[0].transform.localPosition =new Vector3(-0.22f,0,0);
		
		// Set here because the player is created after this block.
		playerPos =new Vector3(0.76f,0,-2f); //pre-emptive
		
		//level light
		levelLight =(GameObject) Instantiate(GetComponent <SCR_levelSetup>().lightObj, Vector3.zero, new Quaternion(0,0,0,0));
		levelLight.GetComponent <SCR_light>().startUp(9);
		
		//mainframe
		mainframe =(GameObject) Instantiate(GetComponent <SCR_levelSetup>().mainframeObj, Vector3.zero, new Quaternion(0,0,0,0));
		}
		
		//player
		player =(GameObject) Instantiate(GetComponent <SCR_levelSetup>().playerObj, playerPos, new Quaternion(0,0,0,0));
		
		if (type ==0)
		{
		player.GetComponent <SCR_ninjaAnim>().startUpMenu(2); //hands x2
		
		//AI
		ai.GetComponent <SCR_ai>().startUpMenu(2);
		
		//cam
		setCamPos(new Vector3(0.94f,0.5f,2.4f)); //before fade in
		setCamRot(Quaternion.Euler(343.8f,323.5f,8.5f));
		// The target yaw is about 8 degrees past the start, giving a slow pan as camSpeed ramps
		// up.
		camRotTarget =Quaternion.Euler(343.8f,331.49f,8.5f);
		camSpeedTarget =0.65f;
		
		// Only type 0 drops the level setup; type 1 still reads its aiObj in state 10.
		Destroy(GetComponent <SCR_levelSetup>());
		
		//music
		main.GetComponent <SCR_main>().playMusicFadeIn(2, 42);
		}
		
		if (type ==1)
		{
		//sound
		soundFX =new Transform[1]; //children
		soundFX =new Transform[] {transform.Find("FX_alarm")};
		
		setLoop(0);
		
		//effect
		hideout =new GameObject[1];
		// For type 1, effect slot 0 holds the hideout.
		hideout[0] =(GameObject) Instantiate(effectObj[0], Vector3.zero, new Quaternion(0,0,0,0));

		//player
		player.GetComponent <SCR_ninjaAnim>().startUpMenu(0); //none
		
		//cam
		setCamPos(new Vector3(-0.2f,0.8f,0.3f)); //before fade in
		setCamRot(Quaternion.Euler(343.62f,41.42f,0));
		
		camPosTarget =new Vector3(-0.29f,0.8f,0.24f);
		camSpeedTarget =0.65f;
		
		//scene stuff
		main.GetComponent <SCR_main>().level =0;
		main.GetComponent <SCR_main>().playMusic(0);
		}
		
		//flash screen
		main.GetComponent <SCR_gui>().createScreenFlash(11);
	}
	
	//local - start sound loop
	void setLoop(int com)
	{
		// A zero limit lets the first sound play on the first loop update. Type 0 slot 0 plays
		// every 0.4 s and slot 1 every 0.15 to 0.25 s; type 1 plays every 2 s.
		loopLimit =0;
		loopCounter =0;
		
		if (type ==0)
		{
		if (com ==0) loopRange =new float[2] {0.4f, 0.4f};
		if (com ==1) loopRange =new float[2] {0.15f, 0.25f};
		}
		
		if (type ==1 && com ==0) loopRange =new float[2] {2f, 2f};
		
		loopSlot =com;
	}
	
	public virtual void Update ()
	{
		//state
		if (type ==0) updateState0();
		else {
			updateState1();
		}
		
		//skip arrow
		if (skipArrowCD > 0)
		{
			// After 0.65 s an arrow is offered: skip (55) in type 1 once progress is above 0, or
			// new soldier (56) in type 0 from progress 11. Otherwise no arrow appears.
			skipArrowCD -=Time.deltaTime;
			
			if (skipArrowCD <=0)
			{
			skipArrowCD =0;
			
			//create?
			int com =0;
			
			if (type ==1 && main.GetComponent <SCR_main>().progress >0)  com =55; //skip
			if (type ==0 && main.GetComponent <SCR_main>().progress >=11)  com =56; //new soldier
			
			if (com >0)
			{
			//no text
			Vector2 pos =new Vector2(0.885f, 0.125f);
			skipArrow =main.GetComponent <SCR_gui>().createOption(com, string.Empty, pos, 3, 0);
			}
			}
		}
		
		//sound
		if (loopOn) updateDestruct();
		
		//time scale
		if (tScale != tScaleTarget)
		{
			tScale =Mathf.MoveTowards(tScale, tScaleTarget, Time.deltaTime *tScaleSpeed);
			Time.timeScale =tScale;
		}
		
		//cam
		updateCam();
	}
	
	//local - post-game cutscene
	void updateState0()
	{	
		// stateNext zeroes the counter but a bare state++ does not, so later delays count from the
		// last reset. States 2, 3 and 4 fire 0.2, 2.1 and 3.35 s after state 2 began.
		stateCounter +=Time.deltaTime;
		
		//meta
		if (state ==0 && stateCounter >=4)
		{
		ai.GetComponent <SCR_ai>().cutsceneEvent(0); //say something
		setCamPos(new Vector3(0.5f,0.5f,5.5f));
		setCamRot(Quaternion.Euler(344.3f,234.2f,0));
		camSpeedTarget =0;
		
		stateNext();
		}
		
		if (state ==1 && stateCounter >=0.45f)
		{
		//slam onto mainframe, using torrent
		camPosTarget =new Vector3(0.45f,0.3f,4.19f);
		camRotTarget =Quaternion.Euler(325.2f,341.16f,9.1f);
		
		camSpeedTarget =4.5f;
		
		stateNext();
		}
		
		//effect (at camPosTarget)
		if (state ==2 && stateCounter >=0.2f)
		{		
		effect[0].GetComponent <ParticleEmitter>().emit =true;
		loopOn =true;
		createUploadBeam();

		state++;
		}
		
		//send virus to mainframe
		if (state ==3 && stateCounter >=2.1f)
		{
		mainframe.GetComponent <SCR_mainframe>().@event(0); //start
		state++;
		}
		
		//effect (explosion)
		if (state ==4 && stateCounter >=3.35f)
		{		
		main.GetComponent <SCR_gui>().createScreenFlash(41); //brief silhouette flash
		
		mainframe.GetComponent <SCR_mainframe>().@event(1); //destruct
		
		GameObject.Find("miniExplosions").GetComponent <ParticleEmitter>().emit =true;
		
		levelLight.GetComponent <SCR_light>().changeColour(new Vector3(1,0.0627f,0),5f,0.1f);
		
		//cam
		camShakeTarget =0.275f;
		
		stateNext();
		}
		
		//destruct idle
		if (state ==5 && stateCounter >=0.75f)
		{
		setLoop(1);
		
		state++;
		}
		
		//end
		if (state ==6 && stateCounter >=1.65f)
		{		
		uploadBeam.GetComponent <SCR_torrentBeam>().kill();
		effect[0].GetComponent <ParticleEmitter>().emit =false;
		ai.GetComponent <SCR_ai>().cutsceneEvent(1); //lose concentration
		
		stateNext();
		}
		
		//shine
		if (state ==7 && stateCounter >=0.65f)
		{			
		mainframe.GetComponent <SCR_mainframe>().@event(2); //open up
	
		GameObject shine =GameObject.Find("shineBeam");
		shine.transform.position =new Vector3(0, mainframe.transform.position.y +1.4f, 6.75f);
		shine.GetComponent <ParticleEmitter>().emit =true;
		
		setCamPos(new Vector3(3.11f,0.37f,2.2f));
		setCamRot(Quaternion.Euler(346,299.37f,5)); //view it from behind
		camSpeedTarget =0;
		
		stateNext();
		}
		
		//send
		if (state ==8 && stateCounter >=0.2f)
		{		
		ai.GetComponent <SCR_ai>().cutsceneEvent(2); //say something
		
		stateNext();
		}
		
		//turn to shine and raise hand
		if (state ==9 && stateCounter >=1.25f)
		{
		camPosTarget =new Vector3(3.11f,0.37f,0.5f);
		camRotTarget =Quaternion.Euler(355f,196.6f,349.2f); //watch
		camFovTarget =30f;
		camSpeedTarget =0.635f;
		
		stateNext();
		}
		
		if (state ==10 && stateCounter >=1)
		{
		player.GetComponent <SCR_ninjaAnim>().cutsceneEvent(0); //raise hand
		
		stateNext();
		}
		
		//flash!
		if (state ==11 && stateCounter >=1)
		{
		// State 12 has no handler, so the sequence waits here until @event(0) jumps to 20.
		GetComponent <SCR_sound>().playSound(0);
		stateNext();
		}
		
		//next level
		if (state ==20 && stateCounter >=1)
		{
		if (skipArrow) skipArrow.GetComponent <SCR_option>().kill();
			
		screenFlash =main.GetComponent <SCR_gui>().createScreenFlash(31); //full, slow
		
		//music
		main.GetComponent <SCR_main>().fadeMusic(0,1);
		
		stateNext();
		}
		// This state waits on the flash, not on time.
		if (state ==21 && screenFlash.GetComponent <SCR_screenFlash>().fadeFinished)
		{
		main.GetComponent <SCR_main>().gotoScene = 5;
		main.GetComponent <SCR_main>().fadeOut(1); //white
		
		stateNext();
		}
		
		// The beam start is refreshed every frame so it tracks the moving hand.
		if (uploadBeam) uploadBeam.GetComponent <SCR_torrentBeam>().updateBeam(aiHand.transform.position);
	}
	
	//local - post-level cutscene
	void updateState1()
	{
		// States 2 to 9, 14, 16 and 23 have no handler; textBoxFinished moves on from them.
		stateCounter +=Time.deltaTime;
		
		//meta
		if (state ==0 && stateCounter >=2.85f)
		{
		//now focus on soldier
		setCamPos(new Vector3(-0.6f,0.6f,1.2f));
		setCamRot(Quaternion.Euler(342f,135.1f,0));

		camSpeedTarget =0;
		camFov =68f;
		camFovTarget =68f;
		// Set directly so the new field of view shows on this frame instead of being lerped
		// toward.
		cam.camera.fieldOfView =camFov;
		
		stateNext();
		}
		
		//spawn
		if (state ==1 && stateCounter >=0.2f)
		{
		soldier =(GameObject) Instantiate(effectObj[1], Vector3.zero, new Quaternion(0,0,0,0));
		soldier.GetComponent <SCR_soldier>().cutsceneEvent(0);

		hideout[0].GetComponent <SCR_hideout>().openDoor(0, true);
	
		stateNext();
		}
		
		//ai talk
		if (state ==10 && stateCounter >=0.15f)
		{
		ai =(GameObject) Instantiate(GetComponent <SCR_levelSetup>().aiObj, Vector3.zero, new Quaternion(0,0,0,0));
		ai.GetComponent <SCR_ai>().startUpMenu(3);

		setCamPos(new Vector3(-0.55f,0.45f,-2));
		setCamRot(Quaternion.Euler(347.9f,115f,0));
		
		camPosTarget =new Vector3(-0.27f,0.55f,-2.4f);
		camRotTarget =Quaternion.Euler(352.7f,30.25f,0);
		camSpeedTarget =3.25f;
		
		camFov =30f;
		camFovTarget =45f;
		cam.camera.fieldOfView =camFov;
		
		soldier.GetComponent <SCR_soldier>().cutsceneEvent(1);
		player.GetComponent <SCR_ninjaAnim>().cutsceneEvent(10); //flash hand up - AI
		
		stateNext();
		}
		
		//door
		if (state ==11 && stateCounter >=1.95f)
		{		
		hideout[0].GetComponent <SCR_hideout>().openDoor(0, false);
		
		// With no counter reset, state 12 fires 1.75 s after the door closes (3.7 - 1.95).
		state ++;
		}
		
		//player comes back in view
		if (state ==12 && stateCounter >=3.7f)
		{
		setCamPos(new Vector3(0.14f,0.75f,0.33f));
		setCamRot(Quaternion.Euler(358.7f,131.77f,0));
		camPosTarget =new Vector3(0,0.75f,0.33f);
		camRotTarget =Quaternion.Euler(358.7f,129,0);
		camSpeedTarget =0.95f;
		
		camFov =50f;
		camFovTarget =50f;
		cam.camera.fieldOfView =camFov;
		
		soldier.GetComponent <SCR_soldier>().cutsceneEvent(2); //leave on player's left
		
		stateNext();
		}
		
		//create textbox
		if (state ==13 && stateCounter >=0.15f)
		{
		main.GetComponent <SCR_gui>().createTextBox(75, new Vector2(0.6f, 0.25f));
		
		player.GetComponent <SCR_ninjaAnim>().cutsceneEvent(13); //shocked
		
		stateNext();
		}
		
		//cam pan right, wait for new soldier
		if (state ==15 && stateCounter >=0.15f)
		{
		main.GetComponent <SCR_gui>().createTextBox(80, new Vector2(0.7f, 0.7f));
		
		stateNext();
		}
		
		//new soldier, AI sirens
		if (state ==20 && stateCounter >=0.15f)
		{
		//get ready for siren
		GetComponent <SCR_sound>().playSound(0);
		hideout[0].GetComponent <SCR_hideout>().startAlarm();
		loopOn =true;
		// A counter above the limit makes the first siren play on the next update.
		loopCounter =100;
		cam.GetComponent <SCR_shaker>().shake(1.75f);
		camShakeTarget =0.2f;
		
		player.GetComponent <SCR_ninjaAnim>().cutsceneEvent(11); //look at AI
		soldier.GetComponent <SCR_soldier>().cutsceneEvent(3); //run TO hideout
		ai.GetComponent <SCR_ai>().cutsceneEvent(3); //happy
		
		stateNext();
		}
		
		if (state ==21 && stateCounter >=0.4f)
		{		
		main.GetComponent <SCR_gui>().createTextBox(85, new Vector2(0.55f, 0.67f));
		
		//fix for quick loop, after this the sirnes WONT loop! (as loopLimit is not reset)
		state ++;
		}
		
		//play again, but faster (still can) - after textbox
		if (state ==22 && stateCounter >=1)
		{
		ai.GetComponent <SCR_ai>().cutsceneEvent(4); //repeat lenght 0.7s

		stateNext();
		}
		
		//creep over HF to see new soldier
		if (state ==25 && stateCounter >=0.2f)
		{		
		player.GetComponent <SCR_ninjaAnim>().cutsceneEvent(12);
		
		setCamPos(new Vector3(1.55f,0.72f,-0.81f));
		setCamRot(Quaternion.Euler(347.6f,274.7f,0));

		camFov =60f;
		camFovTarget =60f;
		cam.camera.fieldOfView =camFov;
		
		stateNext();
		}
		
		if (state ==26 && stateCounter >=0.4f)
		{		
		ai.GetComponent <SCR_ai>().cutsceneEvent(5); //happy

		// The counter keeps running, so state 27 fires 2.1 s after this event.
		state++;
		}
		 
		if (state ==27 && stateCounter >=2.5f)
		{
		//cam pan to follow soldier, slow, zoom in a bit
		setCamPos(new Vector3(0,0.74f,0));
		setCamRot(Quaternion.Euler(347.17f,270f,0));
		
		camRotTarget =Quaternion.Euler(337,270,0);
		camPosTarget =new Vector3(-1.7f,0.4f,0);
		
		camFov =40f;
		camFovTarget =55f;
		cam.camera.fieldOfView =camFov;
		camSpeedTarget =1.4f;
		
		camShakeTarget =0;
		// At this rate the 0.2 shake takes about 2.7 s to die out.
		camShakeChangeSpeed =0.075f;
		
		state ++;
		}
		
		//end
		if (state ==28 && stateCounter >=3.4f)
		{
		//unskipable now
		if (skipArrow) skipArrow.GetComponent <SCR_option>().kill();
		
		hideout[0].GetComponent <SCR_hideout>().openDoor(1, true); //actual
		
		stateNext();
		}
		
		if (state ==29 && stateCounter >=1.25f)
		{
		loopOn =false;
		
		soundFX[0].GetComponent <SCR_soundStack>().fadeOut(0.05f);
		
		//go back to main menu
		if (main.GetComponent <SCR_main>().progress ==0) main.GetComponent <SCR_main>().gotoScene =1; //menu (first gotoScene =2)
		else {
			main.GetComponent <SCR_main>().gotoScene =3; //level
		}
		
		main.GetComponent <SCR_main>().fadeOut(3); //black
		
		//fade music
		main.GetComponent <SCR_main>().fadeMusic(0,1);
		
		stateNext();
		}
	}
	
	//local - natural state progress
	void stateNext()
	{
		state++;
		stateCounter =0;
	}
	
	//local - skip
	void setState(int com)
	{
		state =com;
		stateCounter =0; //reset
	}
	
	//local - cam movement etc
	void updateCam()
	{
		//cam shake
		camShake =Mathf.MoveTowards(camShake, camShakeTarget, Time.deltaTime *camShakeChangeSpeed);
		if (camShake > 0) cam.GetComponent <SCR_shaker>().shake(camShake);
		
		//cam zoom
		camFov =Mathf.Lerp(camFov, camFovTarget, Time.deltaTime *camSpeed);
		cam.camera.fieldOfView =camFov;
		
		//cam
		camPos =Vector3.Lerp(camPos, camPosTarget, Time.deltaTime *camSpeed);
		// Shake goes only onto the transform, so camPos stays unshaken and the lerp does not
		// drift.
		cam.transform.position =camPos +cam.transform.right *cam.GetComponent <SCR_shaker>().shakeOffset.x +cam.transform.up *cam.GetComponent <SCR_shaker>().shakeOffset.z;
		
		//rot
		cam.transform.rotation =Quaternion.Slerp(cam.transform.rotation, camRotTarget, Time.deltaTime *camSpeed);
		
		// The rate grows by 20% of its target per second, so it reaches any nonzero target 5 s
		// after setCamPos zeroed it. With a target of 0 it stays at 0.
		camSpeed =Mathf.MoveTowards(camSpeed, camSpeedTarget, Time.deltaTime *(camSpeedTarget *0.2f));
	}
	
	//local - set camPos
	void setCamPos(Vector3 newPos)
	{
		// Snaps the camera and drops camSpeed to 0, so a later move toward a new target starts
		// slowly.
		camPosTarget =newPos;
		camPos =newPos;
		cam.transform.position =newPos;
		camSpeed =0;
	}
	
	//local - set camRot
	void setCamRot(Quaternion newRot)
	{
		camRotTarget =newRot;
		cam.transform.rotation =newRot;
		camSpeed =0;
	}
	
	//local - effects
	void createUploadBeam()
	{		
		GameObject start =aiHand;
	
		// This local hides the main field; it is the beam's end bone.
		GameObject main =GameObject.Find("mainframeHead").transform.Find("BONE_main").gameObject;
		
		uploadBeam =(GameObject) Instantiate(effectObj[0], Vector3.zero, new Quaternion(0,0,0,0));
		uploadBeam.GetComponent <SCR_torrentBeam>().startUp(0, -0.5f, 1);
		uploadBeam.GetComponent <SCR_torrentBeam>().startAttack(start, main);
		uploadBeam.GetComponent <SCR_torrentBeam>().updateBeam(aiHand.transform.position);
	}
	
	//local - increase loop timer
	void updateDestruct()
	{
		loopCounter +=Time.deltaTime;
		
		if (loopCounter >=loopLimit)
		{
		loopCounter =0;
		// A fresh gap is drawn after each sound, so slot 1 plays at uneven intervals.
		loopLimit =Random.Range(loopRange[0], loopRange[1]);
		
		soundFX[loopSlot].GetComponent <SCR_soundStack>().playRandom();
		}
	}
	
	/*
	EVENTS
	1 - speech
	*/
	public virtual void  @event (int com)
	{
		if (type ==0 && com ==0)
		{
		// Jumping to 20 skips the remaining post-game states; state 20 starts the final fade 1 s
		// later.
		setState(20); //skips further checks to finishing
		
		setCamPos(new Vector3(3.9f,-6,-11.42f));
		setCamRot(Quaternion.Euler(316.78f,292.89f,0));
		main.GetComponent <SCR_gui>().createScreenFlash(42); //full, fast
		
		tScaleTarget =0.1f;
		tScaleSpeed =1.5f;
		
		GameObject fireWave =GameObject.Find("fireWave");
		fireWave.renderer.enabled =true;
		fireWave.GetComponent <SCR_sound>().playSound(0);
		
		GameObject.Find("miniExplosions").renderer.enabled =false;
		
		GameObject.Find("fireWaveShock").GetComponent <ParticleEmitter>().emit =true;
		
		loopOn =false; //now explosion
		
		camShakeTarget =1.5f;
		camShake = 1.5f;
		camFov =50f;
		camFovTarget =50f;
		// Applied now so the 1.5 shake and 50 degree view appear on this frame.
		updateCam();
		}
		
		if (type ==1)
		{
		if (com ==0)
		{
		//first snap into view
		setCamPos(new Vector3(-0.03f,0.65f,-1.99f));
		setCamRot(Quaternion.Euler(351.99f,137.8f,0));
		
		//move up a little
		camPosTarget =new Vector3(0.65f,0.75f,0.02f);
		camRotTarget =Quaternion.Euler(358.7f,163f,0);
		camSpeedTarget =2.85f;
		
		camFov =40f;
		camFovTarget =50f;
		cam.camera.fieldOfView =camFov;
		}
		
		if (com ==1) main.GetComponent <SCR_gui>().createTextBox(70, new Vector2(0.3f, 0.7f));
		}
	}
	
	//state-triggered
	public virtual void  textBoxFinished (int com)
	{
		// Box ids map to states: 71 to 10, 76 to 15, 80 to 20, 85 to 25.
		if (com ==71) setState(10);
		if (com ==76) //textbox 0, do skip
		{
		setCamPos(new Vector3(0.94f,0.7f,-0.68f));
		setCamRot(Quaternion.Euler(350,348.3f,0));
		camSpeedTarget =1.15f;
		
		camFov =42f;
		camFovTarget =62f;
		cam.camera.fieldOfView =camFov;
		
		setState(15);
		}
		
		if (com ==80) //textbox 1 - flash hand up
		{
		setCamPos(new Vector3(-1.07f,0.4f,-0.54f));
		setCamRot(Quaternion.Euler(338.3f,73f,0));
		
		camFov =60f;
		camFovTarget =60f;
		cam.camera.fieldOfView =camFov;
		
		player.GetComponent <SCR_ninjaAnim>().cutsceneEvent(10);
		
		//skipped
		setState(20);
		}
		
		if (com ==85) setState(25);
	}
	
	public virtual void  Main () {}
}
