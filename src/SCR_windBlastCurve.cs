/*
 * Animates a growing, fading grey wind blast that removes itself when done. Each frame the scale
 * grows faster and faster while the tint alpha rises, then falls. Once alpha hits zero, it asks
 * the Main-tagged object's SCR_main to destroy it.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_windBlastCurve : MonoBehaviour
{
    private float alpha;
    private Vector3 colour;
    private int state;
    private float stateCounter;
    private float scale;
    private float scaleSpeed;
    private float scaleAcc;

    public SCR_windBlastCurve()
    {
        scale = 0.4f;
        scaleAcc = 15f;
    }

    public virtual void Awake()
    {
    }

    public virtual void startUp(int lvl)
    {
        var self = this;
        // Higher levels grow faster; lvl 2 gives 8.5 + 3.2 = 11.7.
        scaleAcc = 8.5f + lvl * 1.6f;
        colour = new Vector3(0.4f, 0.4f, 0.4f);
        self.displayColour();
    }

    public virtual void Update()
    {
        var self = this;
        stateCounter += Time.deltaTime;
        scaleSpeed += Time.deltaTime * scaleAcc;
        scale += scaleSpeed * Time.deltaTime;
        if (state == 0)
        {
            alpha = Mathf.MoveTowards(alpha, 1f, Time.deltaTime * 7.5f);
            // After half a second, alpha snaps to full and fading out begins.
            if (!(stateCounter < 0.5f))
            {
                alpha = 1f;
                state = 1;
            }
        }

        if (state == 1)
        {
            alpha = Mathf.MoveTowards(alpha, 0f, Time.deltaTime * 3.5f);
            // MoveTowards clamps at its target, so alpha reaches exactly zero.
            if (alpha == 0) ((SCR_main) GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(gameObject);
        }

        self.displayColour();
    }

    private void displayColour()
    {
        renderer.material.SetColor("_TintColor", new Color(colour.x, colour.y, colour.z, alpha * 0.5f));
        // Depth shrinks as scale grows; scale 5 gives z = 2.
        transform.localScale = new Vector3(scale, scale, 3.5f - scale * 0.3f);
    }
}
