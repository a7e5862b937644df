using System;
using UnityEngine;

[Serializable]
public class SCR_dome : MonoBehaviour
{
  //--
  // Prefabs
  //--
  public GameObject explodeObj;

  //--
  // Variables
  //--
  private GameObject ai;
  private Transform[] mesh = new Transform[2];

  //dome scale
  private float[] scaleDefault = new float[2];
  private float[] scaleTarget = new float[2];
  private float[] scale = new float[2];
  private float scaleSpeed = 12.5f;

  //dome colour
  private Vector3[] domeColourDefault = new Vector3[2];
  private Vector3[] domeColourTarget = new Vector3[2];
  private Vector3[] domeColour = new Vector3[2];
  private float domeAlpha;

  //action sequencing
  private int action;
  private float actionCounter;

  //--
  // Main methods
  //--
  public virtual void startUp(GameObject a)
  {
    //assign ai
    ai = a;

    //get the dome meshes
    mesh[0] = transform.Find("domeInner");
    mesh[1] = transform.Find("domeOuter");

    //dome -- scale
    scaleDefault[0] = 17f;
    scaleDefault[1] = 25f;
    scaleTarget[0] = 1f;
    scaleTarget[1] = 1f;
    // scale and scaleTarget are now the same array, so the lerp holds still until a new target
    // array is assigned.
    scale = scaleTarget;

    //dome -- colour
    domeColourDefault[0] = new Vector3(0f, 0.329f, 1f);     // full colour
    domeColourDefault[1] = new Vector3(0f, 0.706f, 1f);     // full colour
    domeColourTarget = domeColourDefault;
    // A copy, because updateColour writes into domeColour; sharing the default array would
    // overwrite the defaults.
    domeColour = (Vector3[])domeColourDefault.Clone();

    //setup collision ranges
    GetComponent<SCR_defence>().radius = 0.05f * scaleDefault[0];
    GetComponent<SCR_defence>().yMiddle = 0.012f * scaleDefault[1];

    //update renderers
    displayScale();
    displayColour();
  }
  public virtual void Update()
  {
    //action
    if (action > 0) updateAction();

    //scale
    updateScale();
    displayScale();

    //colour
    updateColour();
    displayColour();
  }
  //--
  // Sub methods -- scale
  //--
  private void updateScale()
  {
    // The lerp factor is deltaTime * scaleSpeed, e.g. 12.5 / 60 ≈ 0.21 per frame at 60 fps.
    // Mathf.Lerp clamps it to 1, so a long frame snaps straight to the target.
    for (int i = 0; i < 2; i++)
      //scale lerp to target.
      scale[i] = Mathf.Lerp(scale[i], scaleTarget[i], (Time.deltaTime * scaleSpeed));
  }
  private void displayScale()
  {
    //display
    float holder1 = (scaleDefault[0] * scale[0]);

    // X and Z both come from the inner dome and Y from the outer one, so at scale 1 this is (17,
    // 25, 17).
    transform.localScale = new Vector3(
      holder1,
      (scaleDefault[1] * scale[1]),
      holder1
    );
  }
  //--
  // Sub methods -- colour
  //--
  private void updateColour()
  {
    //colour lerp to target
    for (int i = 0; i < 2; i++)
      domeColour[i] = Vector3.Lerp(domeColour[i], domeColourTarget[i], (Time.deltaTime * 12.5f));
  }
  private void displayColour()
  {
    //display
    for (int i = 0; i < 2; i++)
      mesh[i].renderer.material.SetColor("_TintColor", new Color(
        domeColour[i].x,
        domeColour[i].y,
        domeColour[i].z,
        (domeAlpha * 0.5f)
      ));
  }
  //--
  // Sub methods - action sequencing
  //--
  private void setAction(int com)
  {
    //start or stop an action
    action = com;
    actionCounter = 0;
  }
  private void actionNext()
  {
    //same as setAction but 1 more than the current action
    action += 1;
    actionCounter = 0;
  }
  private void updateAction()
  {
    //count time
    actionCounter += Time.deltaTime;

    //alpha fade has to be turned on somewhere
    if (action >= 1 && action < 10 && domeAlpha < 1)
    {
      // Fades in at 5 per second, so full alpha takes 0.2 s. The tint shows half of domeAlpha.
      domeAlpha += (Time.deltaTime * 5f);
      if (domeAlpha >= 1f) domeAlpha = 1f;
    }

    //action 1: bounce
    if (action == 1 && actionCounter >= 0.55f)
    {
      // Bounce: squash to 1.3 wide and 0.5 tall, then after 0.5 s ease back to 1, 1 more slowly.
      scaleSpeed = 3.5f;
      domeColourTarget = domeColourDefault;
      scaleTarget = new float[] { 1.3f, 0.5f };
      actionNext();
    }
    if (action == 2 && actionCounter >= 0.5f)
    {
      scaleSpeed = 1.5f;
      scaleTarget = new float[] { 1f, 1f };
      setAction(0);
    }

    //action 20: destroyed
    if (action == 20 && domeAlpha > 0)
    {
      //fade out alpha
      domeAlpha -= (Time.deltaTime * 5f);
      // Once the fade reaches zero, the renderers are switched off and the sequence ends.
      if (domeAlpha <= 0)
      {
        domeAlpha = 0;
        mesh[0].renderer.enabled = false;
        mesh[1].renderer.enabled = false;
        setAction(0);
      }
    }

    //action 30: charge and fire
    if (action == 30 && actionCounter >= 0.2f)
    {
      GetComponent<SCR_sound>().playSound(1);

      // Flattens the dome to 2.5 wide by 0.1 tall, then action 31 fades it at 3 per second, about
      // 0.33 s.
      scaleSpeed = 1f;
      scaleTarget = new float[] { 2.5f, 0.1f };
      actionNext();
    }
    if (action == 31 && domeAlpha > 0)
    {
      //fade out
      domeAlpha -= (Time.deltaTime * 3f);
      if (domeAlpha <= 0)
      {
        domeAlpha = 0;
        mesh[0].renderer.enabled = false;
        mesh[1].renderer.enabled = false;
        setAction(0);
      }
    }
  }
  //--
  // Utility methods -- hit
  //--
  public virtual void hit(Vector3 hitOrigin)
  {
    //tell the ai we where hit, ai will handle weapons and AD changes
    ai.GetComponent<SCR_ai>().domeHit(hitOrigin);

    //flash white then bounce back
    domeColour = new Vector3[] {
      new Vector3(1f, 1f, 1f),
      new Vector3(1f, 1f, 1f)
    };
    // A new array, so scaleTarget is untouched and the dome lerps back to it. Both displays run
    // now rather than on the next Update.
    scale = new float[] { 0.95f, 1.05f };
    displayScale();
    displayColour();
  }
  //--
  // Utility methods -- event
  //--
  public virtual void @event(int com)
  {
    if (com == 0)
    {
      //bye bye!
      setAction(20);
      // setAction(20) comes first so the fade starts this frame.
      scaleTarget = new float[] { 6f, 0.25f };
      scaleSpeed = 6.5f;

      //camera shake
      GameObject.FindWithTag("MainCamera").GetComponent<SCR_shaker>().shake(1.5f);

      //particle explosion
      GameObject holder1 = (GameObject)Instantiate(
        explodeObj,
        transform.position,
        Quaternion.identity
      );
      // The shield is marked not alive before the ai, the level and the enemies are told. This
      // also stops event 5 from restarting a charge.
      holder1.GetComponent<SCR_sound>().playSound(0);

      //disable for cleanup
      GetComponent<SCR_defence>().alive = false;

      //ai response
      ai.GetComponent<SCR_ai>().@event(0);

      //level response
      GameObject.FindWithTag("GameController").GetComponent<SCR_level>().@event(1);

      //kill enemies
      enemyCycle(0);
    }

    //colour shifts
    if (com == 1) domeColourTarget = new Vector3[] {
      new Vector3(0.439f, 0.506f, 0.055f),
      new Vector3(0.545f, 0.827f, 0.192f)
    };
    if (com == 2) domeColourTarget = new Vector3[] {
      new Vector3(0.725f, 0.153f, 0.153f),
      new Vector3(1f, 0.365f, 0.365f)
    };

    //charge and fire
    if (com == 3)
    {
      GetComponent<SCR_sound>().playSound(0);
      setAction(1);                               // start action 1
      domeColour = new Vector3[] {                // flash white
        new Vector3(1f, 1f, 1f),
        new Vector3(1f, 1f, 1f)
      };
      // Target and current colour share one array, so the dome stays white until action 1 sets the
      // default target again.
      domeColourTarget = domeColour;
      // Starts nearly flat and grows into a tall column: 0.2 * 17 = 3.4 wide and 4.5 * 25 = 112.5
      // tall.
      scale = new float[] { 0.05f, 0.05f };
      scaleTarget = new float[] { 0.2f, 4.5f };
      scaleSpeed = 2.5f;
    }

    //start
    if (com == 4)
    {
      // Fresh arrays and a cloned colour, so nothing is shared with the targets or the defaults.
      scale = new float[] { 1f, 1f };
      scaleTarget = new float[] { 1f, 1f };
      domeColour = (Vector3[])domeColourDefault.Clone();
      domeColourTarget = domeColourDefault;
      domeAlpha = 1f;
      setAction(0);
      displayColour();
      displayScale();
    }

    //fade out
    if (com == 5 && GetComponent<SCR_defence>().alive) setAction(30);
  }
  private void enemyCycle(int com)
  {
    GameObject[] holder1 = null;

    holder1 = GameObject.FindGameObjectsWithTag("Enemy");

    if (holder1.Length > 0)
      foreach (GameObject a in holder1)
      {
        if (com == 0)
        {
          // Zero damage with force 12.5, so a targetable enemy is pushed away from the world
          // origin and keeps its hp. Event 0 then turns its barrier off.
          a.GetComponent<SCR_enemy>().hit(0, 12.5f, Vector3.zero, 0, gameObject, 0);
          a.GetComponent<SCR_enemy>().@event(0);
        }
      }
  }
}
