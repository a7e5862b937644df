using UnityEngine;

[System.Serializable]
public class SCR_katana : MonoBehaviour
{
  // private
  private Transform glowMesh;
  private Vector3 glowColour;
  private float glowAlpha;
  private int glowState;
  private int glowTotal;

  void Awake()
  { // Called when the katana is created
    this.glowMesh = this.transform.Find("katanaGlow");
    this.glowColour = new Vector3(0.2f, 0.75f, 1);
    this.glowMesh.renderer.enabled = false;
  }

  void Update()
  { // Called each frame
    if (this.glowState > 0)
      this.updateGlow();
  }

  /// <summary>
  /// State 1 fades in to 1 at 17/s and each peak uses up one of glowTotal. State 2 dips to 0.3 at
  /// 12/s and pulses again while pulses remain, or fades to 0 at 8/s and hides the mesh. glow(3)
  /// gives three peaks.
  /// </summary>
  private void updateGlow()
  { // Updates the glow effect
    if (this.glowState == 1)
    { // During glow transition in
      this.glowAlpha = Mathf.MoveTowards(this.glowAlpha, 1, Time.deltaTime * 17);
      // Exact float comparisons work because MoveTowards returns the target value itself once it
      // is within one step.
      if (this.glowAlpha == 1)
      { // Glow transition in is over
        this.glowTotal--;
        this.glowState = 2;
      }
    }
    else
    { // During glow transition out
      if (this.glowTotal == 0)
      { // Glow is finished, transition out
        this.glowAlpha = Mathf.MoveTowards(this.glowAlpha, 0, Time.deltaTime * 8);
        if (this.glowAlpha == 0)
        { // Glow transition out is over
          this.glowState = 0;
          this.glowMesh.renderer.enabled = false;
        }
      }
      else
      { // Glow transition is not finished, transition out slowly
        this.glowAlpha = Mathf.MoveTowards(this.glowAlpha, 0.3f, Time.deltaTime * 12);
        if (this.glowAlpha == 0.3f)
          this.glowState = 1; // Glow next count, transition in
      }
    }
    this.displayGlow();
  }

  private void displayGlow()
  { // Updates the glow display
    this.glowMesh.renderer.material.SetColor("_TintColor",
      new Color(this.glowColour.x, this.glowColour.y, this.glowColour.z, this.glowAlpha * 0.5f)
    );
    Vector3 glowScale = this.glowMesh.transform.localScale;
    // At full alpha the glow mesh is 4.5% longer on z and 0.75% on y, and the blade tint goes from
    // 0.5 grey to white.
    glowScale.z = 1.0f + this.glowAlpha * 0.045f;
    glowScale.y = 1.0f + this.glowAlpha * 0.0075f;
    this.glowMesh.transform.localScale = glowScale;
    float vertColour = 0.5f + this.glowAlpha * 0.5f;
    this.renderer.material.SetColor("_Color", new Color(vertColour, vertColour, vertColour, 1));
  }

  /// <summary>
  /// With gt of 0 or less, glowTotal passes zero on the first peak, so the fade-out branch is never
  /// taken and pulsing continues.
  /// </summary>
  public virtual void glow(int gt)
  {
    this.glowTotal = gt;
    this.glowAlpha = 0;
    this.glowState = 1;
    this.displayGlow();
    this.glowMesh.renderer.enabled = true;
  }
}
