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
		int num = 1;
		float[] array =new float[num];
		float[] array2 =new float[num];
		array = new float[] { 0.5f };
		array2 = new float[] { 1 };
		duration = array [com];
		volBase = array2 [com];
	}

	public virtual void playSound ()
	{
		SCR_soundLoop a = this;
		if (((SCR_main)main.GetComponent (typeof(SCR_main))).fxOn) {
			volFadeTarget = 1;
			volFade = 1;
			a.updateDist ();
			a.updateVol ();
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
		SCR_soundLoop a = this;
		if (playing) {
			counter += Time.deltaTime;
			if (counter >= duration) {
				counter -= duration;
				slot++;
				if (slot == 2)
					slot = 0;
				snd [slot].audio.Play ();
			}
			a.updateDist ();
			if (volFade != volFadeTarget) {
				volFade = Mathf.MoveTowards (volFade, volFadeTarget, Time.deltaTime * volFadeSpeed);
				if (volFadeTarget == 0 && volFade == 0) {
					playing = false;
					snd [0].audio.Stop ();
					snd [1].audio.Stop ();
				}
			}
			a.updateVol ();
		}
	}

	private void updateDist ()
	{
		volDist = ((SCR_cam)cam.GetComponent (typeof(SCR_cam))).getVolDist (transform.position.x);
	}

	private void updateVol ()
	{
		float num = volBase * volDist.x * volFade;
		snd [0].audio.volume = num;
		snd [1].audio.volume = num;
		snd [0].audio.pan = volDist.y;
		snd [1].audio.pan = volDist.y;
	}

	public virtual void fadeOut ()
{
volFadeTarget = 0;
	}
}
