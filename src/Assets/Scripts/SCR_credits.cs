/*
 * Runs the credits scene. Awake builds four background layers, spawns the player and ai figures
 * and places the camera. Update then walks both figures along +z, keeps road segments laid ahead
 * of them and orbits the camera around the player with slowly drifting angles. A state value
 * sequences the credits: 0 waits two seconds, 10 and 11 alternate role titles and names, and 20
 * fades to scene 2. Logos float upward and are killed after textLife seconds.
 */
using UnityEngine;

public class SCR_credits : MonoBehaviour {
	public GameObject playerObj;
	public GameObject aiObj;
	public GameObject[] bgObj;
	public Texture[] bgTex;
	public GameObject roadObj;
	public Texture roadTex;
	private GameObject[] bg;
	private GameObject main;
	private GameObject player;
	private GameObject ai;
	private GameObject cam;
	
	private float roadZ = -30;
	private float zz;
	/// <summary>
	/// Ring of 30 reused slots, each covering scale*2 = 9 units of z, so at most 270 units of road
	/// exist at once.
	/// </summary>
	private GameObject[] road = new GameObject[30];
	private int roadSlot;
	private int cTotal = 7;
	private int cCurrent;
	/// <summary>
	/// Index 1 is the wait before a role title and index 0 the wait between that title and its
	/// name.
	/// </summary>
	private float[] cInterval = new float[2];
	
	private int state;
	private float stateCounter;
	private float walkSpeed = 0.6f;
	
	private int camState;
	private float camCounter;
	private float camDist;
	private float camDistSpeed;
	private float camZ;
	private float camZSpeed;
	private Vector3 camLook;
	/// <summary>
	/// Initial tilt in degrees applied after LookAt, which eases to 0 over the scene.
	/// </summary>
	private float camRotOffset = -45;
	private float camRotOffsetSpeed;
	private float camMoveMult = 0.2f;
	private Vector3 camRot;
	private Vector3 camRotSpeed;
	
	private GameObject[] logo = new GameObject[2];
	private float[] logoLife = new float[2];
	private float textLife = 11.5f;
	private float textSpeed = 0.05f;
	private float skipArrowCD = 0.65f;
	private GameObject skipArrow;

	public void Awake () {
		Time.timeScale = 1;
		main = GameObject.FindWithTag("Main");
		cam = GameObject.FindWithTag("MainCamera");
		Vector2[] tileMulti = new Vector2[bgObj.Length];
		Vector3[] tileMove = new Vector3[bgObj.Length];
		Quaternion[] tileRot = new Quaternion[bgObj.Length];
		
		int tileDif = 5;
		// These arrays replace the ones sized from bgObj.Length, and the loop runs a fixed 4
		// times, so bgObj and bgTex need at least 4 entries.
		tileMulti = new Vector2[] { new Vector2(5, 1), new Vector2(6, 1), new Vector2(1, 1), new Vector2(8, 8) };
		tileMove = new Vector3[] { Vector3.zero, new Vector3(0, -0.5f, 0), new Vector3(0, 0.1f, 0), new Vector3(0, -0.005f, 0) };
		tileRot = new Quaternion[] { Quaternion.Euler(90*3, 0, 0), Quaternion.Euler(90*3, 0, 0), Quaternion.Euler(90*3, 0, 0), new Quaternion(0, 0, 0, 0) };
		bg = new GameObject[bgObj.Length];
		for (int i = 0; i < 4; i++) {
			bg[i] = (GameObject)Instantiate(bgObj[i], tileMove[i], tileRot[i]);
			if (i == 3) {
				// Layer 3 is stretched 5 times along z, and its y tiling grows by the same factor,
				// from (8, 8) to (8, 40), so texels keep their size.
				tileMulti[i].y = tileMulti[i].y * tileDif;
				float lZ = (bg[i].transform.localScale.z * tileDif);
				Vector3 lScale = bg[i].transform.localScale;
				lScale.z = lZ;
				bg[i].transform.localScale = lScale;
			}
			bg[i].renderer.material.mainTexture = bgTex[i];
			bg[i].renderer.material.SetTextureScale("_MainTex", tileMulti[i]);
			if (i == 2) bg[i].renderer.material.SetColor("_TintColor", new Color(0.0431f, 0.0392f, 0.0392f, 0.5f));
		}
		
		// Objects
		float spacing = 0.25f;
		player = (GameObject)Instantiate(playerObj, new Vector3(-spacing, 0, 0), new Quaternion(0, 0, 0, 0));
		player.GetComponent<SCR_ninjaAnim>().startUpMenu(3);
		ai = (GameObject)Instantiate(aiObj, new Vector3(spacing, 0, 0), new Quaternion(0, 0, 0, 0));
		ai.GetComponent<SCR_ai>().startUpMenu(4);
		
		// cam
		camZ = 0.65f;
		camDist = 1.6f;
		camRot = new Vector3(150, 40, 0);
		camZSpeed = -0.03f;
		camDistSpeed = 0.1f;
		camRotSpeed = new Vector3(-25, -1.85f, 0);
		updateCam();
		
		// GUI
		main.GetComponent<SCR_gui>().createScreenFlash(12);
		main.GetComponent<SCR_main>().playMusic(0);
		cInterval = new float[] { 1.35f, 5 };
	}
	
	public void Update () {
		while (roadZ < zz+30) createRoadSegment();
		// Menu
		if (skipArrowCD > 0) {
			skipArrowCD -= Time.deltaTime;
			if (skipArrowCD <= 0) {
				skipArrowCD = 0;
				int ccID = 0;
				// If progress is below 11, it is raised to 11 and saved and no skip option is made
				// this time.
				if (main.GetComponent<SCR_main>().progress >= 11) ccID = 57;
				else {
					main.GetComponent<SCR_main>().progress = 11;
					main.GetComponent<SCR_main>().saveData(0);
				}
				if (ccID > 0) {
					Vector2 opPos = new Vector2(0.885f, 0.875f);
					skipArrow = main.GetComponent<SCR_gui>().createOption(ccID, "", opPos, 3, 0);
				}
			}
		}
		
		zz += (Time.deltaTime * walkSpeed);
		Vector3 playerPos = player.transform.position;
		playerPos.z = zz;
		player.transform.position = playerPos;
		Vector3 aiPos = ai.transform.position;
		aiPos.z = zz;
		ai.transform.position = aiPos;
		// Only the first three layers follow the walkers; the stretched layer 3 stays put.
		for (int i = 0; i < 3; i++) {
			Vector3 bgPos = bg[i].transform.position;
			bgPos.z = zz;
			bg[i].transform.position = bgPos;
		}
		
		stateCounter += Time.deltaTime;
		if (state == 0 && stateCounter >= 2) {
			state = 10;
			// Setting the counter to 100 passes state 10's wait at once, so the first title
			// appears within this same frame.
			stateCounter = 100;
		}
		if (state >= 10) updateCredits();
		// State 20 is reached after the last entry; 11 seconds later the hand-off runs once,
		// because state moves on to 21.
		if (state == 20 && stateCounter >= 11) {
			if (skipArrow) skipArrow.GetComponent<SCR_option>().kill();
			main.GetComponent<SCR_main>().gotoScene = 2;
			main.GetComponent<SCR_main>().subScene = 0;
			main.GetComponent<SCR_main>().fadeOut(3);
			main.GetComponent<SCR_main>().fadeMusic(0, 3);
			state++;
		}
		for (int ii = 0; ii < 2; ii++) if (logo[ii]) {
			logoLife[ii] += Time.deltaTime;
			float lPosY = logo[ii].transform.position.y + (textSpeed * Time.deltaTime);
			Vector3 lPos = logo[ii].transform.position;
			lPos.y = lPosY;
			logo[ii].transform.position = lPos;
			if (logoLife[ii] > textLife) {
				logo[ii].GetComponent<SCR_option>().kill();
				// A large negative life keeps kill from being called again on later frames.
				logoLife[ii] = -1000;
			}
		}
		updateCam();
	}
	private void updateCam () {
		// This local shadows the walked distance field; the look point sits at 1.3 minus a fifth
		// of the camera distance above the player.
		float zz = 1.3f - (camDist * 0.2f);
		camLook = new Vector3(0, 0, player.transform.position.z) + Vector3.up * zz;
		cam.transform.rotation = new Quaternion(0, 0, 0, 0);
		cam.transform.Rotate(Vector3.up * camRot.x);
		cam.transform.Rotate(Vector3.right * camRot.y);
		// The rotation is rebuilt from zero each frame (yaw camRot.x, then pitch camRot.y), and
		// the camera is placed camDist behind the player along its forward.
		cam.transform.position = player.transform.position - cam.transform.forward * camDist;
		cam.transform.LookAt(camLook);
		float camAfterZ = cam.transform.position.z + camZ;
		Vector3 camPos = cam.transform.position;
		camPos.z = camAfterZ;
		cam.transform.position = camPos;
		
		cam.transform.Rotate(Vector3.right * camRotOffset);
		// The easing speed ramps from 0 to 1 over four seconds, so the tilt starts to settle
		// slowly.
		camRotOffsetSpeed = Mathf.MoveTowards(camRotOffsetSpeed, 1, Time.deltaTime * 0.25f);
		camRotOffset = Mathf.Lerp(camRotOffset, 0, Time.deltaTime * camRotOffsetSpeed);
		
		// All drift is scaled by camMoveMult; for example camDist grows by 0.1 * 0.2 = 0.02 per
		// second.
		camZ += camZSpeed * camMoveMult * Time.deltaTime;
		camRot += camRotSpeed * camMoveMult * Time.deltaTime;
		camDist += camDistSpeed * camMoveMult * Time.deltaTime;
		
	}
	private void createRoadSegment () {
		float scale = 4.5f;
		// Frees the segment that last held this slot before reusing it.
		if (road[roadSlot]) Destroy(road[roadSlot]);
		road[roadSlot] = (GameObject)Instantiate(roadObj, new Vector3(0, 0.0001f, roadZ), new Quaternion(0, 0, 0, 0));
		road[roadSlot].transform.Find("r0").renderer.material.mainTexture = roadTex;
		road[roadSlot].transform.Find("r1").renderer.material.mainTexture = roadTex;
		road[roadSlot].transform.localScale = new Vector3(scale, 1, scale);
		roadSlot++;
		if (roadSlot == road.Length) roadSlot = 0;
		roadZ += (scale * 2);
	}
	
	private void updateCredits () {
		// With cInterval {1.35, 5}, each entry waits 5 s for its title and then 1.35 s for its
		// name.
		if (state == 10 && stateCounter >= cInterval[1]) {
			createText(0);
			stateCounter = 0;
			state = 11;
		}
		if (state == 11 && stateCounter >= cInterval[0]) {
			createText(1);
			cCurrent++;
			stateCounter = 0;
			if (cCurrent < cTotal) state = 10;
			else state = 20;
		}
	}
	private void createText (int type) {
		// Type 0 shows the role title for cCurrent and type 1 its name. For the last two entries
		// (cCurrent 5 and 6) the name is shown as a logo option, not as text, and the logo is kept
		// in logo[] so Update can move it and kill it.
		string[] cText = new string[cTotal];
		cText = new string[] { "ORIGINAL CONCEPT & DESIGN", "ART, GRAPHICS & ANIMATION", "PROGRAMMING", "MUSIC", "PROJECT DIRECTOR", "PRODUCED BY", "DEVELOPED BY" };
		string[] cKName = new string[cTotal];
		cKName = new string[] { "Alex Rivera", "Morgan Hale", "Morgan Hale", "Casey Hale, Sam Porter", "Alex Rivera", "", "" };
		
		string cText2 = null;
		int cFont = 10;
		string cColor = "yellow";
		Vector2 cSize = new Vector2(0.13f, 0.13f);
		Vector2 cPos = new Vector2(0.15f, 0.1f);
		Vector2 cFade = new Vector2(0, textSpeed);
		
		if (type == 0) cText2 = cText[cCurrent];
		if (type == 1) {
			cText2 = cKName[cCurrent];
			cFont = 0;
			cColor = "white";
			cPos.x += 0.035f;
			cSize = new Vector2(0.15f, 0.15f);
		}
		// text
		if (type == 0 || cCurrent < (cTotal - 2)) main.GetComponent<SCR_gui>().createText(cText2, cPos, cFade, null, cSize, "left", cColor, textLife, cFont, 200);
		else {
			// logo
			// 211, 201
			if (cCurrent == cTotal-2) logo[0] = main.GetComponent<SCR_gui>().createOption(211, "", cPos + new Vector2(0.19f, -0.015f), 6, 1);
			if (cCurrent == cTotal-1) logo[1] = main.GetComponent<SCR_gui>().createOption(201, "", cPos + new Vector2(0.107f, -0.03f), 6, 1);
		}
			
		
	}
}
