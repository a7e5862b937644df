/*
 * Shows a frame-rate readout on the attached GUIText by averaging the timeScale-weighted per-frame
 * rate over each updateInterval window, 0.5 s by default.
 */
using UnityEngine;

[System.Serializable]
public class  SCR_FPS  :  MonoBehaviour
{
    public float updateInterval;
    private float accum;
    private int frames;
    private float timeleft;
	
    public SCR_FPS (){ updateInterval = 0.5f;}
    
	public virtual void Awake()
	{
        this.timeleft = this.updateInterval;
	}

	public virtual void Update()
	{
        //running FPS counter//
        if (Time.deltaTime == 0) return;
        timeleft -= Time.deltaTime;
        accum += Time.timeScale/Time.deltaTime;
        frames += 1;

        if (timeleft <=  0.0F)
        {
            // Example: 30 frames of 1/60 s at timeScale 1 give accum 1800, so the text shows 60.
            this.guiText.text = ("" + (accum/frames));
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
	}
}
