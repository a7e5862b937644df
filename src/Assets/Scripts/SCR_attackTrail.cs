/*
 * Colours and fades a TrailRenderer attached to a target. startUp sets the widths, lifetime,
 * colour and parent; Update then fades alpha in, holds it for lifeSpan seconds and fades it out
 * before asking SCR_main to destroy the object.
 */
using UnityEngine;

[System.Serializable]
public class  SCR_attackTrail  :  MonoBehaviour
{
    private Vector3 colour;
    private int state;
    private float stateCounter;
    private float lifeSpan;
    private float alpha;

    public SCR_attackTrail (){}

    public virtual void startUp(Transform target, Vector3 offset, float ls, string c, float width)
	{
        ((TrailRenderer)this.GetComponent<TrailRenderer>()).startWidth = width;
        ((TrailRenderer)this.GetComponent<TrailRenderer>()).endWidth = width;
        this.lifeSpan = ls;

        // Any colour string other than blue or red leaves colour at its zero default.
        if (c == "blue")
            this.colour = new Vector3(0.137F, 0.42F, 0.588F);
		if (c == "red")
            this.colour = new Vector3(0.588F, 0.137F, 0.137F);

        // Parented with zero local rotation and unit scale, so the offset is given in the target's
        // local space.
        base.transform.parent = target.transform;
        base.transform.localEulerAngles = Vector3.zero;
        base.transform.localScale = new Vector3(1F, 1F, 1F);
        base.transform.localPosition = offset;

        this.displayAlpha();
	}

	public virtual void Update()
	{
        if (this.state == 0)
        {
            if (this.alpha < 1F)
            {
                // Fades in over about 0.04 s, while the fade-out at 12 per second takes about 0.08
                // s.
                this.alpha += Time.deltaTime * 25F;
                if (this.alpha >= 1F)
                    this.alpha = 1F;
                
                this.displayAlpha();
            }

            this.stateCounter += Time.deltaTime;

            if (this.stateCounter >= this.lifeSpan)
                this.state++;
        }
        if (state == 1)
        {
            this.alpha -= Time.deltaTime * 12F;
            if (alpha <= 0)
            {
                this.alpha = 0F;
                GameObject main = (GameObject) GameObject.FindWithTag("Main");
                ((SCR_main) main.GetComponent(typeof(SCR_main))).destroyObj(base.gameObject);
            }
            
            this.displayAlpha();
        }
	}

    private void displayAlpha()
    {
        // The shader tint alpha is half of alpha, so full visibility is 0.5.
        Color rgba = new Color(this.colour.x, this.colour.y, this.colour.z, (this.alpha * 0.5F));
        base.renderer.material.SetColor("_TintColor", rgba);
    }
}
