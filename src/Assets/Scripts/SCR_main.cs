/*
 * Persistent controller that survives scene loads. It sets frame rate and platform flags, loads or
 * seeds PlayerPrefs save data, tracks screen size for aspect multipliers, and routes sound and
 * music calls. A scene change has two steps: fadeOut shuts input and creates a screen flash, then
 * Update polls the flash's fadeFinished and calls newScene to load gotoScene. Settings screens
 * call arrowPress, which cycles a value, saves it and returns its display text. levelComplete
 * raises unlock counters and queues numbers into infoReady.
 */
using UnityEngine;
using System;

[Serializable]
public class SCR_main : MonoBehaviour {

	// MAIN CONTROL SCRIPT
	// --------------------------------------------------
	private GameObject screenFlash;
	private bool fading;

	public bool iOS;

	public bool cheatOn;
	public bool iOSIconOn;
	public bool limitParticles;
	public bool cullOn;

	/// <summary>
	/// Set to 2 in Awake exactly when the target frame rate is lowered to 30, and passed on to
	/// SCR_music at the end of Awake.
	/// </summary>
	public int counterMult = 1; // holds the counter multiplier for the game speed when on mobile

	public int demoLimit; // level limit of demo

	public bool fxOn = true; // used to toggle fx sounds
	public bool musOn = true; // used to toggle music

	public GameObject shadowObj;
	public bool shadowOn;
	
	public int gotoScene;	
	public int subScene;
	public int scene; // Store the scene where we are currently
	
	public float aspectMult;
	public float aspectShrink;
	public float resMult;
	/// <summary>
	/// Last seen width and height; starting at {0,0} makes the first screenCheck call updateAspect
	/// for any nonzero screen.
	/// </summary>
	private int[] screenSizeRec = new int[2];
	
	private Transform SND_menu;
	private Transform SND_text;
	
	public int[] infoReady;
	private int infoReadySlot;

	// save data variables
	public int progress;
	public int levelTotal;
	public int level;
	public int levelsUnlocked;
	public int levelsUnlockedHard;
	
	public int xp;
	
	public int soundState;
	public int controlType;
	public int difficulty;
	
	public int[] upgrade;


	// FUNCTIONS
	// --------------------------------------------------
	public void Awake () {
		// WAKE FUNCTION
		DontDestroyOnLoad(transform.gameObject);
		
		// Set which platform we are playing on
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.targetFrameRate = 30; // slow it down
			counterMult = 2;
			iOS = true;
		} else {
			Application.targetFrameRate = 60;
			shadowOn = true;
			limitParticles = false;
			cullOn = false;
		}
		
		// SOUNDS HANDLING
		SND_menu = transform.Find("SND_menu");
		SND_text = transform.Find("SND_text");
		
		//
		screenCheck();
		
		// LOAD DATA FROM PREVIOUS SESSION IF AVAILABLE
		if ( PlayerPrefs.HasKey("progress") ) {
			// The presence of the "progress" key decides whether a save exists; otherwise defaults
			// are written at once so every key is present for later loads.
			loadData();
		} else {
			resetData();
			saveAll();
		}
		
		// If we just loaded up the game complete the open scene fade instead of a load
		if (gotoScene > 0) newScene();
		
		// If we are in iPhone set some specific rules
		if (iOS) {
			// Applied after loading, so these override saved values. controlType 5 lies outside
			// arrowPress's 0..1 cycle, so either arrow wraps it to 0 (6 > 1, and 4 > 1).
			controlType = 5;
			iOSIconOn = false;
			shadowOn = false;
			limitParticles = true;
			cullOn = true;
		}
		
		GetComponent<SCR_music>().setCounterMult(counterMult);
		
		setSound();
	}
	
	public void Update () {

		// fading is tested first, so screenFlash, which only fadeOut assigns, is not read before a
		// fade starts.
		if (fading && screenFlash.GetComponent<SCR_screenFlash>().fadeFinished) {
			fading = false;
			newScene();
		}
		
		screenCheck();
	}
	
	//
	public void playMenuSound (int com) {
		SND_menu.GetComponent<SCR_soundStack>().playSound(com);
	}

	//
	public void playTextSound (int com) {
		SND_text.GetComponent<SCR_sound>().playSound(com);
	}

	//
	public void fadeOut (int com) {
		// Shut down input to prevent further changes
		GetComponent<SCR_input>().finish();
		
		// create a screen fade
		screenFlash = GetComponent<SCR_gui>().createScreenFlash(com);
		fading = true;

		GetComponent<SCR_gui>().removeTextBox();
	}

	//
	public void newScene () {
		scene = gotoScene;
		
		// scene is recorded before the load. timeScale is reset so a paused game does not carry
		// its pause into the next scene, and input restarts after fadeOut's finish call.
		Application.LoadLevel(gotoScene);
		Time.timeScale = 1;
		GetComponent<SCR_input>().startUp();
	}
	
	//
	private void screenCheck () {
		if (Screen.width != screenSizeRec[0] || Screen.height != screenSizeRec[1]) {
			screenSizeRec = new int[2]{Screen.width, Screen.height};
			updateAspect();}
	}

	//
	public void updateAspect () {
		float window_width = Screen.width;
		float window_height = Screen.height;

		// For 1280x800: aspectMult 1.6, resMult 1.0 (height over an 800 reference), aspectShrink
		// 0.625.
		aspectMult = window_width / window_height;
		resMult = window_height / 800;
		aspectShrink = window_height / window_width;

		//
		GameObject view = GameObject.FindWithTag("MainCamera");
		if (view.GetComponent<SCR_cam>()) view.GetComponent<SCR_cam>().updateEdge();

		GameObject[] text = GameObject.FindGameObjectsWithTag("Text");
		foreach (GameObject ua in text) {
			ua.GetComponent<SCR_text>().setScale(); // redo textbox size
		}

		GetComponent<SCR_input>().textBoxCycle (1);
		// Refreshes the text box and options so they pick up the new aspect values.
		GetComponent<SCR_input>().optionCycle(5); // 5 allows a way to refresh most things
	}

	//
	public string arrowPress (int id, int dir) {
		string text = null;

		// Each setting wraps within its range using dir, e.g. soundState 2 + 1 goes to 0 and 0 - 1
		// goes to 2. The result is saved through group 2, and the text comes from SCR_script.
		// Unknown ids return null.
		if (id == 25) { // Control Type
			controlType += dir;
			if (controlType > 1) controlType = 0;
			if (controlType < 0) controlType = 1;

			if (scene == 2) GameObject.FindWithTag("GameController").GetComponent<SCR_menu>().updateControlType();

			text = GetComponent<SCR_script>().getText(3, controlType);
			
			saveData(2);
		}

		if (id == 26) { // Sound Corrections
			soundState += dir;
			if (soundState > 2) soundState = 0;
			if (soundState < 0) soundState = 2;

			setSound();
			
			text = GetComponent<SCR_script>().getText(5, soundState);
			
			saveData(2);
		}

		if (id == 27) { // Normal Hard
			difficulty += dir;
			if (difficulty > 1) difficulty = 0;
			if (difficulty < 0) difficulty = 1;

			if (scene == 2) GameObject.FindWithTag("GameController").GetComponent<SCR_menu>().updateDifficulty(difficulty,true); // UPDATE CONSTRAINT SCRIPT

			text = GetComponent<SCR_script>().getText(10, difficulty);
			
			saveData(2);
		}

		return text;
	}
	
	//
	private void setSound () {
		// musOn is forced true first so that fadeMusic, which does nothing while musOn is false,
		// really fades the current track. The real flags are written only at the end. soundState 0
		// gives fx and music, 1 gives fx only, 2 gives neither, and any other value leaves both
		// off.
		fxOn = true;
		musOn = true;
		bool fx = false;
		bool mus = false;
		
		if (soundState == 0) {fx = true; mus = true;}
		if (soundState == 1) {fx = true; mus = false;}
		if (soundState == 2) {fx = false; mus = false;}
		
		if (mus) {
			// Music restarts here only in scene 2.
			if (scene == 2) playMusic(0);
		} else {
			fadeMusic(1,0);
		}
		
		fxOn = fx;
		musOn = mus;
	}
	
	//
	public void playMusic (int com) {
		if (musOn) GetComponent<SCR_music>().playMusic(com);
	}
	
	//
	public void playMusicFadeIn (int com, float startPoint) {
		if (musOn) GetComponent<SCR_music>().playMusicFadeIn(com, startPoint);
	}

	//
	public void fadeMusic (int id, int fs) {
		// fs picks the fade step: 1 gives 0.008, 2 gives 0.003, 3 gives 0.0066, and any other
		// value gives 0.064. Only ids 0 and 1 trigger a fade.
		float mult = 0.064f;
		if (fs == 1) mult = 0.008f;
		if (fs == 2) mult = 0.003f;
		if (fs == 3) mult = 0.0066f;
		
		if (musOn) {
			if ((id == 0) || (id == 1)) GetComponent<SCR_music>().fadeMusic(mult);}
	}
	
	//
	public void stopMusic () {
		if (musOn) GetComponent<SCR_music>().stopMusic();
	}

	//
	public void gamePause (bool paused) {
		if (musOn) GetComponent<SCR_music>().gamePause(paused);
	}

	//
	public void saveData (int com) {
		// com 0, save XP data
		if (com == 0) {
			PlayerPrefs.SetInt("progress", progress);
			PlayerPrefs.SetInt("level", level);
			PlayerPrefs.SetInt("levelsUnlocked", levelsUnlocked);
			PlayerPrefs.SetInt("levelsUnlockedHard", levelsUnlockedHard);}
		
		// com 1, save Upgrade Data
		if (com == 1) {
			PlayerPrefs.SetInt("xp", xp);
			
			for (int i = 0; i < upgrade.Length; i++) {
				// Keys are "u" plus the index, so nine upgrades are stored as u0 to u8.
				string data = "u" + i;
				PlayerPrefs.SetInt(data, upgrade[i]);}}
		
		// com 2, save all OTHER DATA
		if (com == 2) {
			PlayerPrefs.SetInt("soundState", soundState);
			PlayerPrefs.SetInt("controlType", controlType);
			PlayerPrefs.SetInt("difficulty", difficulty);}
		
		//
		PlayerPrefs.Save();
	}

	private void loadData () {
		// load all XP
		progress = PlayerPrefs.GetInt("progress");
		level = PlayerPrefs.GetInt("level");
		levelsUnlocked = PlayerPrefs.GetInt("levelsUnlocked");
		levelsUnlockedHard = PlayerPrefs.GetInt("levelsUnlockedHard");

		// load upgrade data
		xp = PlayerPrefs.GetInt("xp");

		// Reads into the existing upgrade array at its current length; PlayerPrefs.GetInt gives 0
		// for any key that is missing.
		for (int i = 0; i < upgrade.Length; i++) {
			string data = "u" + i;
			
			upgrade[i] = PlayerPrefs.GetInt(data);}


		soundState = PlayerPrefs.GetInt("soundState");
		controlType = PlayerPrefs.GetInt("controlType");
		difficulty = PlayerPrefs.GetInt("difficulty");
	}

	/// <summary>
	/// Settings other than difficulty keep their current values here.
	/// </summary>
	private void resetData () {
		//
		progress = 0;
		if (cheatOn) progress = 1;
		level = 1;
		
		levelsUnlocked = 1;
		levelsUnlockedHard = 1;
		
		xp = 0;
		upgrade = new int[9];
		
		difficulty = 0;
	}
	
	//
	public void wipeData () {
		resetData();
		
		saveAll();
	}

	private void saveAll () {
		// Writes groups 0, 1 and 2 in turn.
		for (int i = 0; i < 3; i++) saveData (i);
	}
	
	//
	public void activateCheat () {
		// Changes memory only; nothing is saved until a later saveData call.
		levelsUnlocked = 9;
		levelsUnlockedHard = 9;
		
		xp = 9000000;
	}
	
	//
	public void levelComplete () {
		// check to see if this level is a new higher one
		int passedLevel = level + 1;
		
		bool saveIt = false;
		if (difficulty == 0) {
			if (levelsUnlocked < passedLevel) {
				if (passedLevel < 10) {
					levelsUnlocked = passedLevel;
					level = passedLevel;
					newInfoReady(level);
					saveIt = true;
					// With a demo limit, level is clamped after unlocking, so levelsUnlocked can
					// still go past it.
					if (demoLimit > 0 && level > demoLimit) level = demoLimit;
				} else {
					if (progress < 10) {
						progress = 10;
						newInfoReady(30);
						saveIt = true;
					}
				}
			}
		}
		
		else {
			if (levelsUnlockedHard < passedLevel) {
				if (passedLevel < 10) {
					levelsUnlockedHard = passedLevel;
					level = passedLevel;
					newInfoReady(level);
					saveIt = true;
				} else {
					if (progress < 20) {
						progress = 20;
						newInfoReady(40);
						saveIt = true;
					}
				}
			}
		}
			
		if (saveIt) saveData(0);
	}
	
	// deal in the information ready stuff
	public void newInfoReady (int i) {
		// Appends at infoReadySlot; clearInfo resets this to four empty slots.
		infoReady[infoReadySlot] = i;
		infoReadySlot++;
	}
	
	//
	public void clearInfo () {
		infoReady = new int[4];
		infoReadySlot = 0;
	}
	
	// open link to publisher pages
	public void openLink (int com) {
		// Opens one of two pages in a new browser window through Application.ExternalEval; other
		// com values do nothing.
		if (com == 0) {
			Application.ExternalEval("window.open('https://store.example/app/fallen-world','_blank')");
		}
		
		else if (com == 1) {
			Application.ExternalEval("window.open('http://studio.example','_blank')");
		}
	}

	//
	public void hoverLink (int com) {
		
	}
	
	//
	public void destroyObj (GameObject objToDestroy) {
		Destroy(objToDestroy);
	}
}
