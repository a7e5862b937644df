/*
 * Animates a ninja character with Unity's legacy Animation component: it plays clips by index with
 * a crossfade time per clip, steps the eye texture between atlas frames, and simulates a
 * three-bone coat that trails the body. The coat records the body's recent orientations in a
 * ten-slot history that shifts whenever a speed-scaled counter passes 1. The lower bones slerp
 * toward older slots, so they lag behind turns, and a ping-pong wobble value is delayed through
 * its own history in the same way. playAnim, event and the timed steps set targets for coat width,
 * offsets and speeds, and updateCoat eases toward them each frame. Timed sequences are driven by
 * an action number and a seconds counter that Update advances; values from 60 up also run cutscene
 * movement. Awake must run before the other methods, since it finds the bones and fills the lookup
 * tables.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_ninjaAnim : MonoBehaviour
{
	/// <summary>
	/// Eye mesh; its main texture offset selects one of the four quadrants listed in
	/// eyeOffsetArray.
	/// </summary>
	private Transform eye;

	private Transform mesh;

	private Transform katana;

	private Transform katanaSheathed;

	/// <summary>
	/// coat[0] sits under the spine; coat[1] and coat[2] are found at the root and are placed each
	/// frame 0.25 units along the previous bone's negative right axis.
	/// </summary>
	private Transform[] coat;

	private Transform[] foot;

	private SCR_ninjaControl ninjaControl;

	/// <summary>
	/// Helper object created in Awake, used only to build the coat's reference rotation each frame.
	/// </summary>
	private GameObject coatDir;

	/// <summary>
	/// History of the coat reference rotation: slot 0 is written every frame, and higher slots are
	/// older copies shifted in by updateCoat.
	/// </summary>
	private Quaternion[] coatRotArray;

	private float coatRotCounter;

	private Quaternion[] coatRot;

	/// <summary>
	/// History slots read by coat[1] and coat[2]; each must stay below 10, the history length.
	/// </summary>
	private int[] coatRotSlot;

	/// <summary>
	/// Delayed copies of coatRotOffset[2] and [3], shifted together with coatRotArray so each lower
	/// bone's bend lags by the same amount as its rotation.
	/// </summary>
	private float[] coatUpArray1;

	private float[] coatUpArray2;

	private float coatRotSpeed;

	private float coatRotSpeedTarget;

	/// <summary>
	/// Four angles: [0] twists the reference around its right axis, [1] rolls coat[0], and [2] and
	/// [3] roll coat[1] and coat[2].
	/// </summary>
	private float[] coatRotOffset;

	private float[] coatRotOffsetTarget;

	private float coatWidth;

	private float coatWidthTarget;

	private float[] coatWobbleArray;

	private float coatWobbleCounter;

	private float coatWobbleSpeed;

	private float coatWobbleSpeedTarget;

	private int coatWobbleDir;

	private float coatWobbleVolume;

	private float coatWobbleScale;

	private float coatWobbleScaleTarget;

	private float[] coatWobble;

	private int[] coatWobbleSlot;

	/// <summary>
	/// Starts at -1 so the first playAnim call always applies, whatever index it gets.
	/// </summary>
	private int anim;

	private string[] animArray;

	/// <summary>
	/// Crossfade seconds per animArray index; 0 makes playAnim rewind and play at once. Entry 13 is
	/// rewritten at runtime by startUpMenu and cutsceneEvent.
	/// </summary>
	private float[] cfSpeedArray;

	private int eyeFrame;

	private int eyeFrameTarget;

	private float eyeFrameCounter;

	private Vector2[] eyeOffsetArray;

	/// <summary>
	/// Current step of a timed sequence; 0 means none. actionCounter holds the seconds since
	/// setAction or actionNext last reset it.
	/// </summary>
	private int action;

	private float actionCounter;

	public SCR_ninjaAnim()
	{
		coat = new Transform[3];
		foot = new Transform[2];
		coatRotArray = new Quaternion[10];
		coatRot = new Quaternion[2];
		coatRotSlot = new int[2];
		coatUpArray1 = new float[10];
		coatUpArray2 = new float[10];
		coatRotOffset = new float[4];
		coatRotOffsetTarget = new float[4];
		coatWobbleArray = new float[10];
		coatWobbleDir = 1;
		coatWobbleScale = 1f;
		coatWobbleScaleTarget = 1f;
		coatWobble = new float[2];
		coatWobbleSlot = new int[2];
		anim = -1;
		eyeOffsetArray = new Vector2[4];
	}

	public virtual void Awake()
	{
		mesh = base.transform.Find("MESH_body");
		mesh.renderer.material.mainTexture = ((GetComponent(typeof(SCR_ninjaSetup)) as SCR_ninjaSetup)).texBody;
		SCR_ninjaSetup ninjaSetup = (GetComponent(typeof(SCR_ninjaSetup)) as SCR_ninjaSetup);
		ninjaControl = (GetComponent(typeof(SCR_ninjaControl)) as SCR_ninjaControl);
		foot = new Transform[]
		{
			base.transform.Find("BONE_footControl_L"),
			base.transform.Find("BONE_footControl_R")
		};
		// The drawn katana starts hidden and the sheathed one visible; later steps swap them.
		katana = base.transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/MESH_katana");
		katana.renderer.material.mainTexture = ninjaSetup.texKatana;
		katana.renderer.enabled = false;
		katanaSheathed = base.transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/MESH_katanaSheathed");
		katanaSheathed.renderer.material.mainTexture = ninjaSetup.texKatana;
		eye = base.transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_neck/MESH_eyes");
		base.transform.Find("MESH_trenchCoat").renderer.material.mainTexture = ninjaSetup.texCoat;
		coat = new Transform[]
		{
			base.transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_coat_0"),
			base.transform.Find("BONE_coat_1"),
			base.transform.Find("BONE_coat_2")
		};
		// Slot 3 makes coat[1] trail three history shifts behind the body, and slot 9 makes
		// coat[2] trail nine.
		coatRotSlot = new int[]
		{
			3,
			9
		};
		coatWobbleSlot = new int[]
		{
			2,
			6
		};
		coatDir = new GameObject("coatDir");
		string text = "ninja_";
		animArray = new string[]
		{
			text + "idle",
			text + "walk_0",
			text + "run",
			text + "skid",
			text + "slash_1",
			text + "slash_2",
			text + "place_1",
			text + "place_2",
			text + "windBlast",
			text + "intro_0",
			text + "intro_1",
			text + "pose",
			text + "lean",
			text + "walk_1",
			text + "fall"
		};
		// Indexed in step with animArray, so the 15 entries must stay aligned with the 15 clip
		// names.
		cfSpeedArray = new float[]
		{
			0.2f,
			0.2f,
			0.2f,
			0.25f,
			0.075f,
			0.075f,
			0.1f,
			0.1f,
			0.1f,
			0.05f,
			0.05f,
			0.075f,
			0f,
			0f,
			0.15f
		};
		// Texture offsets for the four eye frames; eyeFrame indexes this array, so it must stay
		// within 0 to 3.
		eyeOffsetArray = new Vector2[]
		{
			new Vector2(0.5f, 0.5f),
			new Vector2(0f, 0.5f),
			new Vector2(0.5f, 0f),
			new Vector2(0f, 0f)
		};
		// Shows frame 0 from the first frame, because updateEye redraws only when the frame
		// changes.
		displayEye();
		playAnim(9);
	}

	/// <summary>
	/// Places the character for the menu states 0 to 3, then pre-warms the coat so it starts
	/// settled.
	/// </summary>
	public virtual void startUpMenu(int com)
	{
		if (com == 0)
		{
			base.transform.position = new Vector3(0.2f, 0f, 0.9f);
			base.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			playAnim(12);
			eyeFrameTarget = 1;
			// Sets the speed of clip 13 (walk_1), not the lean clip just played; it applies when
			// clip 13 is played later.
			base.animation[animArray[13]].speed = 1.25f;
		}
		if (com == 1)
		{
			playAnim(0);
			katana.renderer.enabled = true;
			katanaSheathed.renderer.enabled = false;
			ninjaControl.@event(3);
		}
		if (com == 2)
		{
			base.transform.position = new Vector3(1.62f, 0f, 2.5f);
			base.transform.localEulerAngles = new Vector3(0f, 308f, 0f);
			katana.renderer.enabled = true;
			katanaSheathed.renderer.enabled = false;
		}
		if (com == 3)
		{
			// A fade time of 0 makes playAnim rewind walk_1 and start it instantly.
			cfSpeedArray[13] = 0f;
			playAnim(13);
			setAction(150);
		}
		// With mult 100, every MoveTowards step is large enough to snap to its target, the counter
		// gains 1 on each call so the history shifts once per call, and the slerps clamp to 1.
		// Twenty calls fill all ten slots with the current pose. The wobble uses Time.deltaTime,
		// so it is not advanced here.
		for (int i = 0; i < 20; i++)
		{
			updateCoat(100f);
		}
	}

	public virtual void Update()
	{
		// updateAction runs first so actionCounter is current when updateCutScene compares it; for
		// actions from 60 up, updateAction only advances the counter.
		if (action > 0)
		{
			updateAction();
		}
		if (action >= 60)
		{
			updateCutScene();
		}
		updateCoat(Time.deltaTime);
		updateEye();
	}

	/// <summary>
	/// mult is the elapsed time in seconds, and every rate is given per second; it is also the
	/// Slerp and Lerp blend factor.
	/// </summary>
	private void updateCoat(float mult)
	{
		coatWidth = Mathf.MoveTowards(coatWidth, coatWidthTarget, 70f * mult);
		int i;
		for (i = 0; i < 4; i++)
		{
			coatRotOffset[i] = Mathf.MoveTowards(coatRotOffset[i], coatRotOffsetTarget[i], 150f * mult);
		}
		coatRotSpeed = Mathf.MoveTowards(coatRotSpeed, coatRotSpeedTarget, 50f * mult);
		coatWobbleSpeed = Mathf.MoveTowards(coatWobbleSpeed, coatWobbleSpeedTarget, 30f * mult);
		coatWobbleScale = Mathf.MoveTowards(coatWobbleScale, coatWobbleScaleTarget, 30f * mult);
		// The root bone's rotation is reset every frame, so its Rotate calls below do not build up
		// from frame to frame.
		coat[0].localEulerAngles = new Vector3(0f, 0f, 168.6f);
		coat[0].localScale = new Vector3(1f, 1f - coatWidth * 0.5f, 1f + coatWidth * 0.5f);
		coatDir.transform.rotation = base.transform.rotation * Quaternion.Euler(0f, 270f, 90f);
		coatDir.transform.Rotate(Vector3.right * coatRotOffset[0]);
		coatRotArray[0] = coatDir.transform.rotation;
		coatUpArray1[0] = coatRotOffset[2];
		coatUpArray2[0] = coatRotOffset[3];
		// Min allows at most one shift per frame. For example, speed 8.5 at 60 fps adds 8.5*4.5/60
		// ≈ 0.64, so the history shifts about every 1.6 frames.
		coatRotCounter += Mathf.Min(coatRotSpeed * 4.5f * mult, 1f);
		int j;
		if (coatRotCounter >= 1f)
		{
			coatRotCounter -= 1f;
			// Copying from the end toward the start moves each value one slot older; the value in
			// slot 9 is dropped, and slots 0 and 1 match until the next frame writes slot 0.
			for (j = coatRotArray.Length - 1; j > 0; j--)
			{
				coatRotArray[j] = coatRotArray[j - 1];
				coatUpArray1[j] = coatUpArray1[j - 1];
				coatUpArray2[j] = coatUpArray2[j - 1];
			}
		}
		updateCoatWobble();
		Vector3 coatScale = new Vector3(1f, 1f - coatWidth, 1f + coatWidth);
		for (i = 0; i < 3; i++)
		{
			int prev = i - 1;
			if (i > 0)
			{
				// prev indexes the two-element per-bone arrays. For example, speed 19 at 60 fps
				// gives t ≈ 0.32; t above 1 is clamped, which makes the bone snap.
				coatRot[prev] = Quaternion.Slerp(coatRot[prev], coatRotArray[coatRotSlot[prev]], coatRotSpeed * mult);
				coatWobble[prev] = Mathf.Lerp(coatWobble[prev], coatWobbleArray[coatWobbleSlot[prev]], coatWobbleSpeed * mult);
				// The world rotation comes from history, then the local forward-axis rolls add the
				// delayed bend and the wobble, 1.5 times stronger on the last bone.
				coat[i].rotation = coatRot[prev];
				if (i == 1)
				{
					coat[i].Rotate(Vector3.forward * coatUpArray1[coatRotSlot[prev]]);
					coat[i].Rotate(Vector3.forward * (coatWobble[prev] * coatWobbleScale));
				}
				if (i == 2)
				{
					coat[i].Rotate(Vector3.forward * coatUpArray2[coatRotSlot[prev]]);
					coat[i].Rotate(Vector3.forward * (coatWobble[prev] * coatWobbleScale * 1.5f));
				}
				coat[i].localScale = coatScale;
				// Runs after coat[prev] has been placed earlier in this loop, so the chain hangs
				// correctly from the root.
				coat[i].position = coat[prev].position + coat[prev].right * -0.25f;
			}
			else
			{
				// The root bone gets only its roll and a fifth-strength wobble from the undelayed
				// slot 0.
				coat[i].Rotate(Vector3.forward * coatRotOffset[1]);
				coat[i].Rotate(Vector3.forward * (coatWobbleArray[0] * coatWobbleScale * 0.2f));
			}
		}
	}

	private void updateCoatWobble()
	{
		// Moves back and forth between -1 and 1 at coatWobbleSpeed per second. For example, at 4.2
		// a swing from -1 to 1 takes about 0.48 s.
		coatWobbleVolume += coatWobbleDir * coatWobbleSpeed * Time.deltaTime;
		if (coatWobbleDir == 1)
		{
			if (coatWobbleVolume >= 1f)
			{
				coatWobbleVolume = 1f;
				coatWobbleDir = -1;
			}
		}
		else if (coatWobbleVolume <= -1f)
		{
			coatWobbleVolume = -1f;
			coatWobbleDir = 1;
		}
		coatWobbleArray[0] = coatWobbleVolume;
		// The wobble history shifts at 3.5 times the wobble speed per second, at most once per
		// frame, so lower bones read older swing values.
		coatWobbleCounter += Mathf.Min(Time.deltaTime * coatWobbleSpeed * 3.5f, 1f);
		if (coatWobbleCounter >= 1f)
		{
			coatWobbleCounter -= 1f;
			for (int i = coatWobbleArray.Length - 1; i > 0; i--)
			{
				coatWobbleArray[i] = coatWobbleArray[i - 1];
			}
		}
	}

	public virtual void playAnim(int newAnim)
	{
		// Repeated calls with the current index do nothing, so a caller may call this every frame
		// without restarting the fade.
		if (anim != newAnim)
		{
			anim = newAnim;
			// Default width; clips 13 and 14 override it below.
			coatWidthTarget = 0.25f;
			float fadeTime = cfSpeedArray[anim];
			if (anim == 0)
			{
				coatRotOffsetTarget = new float[]
				{
					45f,
					-5f,
					-5f,
					-5f
				};
				coatRotSpeedTarget = 19f;
				coatWobbleSpeedTarget = 4.2f;
				coatWobbleScaleTarget = 16f;
			}
			if (anim == 1)
			{
				coatRotOffsetTarget = new float[]
				{
					0f,
					0f,
					-35f,
					-35f
				};
				coatRotSpeedTarget = 8.5f;
				coatWobbleSpeedTarget = 6.5f;
				coatWobbleScaleTarget = 10f;
			}
			if (anim == 2)
			{
				coatRotOffsetTarget = new float[]
				{
					0f,
					10f,
					-55f,
					-55f
				};
				coatRotSpeedTarget = 8.5f;
				coatWobbleSpeedTarget = 17f;
				coatWobbleScaleTarget = 19f;
			}
			if (anim == 3)
			{
				coatRotOffsetTarget = new float[]
				{
					0f,
					10f,
					-55f,
					-55f
				};
				coatRotSpeedTarget = 8.5f;
				coatWobbleSpeedTarget = 9f;
				coatWobbleScaleTarget = 30f;
			}
			if (anim == 4)
			{
				coatRotOffsetTarget = new float[]
				{
					-35f,
					-20f,
					-55f,
					-55f
				};
				coatRotSpeedTarget = 7.5f;
				coatWobbleSpeedTarget = 15f;
				coatWobbleScaleTarget = 30f;
				// Rewinding before the crossfade makes the one-shot clips start from their
				// beginning even if they were played earlier.
				base.animation.Rewind(animArray[anim]);
			}
			if (anim == 5)
			{
				coatRotOffsetTarget = new float[]
				{
					35f,
					-20f,
					-55f,
					-55f
				};
				coatRotSpeedTarget = 7.5f;
				coatWobbleSpeedTarget = 15f;
				coatWobbleScaleTarget = 30f;
				base.animation.Rewind(animArray[anim]);
			}
			if (anim == 6)
			{
				coatRotOffsetTarget = new float[]
				{
					35f,
					0f,
					-45f,
					-25f
				};
				coatRotSpeedTarget = 7.5f;
				coatWobbleSpeedTarget = 15f;
				coatWobbleScaleTarget = 15f;
				base.animation.Rewind(animArray[anim]);
			}
			if (anim == 7)
			{
				coatRotOffsetTarget = new float[]
				{
					35f,
					-15f,
					-45f,
					-25f
				};
				coatRotSpeedTarget = 7.5f;
				coatWobbleSpeedTarget = 15f;
				coatWobbleScaleTarget = 15f;
				base.animation.Rewind(animArray[anim]);
			}
			if (anim == 8)
			{
				coatRotOffsetTarget = new float[]
				{
					0f,
					-25,
					-35f,
					-35f
				};
				coatRotSpeedTarget = 8.5f;
				coatWobbleSpeedTarget = 7.5f;
				coatWobbleScaleTarget = 12f;
				base.animation.Rewind(animArray[anim]);
			}
			if (anim == 9)
			{
				coatRotOffsetTarget = new float[]
				{
					5f,
					-5f,
					-5f,
					-5f
				};
				coatRotSpeedTarget = 19f;
				coatWobbleSpeedTarget = 5f;
				coatWobbleScaleTarget = 8f;
			}
			if (anim == 10)
			{
				coatRotOffsetTarget = new float[]
				{
					5f,
					-5f,
					-5f,
					-5f
				};
				coatRotSpeedTarget = 19f;
				coatWobbleSpeedTarget = 5f;
				coatWobbleScaleTarget = 8f;
			}
			if (anim == 11)
			{
				coatRotOffsetTarget = new float[]
				{
					0f,
					0f,
					-35f,
					-35f
				};
				coatRotSpeedTarget = 8.5f;
				coatWobbleSpeedTarget = 6.5f;
				coatWobbleScaleTarget = 10f;
			}
			if (anim == 12)
			{
				coatRotOffsetTarget = new float[]
				{
					0f,
					20f,
					10f,
					10f
				};
				coatRotSpeedTarget = 15f;
				coatWobbleSpeedTarget = 2.75f;
				coatWobbleScaleTarget = 6f;
			}
			if (anim == 13)
			{
				coatRotOffsetTarget = new float[]
				{
					0f,
					-5f,
					-7f,
					-20f
				};
				coatRotSpeedTarget = 19f;
				coatWobbleSpeedTarget = 5f;
				coatWobbleScaleTarget = 8f;
				coatWidthTarget = 0f;
			}
			if (anim == 14)
			{
				coatRotOffsetTarget = new float[]
				{
					0f,
					-35f,
					-45f,
					-60f
				};
				coatRotSpeedTarget = 19f;
				coatWobbleSpeedTarget = 18f;
				coatWobbleScaleTarget = 38f;
				coatWidthTarget = 0.4f;
			}
			// A zero fade time plays the clip at once from its start instead of crossfading.
			if (fadeTime == 0f)
			{
				base.animation.Rewind(animArray[anim]);
				base.animation.Play(animArray[anim]);
			}
			else
			{
				base.animation.CrossFade(animArray[anim], fadeTime);
			}
		}
	}

	public virtual void setAnimSpeed(int a, float sp)
	{
		base.animation[animArray[a]].speed = sp;
		// While running, the coat wobble tracks the clip speed; for example, 1.7 gives a target of
		// 12.58.
		if (a == 2 && anim == 2)
		{
			coatWobbleSpeedTarget = sp * 7.4f;
		}
	}

	private void updateEye()
	{
		if (eyeFrame != eyeFrameTarget)
		{
			// Steps at 30 frames per second, at most one per call. At 60 fps, going from 0 to 1
			// takes two frames.
			eyeFrameCounter += Mathf.Min(Time.deltaTime * 30f, 1f);
			if (eyeFrameCounter >= 1f)
			{
				eyeFrameCounter -= 1f;
				if (eyeFrame < eyeFrameTarget)
				{
					eyeFrame++;
				}
				if (eyeFrame > eyeFrameTarget)
				{
					eyeFrame--;
				}
				if (eyeFrame == eyeFrameTarget)
				{
					// Resets the counter so the next change of target starts from zero.
					eyeFrameCounter = 0f;
				}
				displayEye();
			}
		}
	}

	private void displayEye()
	{
		eye.renderer.material.SetTextureOffset("_MainTex", eyeOffsetArray[eyeFrame]);
	}

	public virtual void @event(int com)
	{
		if (com == 0)
		{
			coatRotOffsetTarget = new float[]
			{
				0f,
				10f,
				-55f,
				-55f
			};
			coatRotSpeedTarget = 8.5f;
			coatWobbleSpeedTarget = 25f;
			coatWobbleScaleTarget = 30f;
		}
		if (com == 1)
		{
			// Starts timed chain 1–6: sound, katana draw, slash trail and glow.
			playAnim(10);
			setAction(1);
		}
		if (com == 2)
		{
			katana.renderer.enabled = true;
			katanaSheathed.renderer.enabled = false;
			eyeFrameTarget = 0;
			setAction(0);
			// Plays idle directly without playAnim, so anim and the coat targets keep their
			// previous values.
			base.animation.Rewind(animArray[0]);
			base.animation.Play(animArray[0]);
		}
		if (com == 3)
		{
			// Starts timed chain 10–14.
			playAnim(11);
			setAction(10);
		}
	}

	public virtual void cutsceneEvent(int com)
	{
		if (com == 0)
		{
			// Starts cutscene chain 60–63, handled in updateCutScene.
			setAction(60);
		}
		if (com == 10)
		{
			base.transform.position = new Vector3(0.49f, 0f, 0.8f);
			base.transform.rotation = Quaternion.Euler(0f, 126.89f, 0f);
			playAnim(9);
		}
		if (com == 11)
		{
			setAction(100);
			playAnim(0);
		}
		if (com == 12)
		{
			// Unlike startUpMenu, this crossfades into walk_1 over 0.25 s.
			cfSpeedArray[13] = 0.25f;
			playAnim(13);
			setAction(105);
		}
		if (com == 13)
		{
			base.transform.rotation = Quaternion.Euler(0f, 99f, 0f);
		}
	}

	private void updateCutScene()
	{
		// While in steps 61 and 62, the body turns toward yaw 180 at 80 degrees per second.
		if (action == 61 || action == 62)
		{
			base.transform.rotation = Quaternion.RotateTowards(base.transform.rotation, Quaternion.Euler(0f, 180f, 0f), Time.deltaTime * 80f);
		}
		// Step 60 plays idle, then after 0.75 s moves to step 61, which starts a run at speed 1.7.
		if (action == 60 && actionCounter >= 0.75f)
		{
			playAnim(0);
			actionNext();
		}
		if (action == 61 && actionCounter > 0.75f)
		{
			setAnimSpeed(2, 1.7f);
			playAnim(2);
			actionNext();
		}
		if (action == 62)
		{
			base.transform.position = base.transform.position + base.transform.forward * Time.deltaTime * 2.6f;
			ninjaControl.updateFoot();
			// Step 62 walks forward at 2.6 units per second until z passes -6.75, then plays the
			// fall clip and signals the cutscene controller.
			if (base.transform.position.z < -6.75f)
			{
				actionNext();
				playAnim(14);
				(GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_cutscene)) as SCR_cutscene).@event(0);
			}
		}
		if (action == 63)
		{
			// The sink speed grows by 5 units per second each second; for example, after 1 s it
			// sinks at 5 units per second.
			float sinkSpeed = actionCounter * 5f;
			base.transform.position = base.transform.position + base.transform.forward * Time.deltaTime * 2.6f;
			base.transform.position = base.transform.position - Vector3.up * sinkSpeed * Time.deltaTime;
		}
		if (action == 100)
		{
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(0f, 178.4f, 0f), Time.deltaTime * 5.5f);
		}
		if (action == 105)
		{
			base.transform.rotation = Quaternion.RotateTowards(base.transform.rotation, Quaternion.Euler(0f, 270f, 0f), Time.deltaTime * 60f);
			base.transform.position = base.transform.position + base.transform.forward * Time.deltaTime * 0.8f;
			ninjaControl.updateFoot();
		}
	}

	private void actionNext()
	{
		action++;
		actionCounter = 0f;
	}

	private void setAction(int com)
	{
		action = com;
		actionCounter = 0f;
	}

	/// <summary>
	/// All thresholds are measured from the start of the chain, since action++ does not reset the
	/// counter. The steps are checked one after another, so a long frame can fire several of them
	/// at once. Final steps 6 and 14 match no branch, so the counter just keeps counting.
	/// </summary>
	private void updateAction()
	{
		actionCounter += Time.deltaTime;
		if (action == 1 && actionCounter >= 0.3f)
		{
			((mesh.GetComponent(typeof(SCR_sound)) as SCR_sound)).playSound(1);
			action++;
		}
		if (action == 2 && actionCounter >= 0.55f)
		{
			((GetComponent(typeof(SCR_sound)) as SCR_sound)).playSound(1);
			action++;
		}
		if (action == 3 && actionCounter >= 0.7f)
		{
			katana.renderer.enabled = true;
			katanaSheathed.renderer.enabled = false;
			action++;
		}
		if (action == 4 && actionCounter >= 1.1f)
		{
			ninjaControl.createSlashTrail(0.6f);
			coatRotOffsetTarget = new float[]
			{
				-40f,
				-20f,
				-35f,
				-35f
			};
			coatRotSpeedTarget = 8.5f;
			((coat[0].GetComponent(typeof(SCR_sound)) as SCR_sound)).playSound(0);
			coatWobbleSpeedTarget = 12f;
			coatWobbleScaleTarget = 20f;
			action++;
		}
		if (action == 5 && actionCounter >= 1.5f)
		{
			eyeFrameTarget = 1;
			(katana.GetComponent(typeof(SCR_katana)) as SCR_katana).glow(4);
			((GetComponent(typeof(SCR_sound)) as SCR_sound)).playSound(0);
			action++;
		}
		if (action == 10 && actionCounter >= 0.5f)
		{
			coatRotOffsetTarget = new float[]
			{
				-70f,
				-20f,
				-35f,
				-35f
			};
			coatRotSpeedTarget = 8.5f;
			((mesh.GetComponent(typeof(SCR_sound)) as SCR_sound)).playSound(0);
			coatWobbleSpeedTarget = 8.4f;
			coatWobbleScaleTarget = 25f;
			ninjaControl.createSlashTrail(0.45f);
			action++;
		}
		if (action == 11 && actionCounter >= 1.22f)
		{
			coatRotOffsetTarget = new float[]
			{
				-40f,
				-30f,
				-45f,
				-45f
			};
			coatRotSpeedTarget = 8.5f;
			coatWobbleSpeedTarget = 30f;
			coatWobbleScaleTarget = 25f;
			action++;
		}
		if (action == 12 && actionCounter >= 1.35f)
		{
			ninjaControl.createSlashTrail(0.3f);
			((coat[0].GetComponent(typeof(SCR_sound)) as SCR_sound)).playSound(0);
			(katana.GetComponent(typeof(SCR_katana)) as SCR_katana).glow(7);
			eyeFrameTarget = 1;
			action++;
		}
		if (action == 13 && actionCounter >= 1.56f)
		{
			((GetComponent(typeof(SCR_sound)) as SCR_sound)).playSound(0);
			(GameObject.FindWithTag("Main").GetComponent(typeof(SCR_gui)) as SCR_gui).createScreenFlash(40);
			action++;
		}
	}
}
