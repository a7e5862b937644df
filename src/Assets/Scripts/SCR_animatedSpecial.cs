/*
 * Loops one sprite-sheet animation over a rowSize grid while also scrolling the texture at
 * texSpeed, and texStretch enlarges the texture window beyond one cell. Update advances the frame
 * at animSpeed frames per second, at most one step per Update, and wraps to 0 at frameLimit.
 */
using UnityEngine;

[System.Serializable]
public class  SCR_animatedSpecial  :  MonoBehaviour
{
    public Vector2 rowSize;
    public Vector2 texStretch;
    public Vector2 texSpeed;
    public float animSpeed;
    public int frame;
    private float frameCounter;
    public int frameLimit;
    private Vector2 texScale;
    private Vector2 texMove;
    
    public SCR_animatedSpecial(){}

    //first run stuff; set texture// 
    public virtual void Awake()
    {
        this.setTextureScale();
    }

    private void setTextureScale()
    {
        this.texScale.x = 1F / this.rowSize.x;
        this.texScale.y = 1F / this.rowSize.y;
        base.renderer.material.SetTextureScale("_MainTex", this.texScale + this.texStretch);
        this.drawFrame();
    }

    public virtual void Update()
    {
        this.updateTexMove();

        float gcd = Time.deltaTime * this.animSpeed;
        if (gcd > 1F)
            gcd = 1F;
        
        this.frameCounter += gcd;

        if (this.frameCounter >= 1)
        {
            this.frameCounter -= 1;
            this.frame++;
            if (this.frame == this.frameLimit)
                this.frame = 0;

            this.drawFrame();
        }
    }

    private void updateTexMove()
    {
        // Each axis wraps back by 1 once it reaches ±1, keeping the scroll offset small; for
        // example, x at 0.9 plus a 0.3 step reaches 1.2 and wraps to 0.2.
        this.texMove += this.texSpeed * Time.deltaTime;
        if (this.texMove.x >= 1F)
            this.texMove.x -= 1F;

        if (this.texMove.y >= 1F)
            this.texMove.y -= 1F;
        
        if (this.texMove.x <= -1F)
            this.texMove.x += 1F;

        if (this.texMove.y <= -1F)
            this.texMove.y += 1F;
    }

    public virtual void drawFrame()
    {
        Vector2 xy;
        xy.x = Mathf.Floor(this.frame % this.rowSize.x) * this.texScale.x;
        xy.y = ((Mathf.Floor(this.frame / this.rowSize.x)) * -this.texScale.y) - this.texScale.y;

        // The scroll is added to the cell offset, so both move together.
        base.renderer.material.SetTextureOffset("_MainTex", xy + this.texMove);
    }
}
