/*
 * Builds and animates a large mainframe figure. Awake instantiates the base and head prefabs from
 * mainframeObj, textures and scales them, positions this object between them, and caches bones,
 * meshes and the animation tables. Each frame Update pins the glow bone's height to the head bone
 * and scrolls the glow texture offsets. @event maps 0 to 2 onto an animation, a sound and a flash;
 * events 1 and 2 also double the glow scroll speed each time they fire.
 */
using UnityEngine;
using System;

[Serializable]
public class SCR_mainframe : MonoBehaviour {

	public GameObject[] mainframeObj;
	public Texture[] baseTex;
	public Texture headTex;

	private GameObject mfbase;
	private GameObject head;

	private Transform headBone;
	private Transform headMesh;
	
	private Transform glowBone;
	private Transform glowMesh;
	
	private Vector2[] glowTexOffset = new Vector2[2];
	private Vector2[] glowTexSpeed = new Vector2[2];
	
	private float baseGlowTexOffset;

	// ANIM PROPERTIES
	private int anim;
	private string[] animArray;
	private float[] cfSpeedArray;

	public void Awake () {
		float size = 3.85f;

		//
		mfbase = (GameObject)Instantiate(	mainframeObj[0],
												new Vector3 (0, 0, 6.75f),
												Quaternion.Euler(270, 180, 0));
		mfbase.transform.localScale = new Vector3 (6,6,3); // size it
		
		//
		for (int i = 0; i < 2; i++) mfbase.renderer.materials[i].mainTexture = baseTex[i];
		
		//
		transform.position = new Vector3 (0, mfbase.transform.localScale.z * 0.273f, mfbase.transform.position.z);
		
		// Head placed 1.4 above this object; its scale is set later at 0.8 × 3.85 = 3.08.
		head = (GameObject)Instantiate(	mainframeObj[1],
												new Vector3 (0, transform.position.y + 1.4f, mfbase.transform.position.z),
												Quaternion.Euler(0, 180, 0));
		head.name = "mainframeHead";
		headMesh = head.transform.Find("MESH_mainframeHead");
		headMesh.renderer.material.mainTexture = headTex;
		
		headBone = head.transform.Find("BONE_main");
		glowBone = transform.Find("BONE_top");

		//
		transform.localScale = new Vector3 (size,size,size);
		
		float headSize = size * 0.8f;
		head.transform.localScale = new Vector3 (headSize,headSize,headSize);

		glowMesh = transform.Find("MESH_mainframe_glow");
		// Tiling per glow material: index 0 repeats 3×4 and index 1 repeats 2×3.
		Vector2[] texScale = new Vector2[2]{new Vector2(3, 4),
														new Vector2(2, 3)};
		for (int i = 0; i < 2; i++) glowMesh.renderer.materials[i].SetTextureScale("_MainTex",texScale[i]);
		
		//
		glowTexSpeed = new Vector2[2]{	new Vector2(1,-0.275f),
												new Vector2(-1,-0.275f)};
		
		//
		string res = "mainframe_";
		// Indices match playAnim's argument. A cfSpeed of 0 would rewind and hard-play the clip;
		// every entry here is nonzero, so CrossFade is used.
		animArray = new string[4]{	res+"idle", res+"shout", res+"sad", res+"death"};
		cfSpeedArray = new float[4]{ .15F, .1F, .15F, .2F};
	}
	
	public void Update () {
		float y = headBone.transform.position.y;
		Vector3 pos = glowBone.transform.position;
		pos.y = y;
		glowBone.transform.position = pos;
		
		updateGlowTex();
	}
	
	void updateGlowTex () {
		// Wraps back below 1 after passing 1, so the base glow cycles about every 1 / 0.95 ≈ 1.05
		// s.
		baseGlowTexOffset += Time.deltaTime * 0.95f;
		if (baseGlowTexOffset > 1) baseGlowTexOffset -= 1;
		mfbase.renderer.materials[1].SetTextureOffset ("_MainTex",new Vector2(0,-baseGlowTexOffset));
		
		
		for (int i = 0; i < 2; i++) {
			glowTexOffset[i] += glowTexSpeed[i] * Time.deltaTime;
			
			// Keeps each component within about ±1. With x speed 1 per second, x wraps once per
			// second.
			if (glowTexOffset[i].x > 1) glowTexOffset[i].x -= 1;
			if (glowTexOffset[i].x < -1) glowTexOffset[i].x += 1;
			if (glowTexOffset[i].y > 1) glowTexOffset[i].y -= 1;
			if (glowTexOffset[i].y < -1) glowTexOffset[i].y += 1;
			
			glowMesh.renderer.materials[i].SetTextureOffset ("_MainTex",glowTexOffset[i]);}
	}

	public void playAnim (int newAnim) {
		// anim starts at 0, so playAnim(0) before any other call does nothing, and repeating the
		// current animation never restarts it.
		if (anim != newAnim) {
			anim = newAnim;
			
			float cfSpeed = cfSpeedArray[anim];
			if (cfSpeed == 0) {
				head.animation.Rewind(animArray[anim]);
				head.animation.Play(animArray[anim]);
			} else {
				head.animation.CrossFade(animArray[anim], cfSpeed);
			}
		}
	}
	
	//
	public void @event (int com) {
		if (com == 0) { // idle
			playAnim(1);
			head.GetComponent<SCR_sound>().playSound(0);
			headMesh.GetComponent<SCR_flasher>().flash(0,6);
		}
		
		if (com == 1) { // shock
			playAnim(2);
			// Unlike the other events, this sound comes from this object's own SCR_sound rather
			// than the head's.
			GetComponent<SCR_sound>().playSound(0);
			headMesh.GetComponent<SCR_flasher>().flash(0,8);

			increaseTexSpeed(2);
		}
		
		if (com == 2) { // defeat
			playAnim(3);
			head.GetComponent<SCR_sound>().playSound(1);
			headMesh.GetComponent<SCR_flasher>().flash(1,5);

			increaseTexSpeed(2);
		}
	}
	
	//
	private void increaseTexSpeed (float mult) {
		for (int i = 0; i < 2; i++) {
			glowTexSpeed[i] *= mult;}
	}
}
