/*
 * Drops a spinning missile straight down and, on impact, damages nearby enemies and spawns an
 * explosion. Update runs a two-state machine in action: state 0 lowers the object 10 units per
 * second until it reaches hitY, then hides the mesh, shakes the main camera, stops both trails,
 * calls hitEnemy and switches to state 1. State 1 waits 1.35 seconds, then hands the object to
 * SCR_main.destroyObj.
 */
using UnityEngine;

[System.Serializable]
public class SCR_missile : MonoBehaviour {

public GameObject explosionObj;
public Texture missileTex;

private int action;
private float actionCounter;

private float hitY;
private float hitRadius;


public SCR_missile()
{
	hitRadius = 2.0f;
}

public virtual void Awake () 
{
	renderer.material.mainTexture = missileTex;
	((SCR_sound)GetComponent(typeof(SCR_sound))).playSound(0);
	// Impact height follows the missile's x scale, e.g. a scale of 2 gives hitY 1.7.
	hitY = transform.localScale.x * 0.85f;
}

public virtual void Update () 
{
	if (this.action == 0) {
		Vector3 pos;
		
		pos = transform.position;
		pos.y = transform.position.y - Time.deltaTime * 10.0f;
		transform.position = pos;
		
		// Clamping to hitY keeps a large frame step from leaving the missile below its impact
		// height.
		if (transform.position.y <= this.hitY) {
			pos = transform.position;
			pos.y = this.hitY;
			transform.position = pos;
			
			renderer.enabled = false;
			((SCR_shaker)GameObject.FindWithTag("MainCamera").GetComponent(typeof(SCR_shaker))).shake(1.2f);

			((ParticleEmitter)transform.Find("fireTrail").GetComponent(typeof(ParticleEmitter))).emit = false;
			((ParticleEmitter)transform.Find("smokeTrail").GetComponent(typeof(ParticleEmitter))).emit = false;
			
			this.hitEnemy();
			
			GameObject exp = (GameObject)Instantiate(this.explosionObj, new Vector3(transform.position.x, 0.2f, transform.position.z), new Quaternion(0, 0, 0, 0));
			((SCR_sound)exp.GetComponent(typeof(SCR_sound))).playSound(0);
			
			this.action = 1;
		}
		
		transform.Rotate(Vector3.forward * 500.0f * Time.deltaTime);
	}
	
	if (this.action == 1) {
		this.actionCounter = this.actionCounter + Time.deltaTime;
		
		if (this.actionCounter >= 1.35f) {
			((SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(gameObject);
		}
	}
}

private void hitEnemy()
{
	GameObject[] objs = GameObject.FindGameObjectsWithTag("Enemy");
	
	if (objs.Length > 0) {
		foreach(GameObject o in objs) {
			if (((SCR_enemy)o.GetComponent(typeof(SCR_enemy))).targetable == false) {
				continue;
			}
			
			// Distance is taken on the ground plane (x and z only); an enemy is hit when it lies
			// within both radii summed, e.g. 2 plus an enemy radius of 1.5 reaches 3.5 units.
			float dist = Vector2.Distance(new Vector2(o.transform.position.x, o.transform.position.z), new Vector2(transform.position.x, transform.position.z));
			
			if(dist <= this.hitRadius + ((SCR_enemy)o.GetComponent(typeof(SCR_enemy))).hitRadius) {
				((SCR_enemy)o.GetComponent(typeof(SCR_enemy))).hit(300, 10.0f, new Vector3(transform.position.x, 0, transform.position.z), 8, gameObject, 0);
			}
		}
	}
}
}
