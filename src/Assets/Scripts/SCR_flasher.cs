/*
 * Blinks a renderer between a white and a grey tint a set number of times; type 1 also clears the
 * main texture and puts flashTex back. The counter advances by counterMult from SCR_main each
 * frame and pauses while timeScale is zero.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_flasher : MonoBehaviour
{
    public Texture flashTex;
    private int counter;
    private int counterMult;
    private int flashTotal;
    private bool flashOn;
    private int flashType;

    public virtual void Awake()
    {
        counterMult = ((SCR_main) GameObject.FindWithTag("Main").GetComponent(typeof (SCR_main))).counterMult;
    }

    public virtual void Update()
    {
        if (flashTotal > 0 && Time.timeScale > 0f)
        {
            counter += counterMult;
            // The on phase lasts 3 counts and the off phase 4. Each on-to-off change uses one
            // flash, so the blinking ends in the grey off state.
            if (flashOn && counter >= 3)
            {
                counter = 0;
                flashOn = false;
                newFlash();
                flashTotal--;
            }
            if (!flashOn && counter >= 4)
            {
                counter = 0;
                flashOn = true;
                newFlash();
            }
        }
    }

    public virtual void flash(int ft, int f)
    {
        // Puts flashTex back first, so a new flash of another type does not leave the texture
        // cleared.
        if (flashOn && flashType == 1)
        {
            renderer.material.mainTexture = flashTex;
        }
        flashType = ft;
        flashTotal = f;
        flashOn = true;
        counter = 0;
        newFlash();
    }

    private void newFlash()
    {
        if (flashOn)
        {
            renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
            if (flashType == 1)
            {
                renderer.material.mainTexture = (Texture) null;
            }
        }
        else
        {
            renderer.material.SetColor("_Color", new Color(0.588f, 0.588f, 0.588f, 1f));
            if (flashType == 1)
            {
                renderer.material.mainTexture = flashTex;
            }
        }
    }
}
