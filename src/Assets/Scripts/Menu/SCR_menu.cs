/*
 * Runs the menu scene. Awake looks up the shared SCR_main, SCR_gui and SCR_script components on
 * the object tagged Main, clamps the saved level, and spawns the hideout, two player/ai pairs, the
 * map and one marker per level, then lays out the first menu. Each menu change goes through
 * gotoMenu, which clears the old GUI groups, starts a screen flash and sets state 1. Update then
 * runs a small state machine: when the fade ends it places the camera with createMenu(0), and
 * 0.22s later it builds the options with createMenu(1). arrowPress, showUpgrades and @event read
 * and change level, xp and upgrade counts on SCR_main and save them, while textBoxFinished steps
 * through the queued info boxes.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_menu : MonoBehaviour
{
	/// <summary>
	/// Cleared in Awake on the iPhone player; while set, the main menu shows a "More Games" option
	/// and its first option starts higher, at y 0.685 instead of 0.65.
	/// </summary>
	bool moregamesOn = true;
	
	public GameObject hideoutObj;
	public GameObject playerObj;
	public GameObject aiObj;
	
	public GameObject levelMarkerObj;
	public GameObject mapObj;
	
	public Texture[] upgradeTex;
	public Texture kickstarterTex;
	
	/// <summary>
	/// Index 0 of player and ai stands in the hideout scene and index 1 walks the map through
	/// SCR_mapMovement; ai[0] exists only once main.progress is above 0.
	/// </summary>
	GameObject[] player = new GameObject[2];
	GameObject[] ai = new GameObject[2];
	GameObject hideout;
	/// <summary>
	/// One marker per level (main.levelTotal), laid along the map's x axis.
	/// </summary>
	GameObject[] levelMarker;
	
	SCR_main main;
	SCR_gui gui;
	SCR_script script;
	
	GameObject cam;
	GameObject screenFlash;
	
	/// <summary>
	/// Handles for the current menu, reallocated by createMenu(1); what each slot holds depends on
	/// menuType, for example the level option and two description texts in menu 1.
	/// </summary>
	GameObject[] pageObj;
	
	/// <summary>
	/// The map scene sits 100 units below the hideout scene.
	/// </summary>
	Vector3 sceneOffset = new Vector3(0,-100,0);
	/// <summary>
	/// Starts at -1 so the first setScene call always sets the camera mode.
	/// </summary>
	int scene = -1;
	/// <summary>
	/// 1 waits for a fade, 2 waits to build options, 10 shows the next info box, 11 waits for
	/// textBoxFinished, and 0 is idle; it starts at 2 because Awake has already called
	/// createMenu(0).
	/// </summary>
	int state = 2;
	float stateCounter = 0;
	
	/// <summary>
	/// Values used: 0 main menu, 1 level select, 2 options, 3 upgrades, 9 wipe-data confirmation,
	/// 10 info boxes with camera placement only.
	/// </summary>
	int menuType;
	int infoCurrent;
	Vector2 backArrowPos = new Vector2(0.115f,0.125f);
	
	/// <summary>
	/// Upgrade page 0 to 2, wrapping in arrowPress.
	/// </summary>
	int upgradePage;
	int upgradeSelected;
	/// <summary>
	/// Indexed by an upgrade's current level, so the cost of going from level 2 to 3 is 6000 xp;
	/// index 6 is the top level and costs 0.
	/// </summary>
	int[] costArray;
	
	public virtual void Awake ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) moregamesOn = false;
		
		GameObject main_g = GameObject.FindWithTag("Main");
		
		main = (SCR_main)main_g.GetComponent(typeof(SCR_main));
		gui = (SCR_gui)main_g.GetComponent(typeof(SCR_gui));
		script = (SCR_script)main_g.GetComponent(typeof(SCR_script));
		
		cam = GameObject.FindWithTag("MainCamera");
		
		// A saved level below 1 is raised to 1 and saved to slot 0 before anything reads it.
		if (main.level < 1)
		{
			main.level = 1;
			main.saveData(0);
		}
		
		// A positive demoLimit caps the level; 0 means no cap.
		if (main.demoLimit > 0 && main.level > main.demoLimit)
		{
			main.level = main.demoLimit;
			main.saveData(0);
		}
		
		costArray = new int[7]{1000,3000,6000,10000,15000,21000,0};
		
		hideout = (GameObject)Instantiate(hideoutObj, Vector3.zero, new Quaternion(0,0,0,0));
		
		for (int i = 0; i < 2; i++)
		{
			player [i] = (GameObject)Instantiate (playerObj, Vector3.zero, new Quaternion (0, 0, 0, 0));
			
			// && binds tighter than ||, so ai[1] is always made while ai[0] needs progress above
			// 0.
			if (i == 0 && main.progress > 0 || i == 1)
			{
				ai [i] = (GameObject)Instantiate (aiObj, Vector3.zero, new Quaternion (0, 0, 0, 0));
			}
			
			if (i == 0)
			{
				((SCR_ninjaAnim)player[i].GetComponent(typeof(SCR_ninjaAnim))).startUpMenu(0);
				if (ai[i]) ((SCR_ai)ai[i].GetComponent(typeof(SCR_ai))).startUpMenu(0);
			}
			else
			{
				// ai[1] must exist before player[1], whose SCR_mapMovement.startUp receives ai[1];
				// both pairs are then moved onto the map at sceneOffset.
				ai[i].AddComponent(typeof(SCR_mapMovement));
				((SCR_mapMovement)ai[i].GetComponent(typeof(SCR_mapMovement))).startUp(1,null);

				((SCR_ai)ai[i].GetComponent(typeof(SCR_ai))).startUpMenu(1);
				ai[i].transform.position = sceneOffset;
			
				((SCR_ninjaAnim)player[i].GetComponent(typeof(SCR_ninjaAnim))).startUpMenu(1);
				player[i].AddComponent(typeof(SCR_mapMovement));
				((SCR_mapMovement)player[i].GetComponent(typeof(SCR_mapMovement))).startUp(0,ai[1]);
				player[i].transform.position = sceneOffset;
			}
		}
		
		((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setTarget(player[1].transform);
		
		// The map child meshes are found by name and tinted; the names must match the prefab or
		// Find returns null and the renderer access throws.
		GameObject map = (GameObject)Instantiate(mapObj, sceneOffset, Quaternion.Euler(0,180,0));

		((Component)map.transform.Find("MESH_map_shadow")).renderer.material.SetColor("_TintColor", new Color(0,0,0,0.5f));
		((Component)map.transform.Find("MESH_map_city")).renderer.material.SetColor("_Color", new Color(0.5f,0.5f,0.5f,1));
		((Component)map.transform.Find("MESH_map_machine")).renderer.material.SetColor("_Color", new Color(0.4196f,0.2392f,0.2392f,1));
		
		levelMarker = new GameObject[main.levelTotal];
		
		float markerSpacing = 2.75f;
		for (int i = 0; i < main.levelTotal; i++)
		{
			// Marker i sits at x = i*2.75, so the third marker (i = 2) is at x 5.5, y -99.975.
			Vector3 pos = new Vector3(i*markerSpacing, 0.025f,0) + sceneOffset;
			levelMarker[i] = (GameObject)Instantiate(levelMarkerObj, pos, new Quaternion(0,0,0,0));
		}
		
		// Runs after the markers exist; changed = false only sets up the markers and never resets
		// the saved level.
		updateDifficulty(main.difficulty,false);
		
		// The camera is bounded from x 1.5 to the last marker's x minus 1.5, e.g. 9*2.75 - 1.5 =
		// 23.25 with ten levels.
		float offset = 1.5f;
		((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setEdge(offset, (((levelMarker.Length-1)*markerSpacing)-offset));
		
		// subScene picks the main menu (0) or level select (1); other values leave menuType at its
		// default of 0, and pending info boxes override both.
		if (main.subScene == 0) menuType = 0;
		if (main.subScene == 1) menuType = 1;
		
		if (main.infoReady[0] > 0) menuType = 10;
		
		// Reset so the next entry into this scene opens the main menu unless subScene is set
		// again.
		main.subScene = 0;
		createMenu(0);
		
		screenFlash = gui.createScreenFlash(10);
		Time.timeScale = 1;
		
		main.playMusic(0);
	}
	
	public virtual void Update()
	{
		if (state > 0) updateState();
	}
	
	void updateState()
	{
		stateCounter += Time.deltaTime;
		// Once the fade-out completes, the camera is placed for the new menu and the flash fades
		// back in.
		if (state == 1 &&  ((SCR_screenFlash)screenFlash.GetComponent(typeof(SCR_screenFlash))).fadeFinished)
		{
			setState(2);
			createMenu(0);
			((SCR_screenFlash)screenFlash.GetComponent(typeof(SCR_screenFlash))).fadeStart();
		}
		
		// After 0.22s the options are built; for menu 10 the counter is forced to 100 so the state
		// 10 check below fires in this same call.
		if (state == 2 && stateCounter >= 0.22f) 
		{
			createMenu(1);
			setState(0);
			if (menuType == 10) {setState(10); stateCounter = 100;}
		}
		
		if (state == 10 && stateCounter >= 0.15f)
		{
			// Shows the next queued info box and waits in state 11 until textBoxFinished sets
			// state 10 again.
			gui.createTextBox(main.infoReady[infoCurrent], new Vector2(0.68f,0.62f));
			infoCurrent++;
			setState(11);
		}
	}
	
	void setState(int com)
	{
		state = com;
		stateCounter = 0;
	}
	
	void createMenu(int com)
	{
		// com 0 places the camera and picks the scene; com 1 builds the GUI for menuType.
		if (com == 0)
		{
			if (menuType == 0)
			{
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setPos(new Vector3(-1.18f,1,0.4f));
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setRot(new Vector3(0,84.7f,0));
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).forcePos();
				
				setScene(0);
			}
			
			if (menuType == 1)
			{
				// Snaps player[1] to the current level's marker and highlights it; the camera
				// follows player[1] through the target set in Awake.
				markerCycle(0);
				markerCycle(2);
					
				setScene(1);	
			}
			
			// Menus 2 and 9 do not call setScene and keep the scene already set.
			if(menuType == 2)
			{
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setPos(new Vector3(1.7f,1,0.95f));
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setRot(new Vector3(0,239.3f,0));
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).forcePos();
			}
			
			if (menuType == 3)
			{
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setPos(new Vector3(0.77f,1,0f));
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setRot(new Vector3(0,90,0));
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).forcePos();	
				
				setScene(0);
			}
			
			if (menuType == 9)
			{
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setPos(new Vector3(0.825f,0.85f,-0.54f));
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setRot(new Vector3(0,180,0));
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).forcePos();	
			}
			
			if (menuType == 10)
			{
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setPos(new Vector3(-0.4f,1,0.01f));
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setRot(new Vector3(5.5f,50,0));
				((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).forcePos();
				
				setScene(0);
			}
		}
		
		if (com == 1)
		{
			// Defaults for the title: top-left, left-aligned, drawn only while textLevel stays
			// true.
			string text = null;
			Vector2 pos = new Vector2(0.1f,0.85f); string align = "left";
			bool textLevel = true;
			Vector2 option = new Vector2();
			Vector2 space = gui.optionSpacing;
			
			if (menuType == 0)
			{
				option = new Vector2(0.6f,0.65f);
				if (moregamesOn) option.y = 0.685f;
				text = "MAIN MENU";
				
				// With no progress the start option uses id 39 instead of 30, and the Tutorial
				// option is left out.
				int startId = 30;
				if (main.progress == 0) startId = 39;
				
				gui.createOption(startId, "Start Game", option, 0, 0);
				// Each option is placed one gui.optionSpacing step after the previous one.
				option += space;
				
				if (main.progress > 0)
				{
					gui.createOption(31, "Tutorial", option, 0, 0);
					option += space;
				}
				
				gui.createOption(32, "Options", option, 0, 0);
				
				if (moregamesOn)
				{
					option += space;
					gui.createOption(301, "More Games", option, 0, 0);
				}
				
				if (main.cheatOn)
				{
					option += space;
					gui.createOption(305, "Cheat", option, 0, 0);
				}
				
				// Every text and option here is created in group 15, which finishMenu removes.
				gui.createOption (42, string.Empty, backArrowPos, 2, 0); //quit button
				if (main.iOSIconOn) createKickstarter(0);
			}
			
			if (menuType == 1)
			{
				textLevel = false;
				// Slot 0 is the level name option, slots 1 and 2 are description texts filled by
				// arrowPress.
				pageObj = new GameObject[3];
				float textY = 0.85f;
				pageObj [0] = gui.createOption(40, string.Empty, new Vector2(0.5f, textY), 0, 0);
				pageObj [1] = gui.createText(string.Empty, new Vector2(0.5f, textY - 0.1f), new Vector2(0, 0), null, new Vector2(0.11f, 0.11f), "middle", "white", 0, 10, 15);
				pageObj [2] = gui.createText(string.Empty, new Vector2(0.5f, textY - 0.15f), new Vector2(0, 0), null, new Vector2(0.08f, 0.08f), "middle", "white", 0, 10, 15);

				gui.createOption (50, string.Empty, new Vector2 (0.5f - gui.arrowSpacing, textY), 2, 0); //left arrow
				gui.createOption(50, string.Empty,new Vector2(0.5f + gui.arrowSpacing, textY), 3, 0); //right arrow

				option = new Vector2 (0.745f, backArrowPos.y);
				Vector2 pos2 = new Vector2 (option.x - 0.01f, option.y + 0.12f);
				gui.createText("XP:", pos2, new Vector2(0, 0), null, new Vector2(0.12f, 0.12f), "right", "white", 0, 0, 15);

				string xpDisplay = main.xp.ToString();
				gui.createText(xpDisplay, new Vector2(pos2.x + 0.16f, pos2.y), new Vector2(0, 0), null, new Vector2(0.12f, 0.12f), "right", "white", 0, 0, 15);
				gui.createOption(45, "Upgrade", option, 0, 0);
				
				// A zero step fills the texts for the current level without changing or saving it.
				arrowPress(50,0);
				gui.createOption (41, string.Empty, backArrowPos, 2, 0); //back button
				if (main.iOSIconOn) createKickstarter(2);
			}
			
			if (menuType == 2)
			{
				option = new Vector2(0.6f,0.68f);
				text = "OPTIONS";
			
				// The difficulty option appears only from progress 10, which is why pageObj needs
				// a fourth slot.
				if (main.progress >= 10)
				{
					pageObj = new GameObject[4];
					pageObj[3] = gui.createOption(27, string.Empty, option, 0,0); //Campaign Difficulty
					string str = script.getText(10, main.difficulty);
					((SCR_option)pageObj[3].GetComponent(typeof(SCR_option))).updateText(str);
					option += space;
				}
				else
				{
					pageObj = new GameObject[3];
				}
				
				
				// On iOS the control type option and its description are not made, so pageObj[0]
				// and pageObj[2] stay null and updateControlType must not be called in that case.
				if (!main.iOS)
				{
					pageObj[0] = gui.createOption(25,string.Empty,option,0,0); //Control Type
					
					string type = script.getText(3,main.controlType);
					((SCR_option)pageObj[0].GetComponent(typeof(SCR_option))).updateText(type);
					
					pageObj[2] = gui.createText(string.Empty,new Vector2(option.x - 0.17f,option.y - 0.07f), new Vector2(0,0), null, new Vector2(0.08f,0.08f), "upper left", "white",0,0,15);
					updateControlType();
					
					// The control description below the option needs more room, so the next option
					// moves down 0.26.
					option += new Vector2(0,-0.26f);
				}
				
				pageObj[1] = gui.createOption(26,string.Empty,option,0,0); //sound control button
				string value = script.getText(5,main.soundState);
				((SCR_option)pageObj[1].GetComponent(typeof(SCR_option))).updateText(value);
				
				option += space;
				
				gui.createOption(33,"Wipe Data",option,0,0);

				gui.createOption (41, string.Empty, backArrowPos, 2, 0); //back button
				if (main.iOSIconOn) createKickstarter(1);
			}
			
			if (menuType == 3)
			{
				option = new Vector2(0.6f,0.65f);
				text = "UPGRADES";
				textLevel = false;

				float arrowDif = 0.265f;
				float y = 0.85f;
				float arrowDist = 0.15f;

				// Slots: 0 page text, 1 xp text, 2 and 3 page arrows, 4 back option; @event and
				// showUpgrades lock and unlock slots 2 to 4.
				pageObj = new GameObject[5];
				pageObj[0] = gui.createText(string.Empty,new Vector2(arrowDif,y), new Vector2(0,0), null, new Vector2(0.12f,0.12f), "middle","white",0,0,15);
				pageObj[2] = gui.createOption(51, string.Empty, new Vector2(arrowDif - arrowDist,y),2,0);
				pageObj[3] = gui.createOption(51,string.Empty, new Vector2(arrowDif + arrowDist,y),3,0);

				Vector2 pos2 = new Vector2 (0.75f, y);
				gui.createText("XP:", pos2, new Vector2(0, 0), null, new Vector2(0.12f, 0.12f), "right", "white", 0, 0, 15);

				pageObj [1] = gui.createText (string.Empty, new Vector2 (pos2.x + 0.16f, pos2.y), new Vector2 (0, 0), null, new Vector2 (0.12f, 0.12f), "right", "white", 0, 0, 15);

				// Opening the upgrade menu always starts on page 1.
				upgradePage = 0;
				arrowPress(51,0);

				pageObj[4] = gui.createOption(30,string.Empty,backArrowPos,2,0);
			}
			
			// Yes (id 34) and No (id 41) sit under a centred warning text.
			if (menuType == 9)
			{
				text = "WIPE DATA";
				pos.x = 0.5f;
				align = "middle";
				
				option = new Vector2(0.5f,0.35f);
				
				string display = "WARNING!\nThis will erase all of your progress\nand start you from the beginning.\n"
					+ "Are you sure you want to continue?";
				
				gui.createText(display, new Vector2(0.5f,0.62f), new Vector2(0,0),null,new Vector2(0.1f,0.1f),align, "white",0,0,15);
				gui.createOption(34,"Yes",option,0,0);
				option += space;
				gui.createOption(41,"No",option,0,0);
			}
			
			if (textLevel) gui.createText(text, pos, new Vector2(0,0),null,new Vector2(0.22f,0.22f),align,"yellow",0,10,15);
		}
	}
	
	/// <summary>
	/// Changes the camera mode only when the scene actually changes.
	/// </summary>
	void setScene(int com)
	{
		if (com != scene)
		{
			scene = com;
			if (scene == 0) ((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setMode(0);
			if (scene == 1) ((SCR_camMenu)cam.GetComponent(typeof(SCR_camMenu))).setMode(1);
		}
	}
	
	/// <summary>
	/// Old text groups 15 and 17 are removed first; a new fade-out flash then runs and state 1
	/// waits for it.
	/// </summary>
	public virtual void gotoMenu(int com)
	{
		finishMenu();
		menuType = com;
		screenFlash = gui.createScreenFlash(0);
		setState(1);
	}
	
	public virtual void finishMenu()
	{

		gui.removeText(15);
		gui.removeText(17);
	}
	
	/// <summary>
	/// Id 50 steps the level, id 51 steps the upgrade page; dir is -1, 0 or 1.
	/// </summary>
	public virtual void arrowPress(int id, int dir)
	{
		if (id == 50) //level select
		{
			// The level is clamped to 1 and to the unlocked count for the current difficulty; e.g.
			// level 5 with 5 unlocked and dir 1 stays 5.
			int currentLvl = main.level;
			main.level += dir;
			if (main.level < 1) main.level = 1;
			
			if (main.difficulty == 0)
			{
				if (main.level > main.levelsUnlocked) main.level = main.levelsUnlocked;
			}
			else
			{
				if (main.level > main.levelsUnlockedHard) main.level = main.levelsUnlockedHard;
			}
			
			if (main.demoLimit > 0 && main.level > main.demoLimit) main.level = main.demoLimit;
			
			
			string str = script.getText(0, main.level);
			((SCR_option)pageObj[0].GetComponent(typeof(SCR_option))).updateText(str);
			
			string str2 = script.getText(1, main.level);
			((SCR_text)pageObj[1].GetComponent(typeof(SCR_text))).updateText(str2);
			
			string str3 = script.getText(21, main.level);
			((SCR_text)pageObj[2].GetComponent(typeof(SCR_text))).updateText(str3);
			
			// Saving and moving the player happen only when the level really changes;
			// markerCycle(1) clears every highlight, and markerCycle(2) restores one, e.g. through
			// @event(0).
			if (main.level != currentLvl)
			{
				main.saveData(0);
				markerCycle(1);
			}
		}
		
		
		if (id == 51) //upgrade select
		{
			// Wraps both ways: page 0 with dir -1 becomes page 2, shown as "Page  3 / 3".
			upgradePage += dir;
			if (upgradePage > 2) upgradePage = 0;
			if (upgradePage < 0) upgradePage = 2;
			
			string page = "Page  " + (upgradePage+1) + " / 3";
			((SCR_text)pageObj[0].GetComponent(typeof(SCR_text))).updateText(page);
			
			showUpgrades(upgradePage);
		}
	}

	/// <summary>
	/// com below 100 is a page number; com 100 and above is an upgrade index plus 100 and opens the
	/// confirmation dialog.
	/// </summary>
	public virtual void showUpgrades(int com)
	{
		gui.removeText(17);
		// Clears the previous page's group 17 texts, the icon options (id 98) and the Upgrade
		// buttons (ids 100 to 108).
		gui.removeOption(98);for (int k= 0; k < 9; k++) gui.removeOption(k + 100); //removes upgrades icons
		
		int level = 0;
		string text = null;
		string display = null;
		
		if (com < 100)
		{
			// Page com shows upgrades com*3 to com*3+2, stepped down and to the right one per row.
			int pos = com*3;
			
			string xpString = main.xp.ToString();
			((SCR_text)pageObj[1].GetComponent(typeof(SCR_text))).updateText(xpString);
			
			float obsY = 0.05f;float xpY = 0.02f;
			for (int j=0 ; j < 3; j++)
			{
				Vector2 pos2 = new Vector2(0.155f + j*0.087f, 0.61f - j*0.22f); 
				
				GameObject opt = (GameObject) Instantiate (gui.optionObj, new Vector3(pos2.x, pos2.y,-10),new Quaternion(0,0,0,0));
				((SCR_option)opt.GetComponent(typeof(SCR_option))).startUp(98, string.Empty, upgradeTex[j+pos],5,1);
				
				text = script.getText(6,j+pos);
				gui.createText(text, new Vector2(pos2.x + 0.11f, pos2.y +xpY + obsY),new Vector2(0,0),null, new Vector2(0.11f,0.11f), "left", "white", 0, 0, 17);
				
				level = main.upgrade[j+pos];
				string upLevel = script.getText(7, level);
				gui.createText(upLevel, new Vector2(pos2.x + 0.11f, pos2.y + xpY),new Vector2(0,0),null, new Vector2(0.11f,0.11f), "left", "white", 0, 0, 17);
		
				int opt2 = 0; string color = "yellow";
				// A maxed upgrade (level 6) gets a disabled button; a cost above the current xp
				// gets a disabled button and red text, e.g. 2500 xp against a 3000 cost.
				if (level == 6) {opt2 = 2;}
				else if (main.xp < costArray[level]) {opt2 = 2; color = "red";}
				
				display = script.getText(8,costArray[level]);
				gui.createText(display, new Vector2(pos2.x + 0.11f, pos2.y +xpY - obsY),new Vector2(0,0),null, new Vector2(0.11f,0.11f), "left", color, 0, 0, 17);
				
				// The button id is the upgrade index plus 100, the same form showUpgrades takes
				// for the dialog.
				gui.createOption(j+pos + 100, "Upgrade", new Vector2(pos2.x + 0.45f, pos2.y +xpY- obsY*0.5f),0,opt2);
			}
		}
		
		else
		{
			// The page arrows and back option are locked while the dialog is open; @event(2)
			// unlocks them.
			upgradeSelected = com - 100;
			((SCR_option)pageObj[2].GetComponent(typeof(SCR_option))).lockEvent(2);
			((SCR_option)pageObj[3].GetComponent(typeof(SCR_option))).lockEvent(2);
			((SCR_option)pageObj[4].GetComponent(typeof(SCR_option))).lockEvent(2);
			
			GameObject opt = (GameObject) Instantiate (gui.optionObj, new Vector3(0.24f, 0.55f,-10),new Quaternion(0,0,0,0));
			((SCR_option)opt.GetComponent(typeof(SCR_option))).startUp(99, string.Empty, upgradeTex[upgradeSelected],5,1);

			// The dialog's texts use group 18, which @event removes with options 60, 61 and 99.
			gui.createText("Confirm Upgrade?", new Vector2(0.3f, 0.32f),new Vector2(0,0),null, new Vector2(0.11f,0.11f), "left", "white", 0, 0, 18);

			level = main.upgrade[upgradeSelected];
			text = script.getText(6,upgradeSelected);
			gui.createText(text, new Vector2(0.4f, 0.7f),new Vector2(0,0),null, new Vector2(0.13f,0.13f), "left", "white", 0, 0, 18);
			
			string levelStr = script.getText(7, level);
			string levelUp = script.getText(7, level+1);
			string set = levelStr + "  >>>  " + levelUp;
			gui.createText(set, new Vector2(0.4f, 0.64f),new Vector2(0,0),null, new Vector2(0.11f,0.11f), "left", "yellow", 0, 0, 18);
			
			display = script.getText(8,costArray[main.upgrade[upgradeSelected]]);
			gui.createText(display, new Vector2(0.4f, 0.59f),new Vector2(0,0),null, new Vector2(0.11f,0.11f), "left", "yellow", 0, 0, 18);
			display = script.getText(9, upgradeSelected);
			gui.createText(display, new Vector2(0.4f, 0.545f),new Vector2(0,0),null, new Vector2(0.1f,0.1f), "upper left", "white", 0, 0, 18);
			
			gui.createOption(60, "Yes", new Vector2(0.37f, 0.2f),0,0);
			gui.createOption(61, "No", new Vector2(0.63f, 0.2f),0,0);
		}
	}

	public virtual void updateControlType()
	{
	    // Writes into pageObj[2], the description text made by the non-iOS options menu.
	    string string2 = script.getText(4,main.controlType);
		((SCR_text)pageObj[2].GetComponent(typeof(SCR_text))).updateText(string2);
	}
	
	/// <summary>
	/// Marker ids run from 1, set by updateDifficulty; com 0 snaps player[1] to the current level's
	/// marker, com 1 clears every highlight and sets it as the walk target, com 2 highlights it.
	/// </summary>
	void markerCycle(int com)
	{
		for (int i = 0; i < levelMarker.Length; i++)
		{
			if (com == 0 && ((SCR_levelMarker)levelMarker[i].GetComponent(typeof(SCR_levelMarker))).id == main.level)
				((SCR_mapMovement)player[1].GetComponent(typeof(SCR_mapMovement))).setPos(levelMarker[i].transform.position.x);
			
			if (com == 1)
			{
				((SCR_levelMarker)levelMarker[i].GetComponent(typeof(SCR_levelMarker))).highlight(false);
				if (((SCR_levelMarker)levelMarker[i].GetComponent(typeof(SCR_levelMarker))).id == main.level)
					((SCR_mapMovement)player[1].GetComponent(typeof(SCR_mapMovement))).setPosTarget(levelMarker[i].transform.position.x);
			}
			
			if (com == 2 && ((SCR_levelMarker)levelMarker[i].GetComponent(typeof(SCR_levelMarker))).id == main.level)
				((SCR_levelMarker)levelMarker[i].GetComponent(typeof(SCR_levelMarker))).highlight(true);
		}
	}
	
	public virtual void @event(int com)
	{
		if (com == 0) markerCycle(2);
		
		// Both confirm (1) and cancel (2) first remove the dialog.
		if (com == 1 || com == 2)
		{
			gui.removeOption(60);
			gui.removeOption(61);
			gui.removeOption(99);
			gui.removeText(18);
		}
		
		if (com == 1) //upgrade button confirmed
		{
			// The cost is read at the current level before the increment, so level 0 pays 1000 and
			// becomes 1.
			main.xp -= costArray[main.upgrade[upgradeSelected]];
			main.upgrade[upgradeSelected] += 1;
			main.saveData(1);
			// The text box id is the upgrade index plus 100; when it closes, textBoxFinished calls
			// @event(2), which unlocks the page and redraws it with the new xp.
			gui.createTextBox(upgradeSelected + 100, new Vector2(0.5f, 0.5f));
		}
		
		if (com == 2) //upgrade button cancelled
		{
			((SCR_option)pageObj[2].GetComponent(typeof(SCR_option))).lockEvent(0);
			((SCR_option)pageObj[3].GetComponent(typeof(SCR_option))).lockEvent(0);
			((SCR_option)pageObj[4].GetComponent(typeof(SCR_option))).lockEvent(0);
			showUpgrades(upgradePage);
		}
	}
	
	public virtual void textBoxFinished(int com)
	{
		// The else below pairs with the inner if: while more info is queued, state 10 shows the
		// next box; only after the last one does com pick the action.
		if (com < 100)
			if (main.infoReady[infoCurrent] == 0)
			{
				// Ids 2 to 9 open level select; ids 30 to 49 set gotoScene to 3 and fade out.
				if (com >= 2 && com <= 9) gotoMenu(1);
				
				if (com >= 30 && com < 50)
				{
					main.gotoScene = 3;
					
					main.fadeOut(1);
				}
				
				main.clearInfo();					
			}
			else setState(10);
			
		// Ids 100 to 109 are upgrade confirmations and go back to the upgrade page.
		if (com >= 100 && com < 110) @event(2);
	}

	public virtual void updateDifficulty(int com, bool changed)
	{
		// Difficulty 0 uses the normal unlock count; any other value uses the hard count.
		int count = 0;
		if (com == 0) count = main.levelsUnlocked; else count = main.levelsUnlockedHard;
		
		for (int i = 0; i < levelMarker.Length; i++) ((SCR_levelMarker)levelMarker[i].GetComponent(typeof(SCR_levelMarker))).startUp(i+1, count);

		// A real difficulty change resets the level to 1, saves it, and snaps and highlights the
		// player's marker.
		if (changed && main.level != 1)
		{
			main.level = 1;
			main.saveData(0);
			markerCycle(0);
			markerCycle(2);
		}
	}
	
	void createKickstarter(int com)
	{
		// Indexed by menu: 0 main menu, 1 options, 2 level select; the icon becomes option id 300.
		Vector2[] pos = new Vector2[3]{new Vector2(0.84f, 0.13f),new Vector2(0.84f, 0.13f), new Vector2(0.36f, 0.13f)};
		
		GameObject opt = (GameObject) Instantiate (gui.optionObj, new Vector3(pos[com].x, pos[com].y,-10),new Quaternion(0,0,0,0));
		((SCR_option)opt.GetComponent(typeof(SCR_option))).startUp(300, string.Empty, kickstarterTex,7,0);
	}
}
