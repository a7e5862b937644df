using UnityEngine;

[System.Serializable]
public class SCR_laser : MonoBehaviour
{
  public GameObject laserSparkObj;
  public GameObject shotBlastObj;

  private bool alive;
  private GameObject mother;

  public Texture[] laserTex;

  private int type;
  /*
    0 Laser that hits enemies
    1 Laser that hits defences
    2 Laser that hits defences
  */

  private int power; // In degradation points

  private float moveSpeed;
  private Vector3 speed;
  private Vector3 pos;
  private Vector3 posOffset;
  private Vector2 edge;

  private string targetStr;

  private float width;
  private float scaleDefault;
  private float scale;

  private Vector3 sparkColour;

  void Awake()
  {
    this.alive = true;
    this.moveSpeed = 14.5f;
    this.width = 0.25f;
    this.scaleDefault = 1.2f;
    this.scale = 1;
  }

  /// <summary>
  /// This must be called after the laser is spawned with its final rotation. Speed and hitbox
  /// offset are taken once from transform.forward and never updated.
  /// </summary>
  public virtual void startUp(int t, GameObject m, Vector2 e, int p)
  { // called when the laser is first created
    this.type = t;
    this.mother = m;
    this.edge = e;
    this.power = p;
    Vector3 shotColour;
    shotColour = new Vector3();
    float shotSpark = 0.5f;
    int texId = 0;
    switch (this.type)
    {
      // Types 0 and 2 share the orange colour and are thinner and longer (0.14 wide, 1.4 long).
      // Type 1 keeps the Awake size (0.25 by 1.2) and uses texture 1.
      case 0	:
      case 2	:
        if (this.type == 0)
          this.targetStr = "Enemy"; // target enemies
        else
          this.targetStr = "Defence"; // target defences
        this.sparkColour = new Vector3(0.85f, 0.353f, 0);
        shotColour = this.sparkColour + new Vector3(0.15f, 0.15f, 0.15f);
        shotSpark = 0.35f;
        this.width = 0.14f;
        this.scaleDefault = 1.4f;
        break;
      case 1	:
        this.targetStr = "Defence";
        this.sparkColour = new Vector3(1f, 0.18f, 0.298f);
        shotColour = this.sparkColour * 1.35f;
        texId = 1;
        break;
    }
    // This must follow the switch because scaleDefault depends on type. For types 0 and 2 the
    // hitbox sits 1.4 × 0.4 = 0.56 units ahead of the transform.
    this.posOffset = (this.transform.forward * (this.scaleDefault * 0.4f)); // Position of hitbox

    this.renderer.material.mainTexture = this.laserTex[texId];
    this.speed = (this.transform.forward * this.moveSpeed);

    Vector3 shotPos = this.transform.position - (this.transform.forward * 0.25f);
    GameObject shotBlast = (GameObject) GameObject.Instantiate(this.shotBlastObj, shotPos, this.transform.rotation);
    shotBlast.renderer.material.SetColor("_TintColor", new Color(shotColour.x, shotColour.y, shotColour.z, shotSpark));

    // Calculate the position of the laser plus offset
    this.updatePos();
    // Update the size of the laser
    this.displayScale();
  }

  void Update()
  {
    if (this.alive)
    { // The shot is still active, update the collider
      this.updateCollision();
    }
    else
    { // The shot is dead, scale it to zero
      // It shrinks at 3 × 14.5 = 43.5 per second, so scale 1 reaches 0 in about 0.023 s.
      this.scale = Mathf.MoveTowards(this.scale, 0.0f, Time.deltaTime * this.moveSpeed * 3);
      this.displayScale();
      if (this.scale == 0)
      { // Shot is fully dead, remove from the world
        SCR_main main = (SCR_main) GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main));
        main.destroyObj(this.gameObject);
      }
    }
    // Movement continues after death at the 20% speed set by kill.
    this.transform.position += (this.speed * Time.deltaTime);
    // Cache the position of the laser plus offset
    this.updatePos();
  }

  private void updatePos()
  { // Update variable containing the position of the laser
    this.pos = (this.transform.position + this.posOffset);
  }

  private void displayScale()
  { // Update the scale of the laser
    this.transform.localScale = new Vector3(this.width, this.width, (this.scaleDefault * this.scale));
  }

  private void updateCollision()
  { // Checks for collision with different types of target
    // Set the type of objects to target
    // Gather objects with 'target' tag field
    GameObject[] targets = GameObject.FindGameObjectsWithTag(this.targetStr);
    if (targets.Length > 0)
    { // Check distance from each object
      float distCheck = 0f;
      foreach (GameObject go in targets)
      {
        // Once kill has run, the remaining targets in this loop are skipped, so one shot hits at
        // most one target.
        if (this.alive)
        { // still alive, check for collision
          // Every Enemy-tagged object must carry SCR_enemy. Distance is measured on x/z only, so
          // height is ignored, and the radius edge counts as a hit.
          if ((this.type == 0) && (((SCR_enemy) go.GetComponent(typeof(SCR_enemy))).targetable))
          { // Default enemy laser: hits all targetable enemies
            distCheck = Vector2.Distance(new Vector2(go.transform.position.x, go.transform.position.z), new Vector2(this.pos.x, this.pos.z));
            if (!(distCheck > ((SCR_enemy) go.GetComponent(typeof(SCR_enemy))).hitRadius))
            { // Collision
              SCR_enemy enemy = (SCR_enemy) go.GetComponent(typeof(SCR_enemy));
              enemy.hit(this.power, 0, new Vector3(this.transform.position.x, 0, this.transform.position.z), 6, this.mother, 0);
              // Move the target to the closest impact to the shot to fix desync
              this.transform.position = new Vector3(go.transform.position.x, this.transform.position.y, go.transform.position.z);
              // This pulls the laser back so its hitbox sits on the near edge of the target along
              // its flight line.
              this.transform.position -= (this.posOffset + (this.transform.forward * enemy.hitRadius));
              kill();
            }
          }
          if ((this.type == 1) || (this.type == 2))
          { // Laser is disrupting, hits defences only
            // Every Defence-tagged object must carry SCR_defence. Objects without SCR_enemyTarget
            // are passed over.
            if ((((SCR_defence) go.GetComponent(typeof(SCR_defence))).alive) &&
              (((SCR_enemyTarget) go.GetComponent(typeof(SCR_enemyTarget))) != null))
            { // Hit
              distCheck = Vector2.Distance(new Vector2(go.transform.position.x, go.transform.position.z), new Vector2(this.pos.x, this.pos.z));
              if (!(distCheck > ((SCR_defence) go.GetComponent(typeof(SCR_defence))).radius))
              { // Collision
                SCR_enemyTarget defence = (SCR_enemyTarget) go.GetComponent(typeof(SCR_enemyTarget));
                defence.hit(this.power, new Vector3(this.transform.position.x, 0, this.transform.position.z));
                // Move the target to the closest impact to the shot to fix desync
                this.transform.position = new Vector3(go.transform.position.x, this.transform.position.y, go.transform.position.z);
                this.transform.position -= (this.posOffset + (this.transform.forward * ((SCR_defence) go.GetComponent(typeof(SCR_defence))).radius));
                kill();
              }
            }
          }
        }
      } // End of target check loop
    }
    // Check position
    if (this.alive)
      edgeCheck();
  }

  private void edgeCheck()
  {
    bool ch = false;
    // edge holds half-extents: x within ±edge.x, z within ±edge.y, y at least 0. The negated
    // comparisons also treat NaN coordinates as out of bounds.
    if (!(this.pos.x >= -this.edge.x))
      ch = true;
    if (!(this.pos.x <= this.edge.x))
      ch = true;
    if (!(this.pos.z >= -this.edge.y))
      ch = true;
    if (!(this.pos.z <= this.edge.y))
      ch = true;
    if (!(this.pos.y >= 0))
      ch = true;
    if (ch)
      kill();
  }

  private void kill()
  {
    // Repeated calls do nothing, so only one spark is spawned per shot.
    if (this.alive)
    {
      this.alive = false;
      GameObject spark = (GameObject) GameObject.Instantiate(this.laserSparkObj, this.pos, this.transform.rotation);
      spark.renderer.material.SetColor("_TintColor", new Color(this.sparkColour.x, this.sparkColour.y, this.sparkColour.z, 0.5f));
      this.speed *= 0.2f;
    }
  }
}
