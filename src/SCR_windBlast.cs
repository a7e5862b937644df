/*
 * Runs one wind blast. startUp scales damage and radii by level, plays sounds and strikes nearby
 * enemies once. Update then spawns two effects, releases six curve objects at fixed angles and
 * grows a damage ring until it reaches its maximum. The object is destroyed 3.2 s after it starts.
 */
using UnityEngine;

[System.Serializable]
public class SCR_windBlast : MonoBehaviour {

	public GameObject windBlastCurveObj;
	public GameObject[] windBlastEffectObj;

	GameObject player;
	int state;
	float stateCounter;
	float rotInitial;
	float rotCurve;
	int curveCurrent;
	int curveTotal = 6;
	float[] curveRot;
	float curveInterval = 0.085f;
	float lifeCounter;
	float hitRadius = 0.3f;
	float hitRadiusMax = 4.4f;
	float powerRadius;
	int[] attackPower = new int[2];
	int level;
	
	public void startUp(int lvl,GameObject p){
		player = p;
		level = lvl;
		// Level 2 gives 200 centre damage, 60 ring damage, a 1.2 centre radius and a 3.5 maximum
		// ring.
		attackPower[0] = 100+(lvl*50);
		attackPower[1] = 30+(lvl*15);
		powerRadius = 1.0f+(lvl*0.1f);
		hitRadiusMax = 2.5f+(lvl*0.5f);
		rotInitial = transform.localEulerAngles.y;
		curveRot = new float[curveTotal];
		curveRot[0] = 0;
		curveRot[1] = 120;
		curveRot[2] = 240;
		// The order 0, 120, 240 and then 60, 180, 300 spawns one triangle of curves and then the
		// one between it.
		curveRot[3] = 60;
		curveRot[4] = 180;
		curveRot[5] = 300;
		((SCR_sound)transform.Find("impact").GetComponent(typeof(SCR_sound))).playSound(0);
		((SCR_sound)GetComponent(typeof(SCR_sound))).playSound(0);
		targetCycle(0);
	}
	// Update is called once per frame
	public void Update () {
		stateCounter += Time.deltaTime;
		lifeCounter += Time.deltaTime;
		
		if(state == 0 && stateCounter >= 0.15f){
			state += 1;
			for(int i=0;i<2;i++){
				Quaternion rot = Quaternion.identity;
				if(i == 1) rot = Quaternion.Euler(270,0,0);
				GameObject tirth = (GameObject)Instantiate(windBlastEffectObj[i],new Vector3(transform.position.x,0.075f,transform.position.z),rot);
				if(i == 0) ((ParticleAnimator)tirth.GetComponent(typeof(ParticleAnimator))).sizeGrow = 28.0f + level*7.25f;
				if(i == 1){
					float vely = 0.12f+(level*0.2f);
					Vector3 vel = ((ParticleEmitter)tirth.GetComponent(typeof(ParticleEmitter))).worldVelocity;
					vel.y = vely;
					((ParticleEmitter)tirth.GetComponent(typeof(ParticleEmitter))).worldVelocity = vel;
				}
			}
			// Setting the counter to the interval makes the state 1 check below pass in this same
			// frame, so the first curve appears with the effects. All six take about 0.5 s.
			stateCounter = curveInterval;
		}

		if(state == 1 && stateCounter >= curveInterval){
			stateCounter -= curveInterval;
			float rot = curveRot[curveCurrent] + rotInitial;
			// localEulerAngles.y is below 360 and the offsets reach 300, so one subtraction brings
			// the angle under 360.
			if(rot >= 360) rot -= 360;
			GameObject curve = (GameObject)Instantiate(windBlastCurveObj,transform.position,Quaternion.Euler(270,0,rot));
			((SCR_windBlastCurve)curve.GetComponent(typeof(SCR_windBlastCurve))).startUp(level);

			curveCurrent += 1;
			if(curveCurrent >= curveTotal){
				stateCounter = 0;
				state += 1;
			}
		}

		if(state >= 1 && hitRadius < hitRadiusMax){
			// Grows 6.5 per second from 0.3; at level 0 the 2.5 maximum takes about 0.34 s.
			// Enemies inside the ring are hit each frame, then one com 2 pass runs.
			hitRadius = Mathf.MoveTowards(hitRadius,hitRadiusMax,Time.deltaTime*6.5f);
			targetCycle(1);
			if(hitRadius >= hitRadiusMax) targetCycle(2);
		}

		if(lifeCounter >= 3.2f){
			((SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(gameObject);
		}
	}
	void targetCycle(int com){
		GameObject[] targetList = null; targetList = GameObject.FindGameObjectsWithTag("Enemy");
		// Only the first strike, com 0, picks a type (0 or 1 at even odds), and it is measured
		// against the player's position.
		int type = 0;
		if(com == 0){
			type = 0;
			float rand = Random.Range(0.0f,100.0f);
			if(rand >= 50) type = 1;
		}
		if(targetList.Length > 0){
			float targetDist = Mathf.Infinity; foreach(GameObject ua in targetList){
				// Only targetable enemies whose targeted is 0 are hit; com 2 clears targeted on
				// every enemy once the ring is full.
				if(((SCR_enemy)ua.GetComponent(typeof(SCR_enemy))).targetable && ((SCR_enemy)ua.GetComponent(typeof(SCR_enemy))).targeted == 0){
					float dist = Vector2.Distance(new Vector2(ua.transform.position.x,ua.transform.position.z),new Vector2(transform.position.x,transform.position.z));
					if(com == 0 && dist < powerRadius) ((SCR_enemy)ua.GetComponent(typeof(SCR_enemy))).hit(attackPower[0],12,player.transform.position,type,player,0);
					if(com == 1 && dist < hitRadius){
						float funget = 12 - (dist*2.25f);
						((SCR_enemy)ua.GetComponent(typeof(SCR_enemy))).hit(attackPower[1],12,transform.position,0,player,0);
					}
				}
				if(com == 2 && ((SCR_enemy)ua.GetComponent(typeof(SCR_enemy))).targeted > 0) ((SCR_enemy)ua.GetComponent(typeof(SCR_enemy))).targeted = 0;
			}
		}
	}
}
