/*
 * Plays sprite-sheet animations on this renderer's material by moving a scaled texture window over
 * a grid of rowSize columns by rows. Each animation index selects entries from the parallel arrays
 * animSpeed (frames per second, where a negative value plays backward), frameLimit (frame count),
 * animOffset (first cell) and loop (what happens at the end). Update advances a fractional frame
 * counter, playAnim switches animation, and drawFrame turns the current cell into a texture offset
 * plus any extra offset from setTexOffset.
 */
using UnityEngine;

[System.Serializable]
public class  SCR_animated  :  MonoBehaviour
{
    public Vector2 rowSize;
    public float[] animSpeed;
    public int[] frameLimit;
    public int[] animOffset;
    public int[] loop;

    private int anim;
    private Vector2 texScale;
    private Vector2 texOffsetExtra;
    private string matType = "_MainTex";
    public int frame;
    private float frameCounter;
    private bool animating = true;
    
    public SCR_animated(){}
    
    public virtual void Awake()
	{
        setTextureScale();
	}

    public virtual void setTextureScale()
    {
        this.texScale = new Vector2(1F, 1F);
        this.texScale.x = 1F / this.rowSize.x;
        this.texScale.y = 1F / this.rowSize.y;
        base.renderer.material.SetTextureScale("_MainTex", this.texScale);
        this.drawFrame();
    }

	public virtual void Update()
    {
        //animation engine; reads values to determine what to do// 
        if (this.animating)
        {
            // Clamped to one frame either way, so a long frame never skips more than one cell.
            float gcd = Time.deltaTime * this.animSpeed[this.anim];
            if (gcd > 1F)
                gcd = 1F;
            if (gcd < -1F)
                gcd = -1F;

            this.frameCounter += gcd;

            if (this.frameCounter >= 1 || this.frameCounter < 0)
            {
                int step = (this.frameCounter < 0) ? -1 : 1;
                this.frameCounter -= step;

                this.frame += step;
                // On passing either end, loop 100 wraps to the other end, 101 destroys the object
                // through SCR_main, 0 or more switches to that animation, and any other negative
                // value stops on the last valid frame and notifies SCR_powerOrb if one is present.
                if (this.frame == this.frameLimit[this.anim] || this.frame < 0)
                {
                    //LOOP DATA: -1: pause on last frame. 0: start frame. 1+: play that animation. 100: delete when finished//
                    if (this.loop[this.anim] == 100 || this.loop[this.anim] == 101)
                    {
                        if (this.loop[this.anim] == 100)
                            this.frame = (step > 0) ? 0 : this.frameLimit[this.anim] - 1;
                        else
                        {
                            GameObject main = ((GameObject) GameObject.FindWithTag("Main"));
                            ((SCR_main)main.GetComponent(typeof(SCR_main))).destroyObj(base.gameObject);
                        }
                    }
                    else if (this.loop[this.anim] >= 0)
                        this.playAnim(this.loop[this.anim]);
                    else
                    {
                        this.animating = false;
                        this.frame -= step;

                        //special buttons that fade to another level//
                        if ((SCR_powerOrb) base.GetComponent(typeof(SCR_powerOrb)))
                            ((SCR_powerOrb) base.GetComponent(typeof(SCR_powerOrb))).fadeFinished();
                    }
                }
                this.drawFrame();
            }
        }
    }

    public virtual void startAnimation(bool com)
    {
        this.animating = com;
    }

    public virtual void setFrame(int newFrame)
    {
        this.frame = newFrame;
        this.frameCounter = 0;
        this.drawFrame();
    }

    public virtual void playAnim(int newAnim)
    {
        if (this.anim != newAnim)
        {
            this.animating = true;
            this.anim = newAnim;

            if (this.animSpeed[this.anim] > 0)
            {
                this.frameCounter = 0;
                this.frame = 0;
            }
            else
            {
                // Backward animations start on their last frame with a full counter, so one frame
                // period passes before the first step back.
                this.frameCounter = 1;
                this.frame = this.frameLimit[this.anim] - 1;
            }

            this.drawFrame();
        }
    }

    public virtual void drawFrame()
    {
        Vector2 xy;

        // Example with rowSize (4, 2): the scale is (0.25, 0.5), and frameID 5 is column 1, row 1,
        // giving offset (0.25, -1.0). Rows count downward from the top edge.
        int frameID = this.frame + this.animOffset[this.anim];
        xy.x = Mathf.Floor(frameID % this.rowSize.x) * this.texScale.x;
        xy.y = (Mathf.Floor(frameID / this.rowSize.x) * -this.texScale.y) - this.texScale.y;

        base.renderer.material.SetTextureOffset("_MainTex", xy + this.texOffsetExtra);
    }

    public virtual int getAnim()
    {
        return this.anim;
    }

    /// <summary>
    /// Takes effect at the next drawFrame.
    /// </summary>
    public virtual void setTexOffset(Vector2 to)
    {
        this.texOffsetExtra = to;
    }
}
