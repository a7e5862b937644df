/*
 * Plays one-shot effects on this object's AudioSource, with volume = fade level × volMult × a
 * camera distance factor, pan from the camera's getVolDist for an x position, and pitch tied to
 * Time.timeScale. Play calls do nothing while the main controller's fxOn is false.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class SCR_sound : MonoBehaviour
{
	public UnityEngine.AudioClip[] fx;
	
	private int fxCurrent;
	private SCR_main main;
	private UnityEngine.GameObject cam;
	
	private float vol =1;
	private float volTarget =1;
	private float volMult =1;
	/// <summary>
	/// x is the distance volume factor and y the stereo pan.
	/// </summary>
	private Vector2 volDist =new Vector2(1,0);
	private float fadeSpeed;
	
	public bool pitchChanger =true;
	public float randomPitch;
	/// <summary>
	/// Built only when randomPitch &gt; 0: randomPitch 0.2 gives 0.9–1.1.
	/// </summary>
	private float[] pitchRange;
	private float tsPrevious =1;
	private float pitchMult =1;
	private float pitchCurrent =1;
	
	public virtual void Awake ()
	{
		if (!main) findMain ();
		cam = GameObject.FindWithTag ("MainCamera");
	}

	private void findMain ()
	{
		main = (SCR_main)GameObject.FindWithTag ("Main").GetComponent (typeof(SCR_main));
		if (randomPitch > 0) {
			pitchRange = new float[2];
			pitchRange = new float[] { 1 - randomPitch * 0.5f, 1 + randomPitch * 0.5f };
		}
	}

	public virtual void Update ()
	{
		// Pitch follows game speed at half strength, so timeScale 0.5 gives 0.75; a timeScale of 0
		// is skipped, keeping the last pitch while paused.
		if (pitchChanger && Time.timeScale != tsPrevious && Time.timeScale != 0) {
			tsPrevious = Time.timeScale;
			pitchCurrent = Time.timeScale * 0.5f + 0.5f;
			audio.pitch = pitchCurrent * pitchMult;
		}
		if (vol != volTarget)
			updateVol ();
	}

	private void updateVol ()
	{
		vol = Mathf.MoveTowards (vol, volTarget, Time.deltaTime * fadeSpeed);
		setVol ();
	}

	public virtual void playRandom ()
	{
		fxCurrent = Random.Range (0, fx.Length);
		playSound (fxCurrent);
	}

	public virtual void playRandomDist (float xx)
	{
		fxCurrent = Random.Range (0, fx.Length);
		playDist (fxCurrent, xx);
	}

	public virtual void playOrder ()
	{
		// Steps before playing, so with three clips successive calls play 1, 2, 0.
		fxCurrent++;
		if (fxCurrent == fx.Length)
			fxCurrent = 0;
		playSound (fxCurrent);
	}

	public virtual void playSound (int fxSlot)
	{
		if (!main) findMain ();
		if (main.fxOn) {
			// Resetting vol and volTarget cancels any fade in progress.
			vol = 1;
			volTarget = 1;
			if (randomPitch > 0) {
				pitchMult = Random.Range (pitchRange [0], pitchRange [1]);
				audio.pitch = pitchCurrent * pitchMult;
			}
			audio.clip = fx [fxSlot];
			setVol ();
			audio.Play ();
		}
	}

	private void setVol ()
	{
		audio.volume = vol * volMult * volDist.x;
		audio.pan = volDist.y;
	}

	public virtual void playDist (int fxSlot, float xx)
	{
		if (main.fxOn) {
			volDist = ((SCR_cam)cam.GetComponent (typeof(SCR_cam))).getVolDist (xx);
			playSound (fxSlot);
		}
	}

	public virtual void updateDist (float xx)
	{
		volDist = ((SCR_cam)cam.GetComponent (typeof(SCR_cam))).getVolDist (xx);
		setVol ();
	}

	public virtual void fadeOut (float fs)
	{
		// Update then lowers vol by fs per second until it reaches 0.
		fadeSpeed = fs;
		volTarget = 0;
		updateVol ();
	}

	public virtual void setVolMult (float com)
	{
		volMult = com;
		setVol ();
	}
}
