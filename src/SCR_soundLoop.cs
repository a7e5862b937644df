/*
 * Keeps a looping sound going by restarting two child sources, fx0 and fx1, in turn every duration
 * seconds, with volume and pan updated each frame from the camera's distance factor for this
 * object's x. playSound brings the fade to full and starts the cycle if idle; fadeOut lowers it at
 * 1.5 per second and stops both sources at zero. startUp must run first to find the sources.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class SCR_soundLoop : MonoBehaviour
{
	private UnityEngine.GameObject main;
	private Transform cam;
	private Transform[] snd =new Transform[2];
	private int slot;
	private float counter;
	private float duration;
	private float volBase;
	private float volFade;
	private float volFadeTarget;
	private float volFadeSpeed =1.5f;
	private Vector2 volDist =new Vector2(1,0);
	private bool playing;

	public virtual void startUp (int com)
	{
		main = GameObject.FindWithTag ("Main");
		cam = GameObject.FindWithTag ("MainCamera").transform;
		snd = new Transform[] { transform.Find ("fx0"), transform.Find ("fx1") };
		// Each table has one entry, so com 0 is the only valid choice: a 0.5 s step at full
		// volume.
		float[] durations = new float[] { 0.5f };
		float[] volumes = new float[] { 1 };
		duration = durations [com];
		volBase = volumes [com];
	}

	public virtual void playSound ()
	{
		if (((SCR_main)main.GetComponent (typeof(SCR_main))).fxOn) {
			volFadeTarget = 1;
			volFade = 1;
			updateDist ();
			updateVol ();
			// A call while already playing only refreshes the volume, without restarting the
			// clips.
			if (!playing) {
				playing = true;
				slot = 0;
				counter = 0;
				snd [0].audio.Play ();
			}
		}
	}

	public virtual void Update ()
	{
		if (playing) {
			counter += Time.deltaTime;
			if (counter >= duration) {
				// Subtracting keeps the overshoot, so the swaps stay on a steady 0.5 s grid even
				// with uneven frame times.
				counter -= duration;
				slot++;
				if (slot == 2)
					slot = 0;
				snd [slot].audio.Play ();
			}
			updateDist ();
			if (volFade != volFadeTarget) {
				volFade = Mathf.MoveTowards (volFade, volFadeTarget, Time.deltaTime * volFadeSpeed);
				if (volFadeTarget == 0 && volFade == 0) {
					playing = false;
					snd [0].audio.Stop ();
					snd [1].audio.Stop ();
				}
			}
			updateVol ();
		}
	}

	private void updateDist ()
	{
		volDist = ((SCR_cam)cam.GetComponent (typeof(SCR_cam))).getVolDist (transform.position.x);
	}

	private void updateVol ()
	{
		float volume = volBase * volDist.x * volFade;
		snd [0].audio.volume = volume;
		snd [1].audio.volume = volume;
		snd [0].audio.pan = volDist.y;
		snd [1].audio.pan = volDist.y;
	}

	public virtual void fadeOut ()
{
volFadeTarget = 0;
	}
}
