/*
 * Runs one stage from setup to the results screen. Awake takes shared services from the object
 * tagged "Main", builds the terrain through the setup component, and spawns the player, AI, dome,
 * light and camera. Update then drives an integer state machine: setState and stateNext reset
 * stateCounter, each state waits on that counter before it acts, and state 0 stays idle until
 * @event or the tutorial sets a new state. Other scripts report kills, points, missiles and
 * outcomes through the public methods. Those counters fill the stat screen, and xp is written back
 * to main only on failure or pass.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_level : MonoBehaviour {
	
	public GameObject pointsObj;
	public GameObject missileObj;
	
	public Texture[] soldierTex;
	
	public Texture[] pauseButtonTex;
	
	GameObject cam;
	GameObject player;
	GameObject ai;
	GameObject dome;
	GameObject screenFlash;
	GameObject levelLight;
	GameObject mainframe;
	
	SCR_enemySpawner spawner;
	SCR_main main;
	SCR_gui gui;
	SCR_script script;
	SCR_input input;
	
	int level;
	Vector2 edge;
	int wave = -1;
	
	int xp;
	
	int xpGained;
	int soldiersKilled;
	int airstrikes;
	
	float missileChance;
	float missileChanceMult = 1.0f;
	
	public bool timerOn;
	public bool barrierOn = true;
	
	int state;
	float stateCounter;
	int counterMult;
	
	bool guiOn;
	GameObject guiXP;
	
	GameObject pauseButton;
	public bool paused;
	float tScaleRec = 1.0f;
	
	//public
	public bool gameover;
	
	public virtual void Awake(){
		// All four shared services sit on the one object tagged "Main", so that object must exist
		// before this Awake runs.
		GameObject mainObj = GameObject.FindWithTag("Main");  
		main = (SCR_main)mainObj.GetComponent(typeof(SCR_main));
		gui = (SCR_gui)mainObj.GetComponent(typeof(SCR_gui));
		script = (SCR_script)mainObj.GetComponent(typeof(SCR_script));
		input = (SCR_input)mainObj.GetComponent(typeof(SCR_input));
		
		spawner = (SCR_enemySpawner)GetComponent(typeof(SCR_enemySpawner));
		
		// xp starts from the saved total, and this copy is written back to main.xp only by the
		// failure and pass events.
		counterMult = main.counterMult;
		xp = main.xp;
		
		cam = GameObject.FindWithTag("MainCamera");
		
		level = main.level;
		
		SCR_levelSetup s = (SCR_levelSetup)GetComponent(typeof(SCR_levelSetup));
		
		// With debugLevel at -1 the setup component builds the stage for the real level; a
		// non-negative value would generate terrain for that index directly instead.
		int debugLevel = -1;
		if(debugLevel < 0){
			s.startUp(level);
		}else{
			SCR_terrainGenerator g = (SCR_terrainGenerator)GameObject.Find("terrainGenerator").GetComponent(typeof(SCR_terrainGenerator));
			g.generate(debugLevel);
		}
		
		// edge is half the map size in world units. For the 6 by 5 grid in the setup component it
		// is (9, 6.75). Missiles and the player are kept inside it.
		edge = s.edge;
		
		Vector3 startPos = new Vector3(0.76f, 0, -2);
		player = (GameObject)Instantiate(s.playerObj, startPos, new Quaternion(0, 0, 0, 0));
		SCR_ninjaControl playerScr = (SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl));
		playerScr.startUp(edge);
		
		ai = (GameObject)Instantiate(s.aiObj, Vector3.zero, new Quaternion(0, 0, 0, 0));
		
		dome = (GameObject)Instantiate(s.domeObj, Vector3.zero, new Quaternion(0, 0, 0, 0));
		SCR_dome domeScr = (SCR_dome)dome.GetComponent(typeof(SCR_dome));
		domeScr.startUp(ai);
		
		SCR_enemyTarget domeTarget = (SCR_enemyTarget)dome.GetComponent(typeof(SCR_enemyTarget));
		// The dome gets 300 extra HP per level of upgrade slot 6, so 2 levels give 1600. On the
		// tutorial stage (level 0) it cannot be destroyed.
		domeTarget.setMaxHP(1000 + main.upgrade[6]*300);
		if(level == 0) domeTarget.makeIndestructable();
		
		levelLight = (GameObject)Instantiate(s.lightObj, Vector3.zero, new Quaternion(0, 0, 0, 0));
		SCR_light lightScr = (SCR_light)levelLight.GetComponent(typeof(SCR_light));
		lightScr.startUp(level);
		
		if(level == 9){
			mainframe = (GameObject)Instantiate(s.mainframeObj, Vector3.zero, new Quaternion(0, 0, 0, 0));
		}
		
		// Each level of upgrade slot 7 adds 16% to missile build-up. For example, 3 levels give a
		// multiplier of 1.48.
		missileChanceMult = 1.0f + main.upgrade[7]*0.16f;
		
		SCR_cam camScr = (SCR_cam)cam.GetComponent(typeof(SCR_cam));
		camScr.startUp(player.transform, level);
		
		// Every value this script needs from the setup component has been read above, so the
		// component is removed.
		Destroy( (SCR_levelSetup)GetComponent(typeof(SCR_levelSetup)) );
		
		gui.createScreenFlash(10);
		
		playMusic();
	}
	
	/// <summary>
	/// setState(1), not a plain assignment, so the intro camera and AI event start with it. The
	/// tutorial component added for level 0 is the one that state 5 later hands control to.
	/// </summary>
	public virtual void Start(){
		setState(1);
		if(level == 0){
			gameObject.AddComponent(typeof(SCR_tutorial));
			SCR_tutorial tutorialScr = (SCR_tutorial)GetComponent(typeof(SCR_tutorial));
			tutorialScr.startUp();
		}
	}
	
	/// <summary>
	/// Maps level to music track: levels 0–3 play track 1, 4–6 play track 2, 7–9 play track 3.
	/// </summary>
	void playMusic(){
		int[] musicLevel = new int[9];
		musicLevel = new int[]{1, 1, 1, 1, 2, 2, 2, 3, 3, 3};
		main.playMusic(musicLevel[level]);
	}
	
	
	// Update is called once per frame
	public virtual void Update(){
		// State 0 is idle: nothing advances until an event or another script sets a new state.
		if(state > 0){ updateState(); }
	}
	
	// UPDATE STATE
	void updateState(){
		// States below 40 count seconds, so a pause with timeScale 0 freezes them. From state 40
		// on, the counter grows by counterMult each frame, so results-screen timings are frame
		// counts.
		if(state < 40){
			stateCounter += Time.deltaTime;
		}else{
			stateCounter += counterMult;
		}
		
		
		// After one second of intro, the dome gets event 3 and the machine moves to state 2.
		if(state == 1 && stateCounter >= 1){
			SCR_dome domeScript = (SCR_dome)dome.GetComponent(typeof(SCR_dome));
			domeScript.@event(3);
			stateNext();
		}
		
		// Shows the stage, area and optional district titles, skipping the stage label on the
		// tutorial. No branch below handles state 3, so the machine holds there until @event(3)
		// sets state 5.
		if(state == 2 && stateCounter >= 0.5f){
			string stageText = script.getText(0, level);
			string areaText = script.getText(1, level);
			string districtText = script.getText(21, level);
			
			if(level > 0){
				gui.createText(stageText, new Vector2(0.21f,0.8f), new Vector2(0.04f,0), null, new Vector2(0.15f, 0.15f), "left", "white", 2.0f, 0, 15);
			}
			
			gui.createText(areaText, new Vector2(0.09f,0.7f), new Vector2(0.07f,0), null, new Vector2(0.25f, 0.2f), "left", "yellow", 2.0f, 10, 15);
			
			if(districtText != "")
				gui.createText(districtText, new Vector2(0.1f,0.6f), new Vector2(0.095f,0), null, new Vector2(0.2f, 0.17f), "left", "yellow", 2.0f, 10, 15);
			
			stateNext();
		}
		
		// Levels 1–8 enter the wave loop with the counter preset to 100, so state 10 fires on the
		// next frame with no 2.5 s wait. The tutorial idles and hands control to its component.
		// Level 9 goes to the final-wave state 15.
		if(state == 5 && stateCounter >= 0.4f){
			gui.createText("GO!", new Vector2(0.5f,0.5f), new Vector2(0,0), null, new Vector2(0.3f, 0.25f), "middle", "yellow", 1.45f, 11, 10);
			main.playTextSound(0);
			
			createGUI();
			
			SCR_ninjaControl ninjaScr = (SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl));
			ninjaScr.@event(1);
			
			if(level < 9){
				if(level > 0){
					setState(10);
					stateCounter = 100;
				}else{
					setState(0);
					SCR_tutorial tutorialScr = (SCR_tutorial)GetComponent(typeof(SCR_tutorial));
					tutorialScr.@event(0);
				}
			}else{
				setState(15);
			}
		}
		
		// wave starts at -1, so the first visit starts wave 0. Visits for waves 0–2 spawn a wave
		// and go to state 11. The visit that reaches wave 3 ends the stage successfully: the HUD
		// is removed, the player is stopped and the machine goes to state 20.
		if(state == 10 && stateCounter >= 2.5f){
			wave++;
			
			if(wave < 3){
				spawner.startWave(wave);
				stateNext();
			}else{
				removeGUI();
				SCR_ninjaControl playerScr = (SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl));
				playerScr.alive = false;
				setState(20);
			}
		}
		
		// The wave text is looked up with wave+1 and is not shown for the first wave. The machine
		// then idles with the timer on until @event(0) returns it to state 10.
		if(state == 11 && stateCounter >= 1.5f){
			string text = script.getText(2, wave+1);
			if(wave > 0){
				gui.createText(text, new Vector2(0.4f,0.65f), new Vector2(0.085f,0), null, new Vector2(0.2f, 0.2f), "middle", "yellow", 1.85f, 10, 10);
			}
			timerOn = true;
			setState(0);
		}
		
		// Setting wave to 2 means the next @event(0) pushes wave to 3 in state 10, which ends the
		// stage after the final wave.
		if(state == 15 && stateCounter >= 1.75f){
			wave = 2;
			spawner.startFinalWave(main.difficulty);
			setState(0);
		}
		
		if(state == 17 && stateCounter >= 1.5f){
			timerOn = true;
			setState(0);
		}
		
		// Starts the success sequence. State 21 has no branch here, so it holds until an event
		// such as pass (@event(5)) sets state 40.
		if(state == 20 && stateCounter >= 0.6f){
			SCR_dome domeScript = (SCR_dome)dome.GetComponent(typeof(SCR_dome));
			domeScript.@event(5);
			
			SCR_ai aiScr = (SCR_ai)ai.GetComponent(typeof(SCR_ai));
			aiScr.@event(3);
			
			GameObject camDynamic = (GameObject)Instantiate(spawner.camDynamicObj, Vector3.zero, new Quaternion(0, 0, 0, 0));
			SCR_camDynamic camDynamicScr = (SCR_camDynamic)camDynamic.GetComponent(typeof(SCR_camDynamic));
			camDynamicScr.startUpSuccess(player.transform);
			
			stateNext();
		}
		
		if(state == 30 && stateCounter >= 1.5f){
			gui.createText("GAME OVER", new Vector2(0.5f,0.78f), new Vector2(0,0), null, new Vector2(0.24f, 0.24f), "middle", "red", 0, 10, 0);
			main.playTextSound(1);
			
			gui.createScreenFlash(21);
			
			setState(0);
		}
		
		// The test is met on the first update after entering state 40, so the banner appears at
		// once.
		if(state == 40 && stateCounter >= 0){
			string levelCom = "STAGE  " + level + "  COMPLETE!";
			gui.createText(levelCom, new Vector2(0.5f,0.825f), new Vector2(0,0), null, new Vector2(0.22f, 0.22f), "middle", "yellow", 0, 11, 5);
			stateNext();
		}
		
		// The counter is preset to 100 so the stat rows start at once instead of after a 6-unit
		// wait.
		if(state == 41 && stateCounter >= 25){
			setState(50);
			stateCounter = 100;
		}
		
		// States 50–54 each show one stat row (index state-50). The counter is reduced by t rather
		// than reset. Starting from 100, it is still at least 94 after the first row, so the five
		// rows appear on five successive frames; the sixth frame reaches state 55, and
		// setState(60) then resets the counter.
		if(state >= 50 && state < 60){
			float t = 6;
			if(stateCounter >= t){
				if(state < 55){
					showStat(state - 50);
					state++;
					stateCounter -= t;
				}else{
					setState(60);
				}
			}
		}
		
		// The final stage (level 9) offers option 13 instead of option 12, with the same label.
		if(state == 60 && stateCounter >= 17){
			if(level < 9){
				gui.createOption(12, "Continue", new Vector2(0.5f,0.175f), 0, 0);
			}else{
				gui.createOption(13, "Continue", new Vector2(0.5f,0.175f), 0, 0);
			}
			setState(0);
		}
	}
	
	// SHOW STAT
	void showStat(int com){
		// Rows step down 0.07 per index from y 0.65, so row 4 sits at y 0.37. Titles are
		// left-aligned at x 0.23 and values right-aligned at x 0.77.
		string title = null;
		string content = null;
		Vector2 titlePos = new Vector2(0.23f,0.65f);
		Vector2 contentPos = new Vector2(0.77f,0.65f);
		
		float spacing = 0.07f;
		
		titlePos.y -= spacing*com;
		contentPos.y -= spacing*com;
		
		if(com == 0){
			title = "Enemies defeated:";
			content = spawner.getEnemiesDefeated().ToString();
		}
		
		if(com == 1){
			title = "XP gained:";
			content = xpGained.ToString();
		}
		
		if(com == 2){
			title = "Defenses used:";
			SCR_ninjaControl ninjaScr = (SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl));
			content = ninjaScr.getDefencesPlaced().ToString();
		}
		
		if(com == 3){
			title = "Soldiers KIA:";
			content = soldiersKilled.ToString();
		}
		
		if(com == 4){
			title = "Airstrikes:";
			content = airstrikes.ToString();
		}
		
		gui.createText(title, titlePos, new Vector2(0,0), null, new Vector2(0.13f,0.13f), "left", "white", 0, 0, 6);
		gui.createText(content, contentPos, new Vector2(0,0), null, new Vector2(0.13f,0.13f), "right", "yellow", 0, 0, 6);
	}
	
	
	
	// SET STATE
	void setState(int com){
		state = com;
		stateCounter = 0;
		
		if(state == 1){
			GameObject camDynamic = (GameObject)Instantiate(spawner.camDynamicObj, Vector3.zero, new Quaternion(0, 0, 0, 0));
			SCR_camDynamic camDynamicScr = (SCR_camDynamic)camDynamic.GetComponent(typeof(SCR_camDynamic));
			camDynamicScr.startUpIntro(player.transform, ai.transform);
			
			SCR_ai aiScr = (SCR_ai)ai.GetComponent(typeof(SCR_ai));
			aiScr.@event(1);
		}
	}
	
	
	// STATE NEXT
	void stateNext(){
		state++;
		stateCounter = 0;
	}
	
	
	// EVENT
	public virtual void @event(int com){
		// Goes back to the 2.5 s wait in state 10 before the next wave. Existing enemies are set
		// to slow motion and the timer stops.
		if(com == 0){ // Next wave
			setState(10);
			enemyCycle(1);
			timerOn = false;
		}
		
		if(com == 1){
			barrierOn = false;
			gui.createScreenFlash(40);
		}
		
		// Failure fades the music, stops the spawner, hides the HUD, stops the player, enters the
		// state-30 game-over sequence, points a failure camera at the AI, and saves the xp earned
		// so far.
		if(com == 2){ // Failure
			main.fadeMusic(1, 1);
			spawner.@event(0);
			timerOn = false;
			removeGUI();
			
			SCR_ninjaControl playerScr = (SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl));
			playerScr.alive = false;
			
			gameover = true;
			
			setState(30);
			
			GameObject camDynamic = (GameObject)Instantiate(spawner.camDynamicObj, Vector3.zero, new Quaternion(0, 0, 0, 0));
			SCR_camDynamic camDynamicScr = (SCR_camDynamic)camDynamic.GetComponent(typeof(SCR_camDynamic));
			camDynamicScr.startUpFailure(ai.transform);
			
			enemyCycle(1);
			
			main.xp = xp;
			main.saveData(1);
		}
		
		// Moves the player to its start spot and starts the player, AI, dome and camera. State 5
		// then shows "GO!" after 0.4 s.
		if(com == 3){ // Start game
			SCR_ninjaControl ninjaScr = (SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl));
			ninjaScr.setPos(new Vector3(0, 0, -1.5f));
			ninjaScr.@event(0);
			
			SCR_ai aiScr = (SCR_ai)ai.GetComponent(typeof(SCR_ai));
			aiScr.@event(2);
			
			SCR_dome domeScr = (SCR_dome)dome.GetComponent(typeof(SCR_dome));
			domeScr.@event(4);
			
			SCR_cam camScript = (SCR_cam)cam.GetComponent(typeof(SCR_cam));
			camScript.@event(0);
			
			setState(5);
		}
		
		if(com == 4){ // Continue
			setState(0);
		}
		
		if(com == 5){ // Pass
			setState(40);
			
			main.levelComplete();
			
			main.xp = xp;
			main.saveData(1);
			
			gui.createScreenFlash(20);
		}
		
		if(com == 6){ // Game over
			createMenu(1);
			setState(0);
		}
		
		// The bonus is 700 plus 300 per level above 1, so level 3 gives 1300. Difficulty 1 raises
		// it by half, rounded, to 1950. It goes straight into xp and xpGained without passing
		// through updateXP.
		if(com == 7){ // Bonus xp
			int xpIncome = 700 + (level-1)*300;
			float xpF;
			if(main.difficulty == 1){
				xpF = xpIncome;
				xpF *= 1.5f;
				xpIncome = (int)Mathf.Round(xpF);
			}
			
			xp += xpIncome;
			xpGained += xpIncome;
			
			string com2 = "BONUS XP:  " + xpIncome;
			gui.createText(com2, new Vector2(0.5f,0.25f), new Vector2(0,0), null, new Vector2(0.2f, 0.2f), "middle", "yellow", 1.25f, 11, 0);
		}
		
		// Slows every enemy and stops the timer.
		if(com == 8){ // Pause
			enemyCycle(1);
			timerOn = false;
		}
		
		if(com == 9){ // Start game (contd.)
			setState(17);
		}
	}
	
	
	// SOLDIER KILLED
	public virtual void soldierKilled(){
		soldiersKilled ++;
	}
	
	
	// UPDATE MISSILE
	public virtual void updateMissile(int e, Vector2 missilePos){
		float chance = e;
		float chanceBonus = chance*missileChanceMult;
		float rand = UnityEngine.Random.Range(0.9f,1.1f);
		missileChance += chanceBonus*rand;
		
		if(missileChance > 300){
			missileChance = 0;
			
			float c = 1;
			if(missilePos.x > edge.x-c)
				missilePos.x = edge.x-c;
			if(missilePos.x < -edge.x+c)
				missilePos.x = -edge.x+c;
			if(missilePos.y > edge.y-c)
				missilePos.y = edge.y-c;
			if(missilePos.y < -edge.y+c)
				missilePos.y = -edge.y+c;
			
			GameObject missile = (GameObject)Instantiate(missileObj, new Vector3(missilePos.x,10,missilePos.y), Quaternion.Euler(90, 0, 0));
			airstrikes ++;
		}
	}
	
	
	// CREATE POINTS
	public virtual void createPoints(int points, Vector3 pos){
		if(!main.limitParticles){
			GameObject newPoints = (GameObject)Instantiate(pointsObj, Vector3.zero, new Quaternion(0, 0, 0, 0));
			SCR_points newPointsScr = (SCR_points)newPoints.GetComponent(typeof(SCR_points));
			newPointsScr.startUp(points, pos);
		}
		
		updateXP(points);
	}
	
	/// <summary>
	/// xp is capped at 999999 but xpGained is not. The HUD label is refreshed only while the HUD
	/// exists.
	/// </summary>
	public virtual void updateXP(int points){
		xp += points;
		xpGained += points;
		if(xp > 999999) xp = 999999;
		
		
		if(guiOn){
			SCR_text guiXPScr = (SCR_text)guiXP.GetComponent(typeof(SCR_text));
			guiXPScr.updateText(xp.ToString());
		}
	}
	
	
	
	// GUI
	void createGUI(){
		if(!guiOn){
			guiOn = true;
			
			float ypos = 0.94f;
			float xpos = 0.085f;
			
			float wid = 0.12f;
			
			gui.createText("XP:", new Vector2(xpos,ypos), new Vector2(0,0), null, new Vector2(wid,wid), "right", "white", 0, 0, 5);
			guiXP = gui.createText("0", new Vector2(xpos+0.16f,ypos), new Vector3(0,0,0), null, new Vector2(wid,wid), "right", "white", 0, 0, 5);
			
			if(main.controlType == 1 || main.controlType == 5){
				pauseButton = gui.createOption(20, "", new Vector2(0.927f,0.915f), 4, 0);
				pauseButton.guiTexture.texture = pauseButtonTex[0];
			}
			
			if(main.controlType == 5){
				input.createDefenceIcons();
			}
			
			
			updateXP(0);
		}
	}
	
	
	// REMOVE GUI
	public virtual void removeGUI(){
		if(guiOn){
			gui.removeText(5);
			
			if(pauseButton){
				SCR_option pauseButtonScr = (SCR_option)pauseButton.GetComponent(typeof(SCR_option));
				pauseButtonScr.kill();
			}
			
			if(main.controlType == 5){
				input.removeDefenceIcons();
			}
			
			guiOn = false;
		}
	}
	
	
	/// <summary>
	/// Toggles pause only while the HUD is up. The previous timeScale is stored so unpausing
	/// restores it rather than forcing 1. pauseType 1 also removes option group 0 on resume.
	/// input.pauseCD is set to 15 on every toggle.
	/// </summary>
	public virtual void pauseEvent(int pauseType){
		if(guiOn){
			paused = !paused;
			
			if(paused){
				screenFlash = gui.createScreenFlash(20);
				if(pauseButton) pauseButton.guiTexture.texture = pauseButtonTex[1];
				
				tScaleRec = Time.timeScale;
				Time.timeScale = 0;
				
				createMenu(0);
			}else{
				SCR_screenFlash screenFlashScr = (SCR_screenFlash)screenFlash.GetComponent(typeof(SCR_screenFlash));
				screenFlashScr.fadeStart();
				gui.removeText(15);
				
				if(pauseButton) pauseButton.guiTexture.texture = pauseButtonTex[0];
				
				Time.timeScale = tScaleRec;
				
				if(pauseType == 1) gui.removeOption(0);
			}
			
			main.gamePause(paused);
			
			input.pauseCD = 15;
		}
	}
	
	
	// CREATE MENU
	void createMenu(int com){
		Vector2 pos;
		Vector2 spacing = gui.optionSpacing;
		string commandLabel;
		
		if(com == 0){ // Pause menu
			main.playMenuSound(3);
			
			gui.createText("PAUSED", new Vector2(0.5f,0.77f), new Vector2(0,0), null, new Vector2(0.22f, 0.22f), "middle", "yellow", 0, 10, 15);
			commandLabel = script.getText(0, level);
			gui.createText(commandLabel, new Vector2(0.5f,0.685f), new Vector2(0,0), null, new Vector2(0.14f, 0.14f), "middle", "white", 0, 0, 15);
			
			pos = new Vector2(0.5f,0.53f);
			gui.createOption(10, "Continue", pos, 0, 0);
			pos += spacing;
			
			gui.createOption(11, "Restart Stage", pos, 0, 0);
			pos += spacing;
			
			gui.createOption(12, "Quit", pos, 0, 0);
		}
		
		if(com == 1){ // Game over menu
			pos = new Vector2(0.5f,0.275f);
			
			gui.createOption(11, "Retry", pos, 0, 0);
			pos += spacing;
			
			gui.createOption(12, "Quit", pos, 0, 0);
		}
	}
	
	// ENEMY CYCLE
	public virtual void enemyCycle(int com){
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject go in gos){
			if(com == 0) ((SCR_enemy)go.GetComponent(typeof(SCR_enemy))).setSlowMotion(false);
			if(com == 1) ((SCR_enemy)go.GetComponent(typeof(SCR_enemy))).setSlowMotion(true);
		}
	}
	
}
