/*
 * Runs one placed beam-turret defence through a numbered action state machine that Update drives
 * each frame. startUp must be called first: it caches the level controller, spawner and child
 * transforms, copies the texture from SCR_defenceSetup and then removes that component. The gun
 * plays a build-in animation (actions 10 and 11), then loops through waiting and aiming (0),
 * firing a spawned SCR_torrentBeam (1) and cooling down (2), and finally sinks and is destroyed
 * (20) once its lifespan runs out. Enemies are shared with other guns through each enemy's
 * targetTotal, which is raised when a target is picked and lowered whenever one is dropped.
 */
using UnityEngine;

[System.Serializable]
public class SCR_torrentGun : MonoBehaviour {
	public GameObject torrentBeamObj;

	SCR_level lControl;
	SCR_enemySpawner spawner;
	Transform mesh;
	/// <summary>
	/// Index 0 is the spark emitter shown while firing; index 1 is the smoke emitter, whose
	/// position also anchors the beam and the sound distance.
	/// </summary>
	Transform[] effect = new Transform[2];
	Transform form;
	Transform turret;
	GameObject shade;

	GameObject target;
	bool alive;
	/// <summary>
	/// Starts at 10 so the first frames play the build-in animation before any targeting.
	/// </summary>
	int action = 10;
	float actionCounter;
	float actionLimit;
	Vector2 formTexOffset,formTexScale;
	float formChangeSpeed;
	float formAlpha = 1;
	float colour = 1;
	float colourTarget = 0.588f;
	Quaternion rot, rotTarget;
	GameObject torrentBeam;
	Vector2 beamOffset;
	/// <summary>
	/// Index 0 is the pickup radius used by findTarget, plus the enemy's hitRadius; index 1 is the
	/// larger radius beyond which a held target is dropped.
	/// </summary>
	float[] range = new float[2];

	float fireFrequency = 1.85f;
	float fireTime = 1.5f;
	/// <summary>
	/// Unfired part of a beam cut short; it is subtracted from the next wait in action 0 so the gun
	/// refires sooner.
	/// </summary>
	float fireTimeRemain;
	int attackPower;

	float smokeCD;

	Vector3 pos;
	float lifeCounter;
	float lifeSpan = 19;

	public void startUp(int lvl){
		// Level 0 gives 25 and each level adds 6, so level 3 deals 43.
		attackPower = 25 + (lvl*6);

		GameObject zoneController = GameObject.FindWithTag("GameController");
		lControl = (SCR_level)zoneController.GetComponent(typeof(SCR_level));
		spawner = (SCR_enemySpawner)zoneController.GetComponent(typeof(SCR_enemySpawner));
		mesh = transform.Find("MESH_torrentGun");
		form = transform.Find("form");
		turret = transform.Find("BONE_turret");

		formTexScale = new Vector2(4.0f,0.3f);
		formTexOffset = new Vector2(0,0.7f);

		// The texture has to be read here, before SCR_defenceSetup is destroyed further down.
		mesh.renderer.material.mainTexture = ((SCR_defenceSetup)GetComponent(typeof(SCR_defenceSetup))).defenceTex;
		mesh.renderer.enabled = false;

		effect[0] = transform.Find("BONE_turret/spark");
		effect[1] = transform.Find("BONE_turret/smoke");

		if(spawner.shadowOn){
			shade = (GameObject)Instantiate(((SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).shadowObj,transform.position,new Quaternion(0,0,0,0));
			((SCR_shadow)shade.GetComponent(typeof(SCR_shadow))).startUp(7.1f);
			((SCR_shadow)shade.GetComponent(typeof(SCR_shadow))).updatePos(new Vector2(transform.position.x,transform.position.z));
			((SCR_shadow)shade.GetComponent(typeof(SCR_shadow))).fadeIn();
		}
		rotTarget = transform.rotation;
		rot = rotTarget;

		range[0] = 3.6f;
		range[1] = 4.75f;

		Destroy((SCR_defenceSetup)GetComponent(typeof(SCR_defenceSetup)));

		float s = 0.7f;
		transform.localScale = new Vector3(s,s,s);

		// Unshaken base position: action 20 lowers this and adds the shake on top each frame, so
		// shake offsets never build up.
		pos = transform.position;

		displayForm();
	}
	// Update is called once per frame
	public void Update () {
		updateAction();

		if(target){
			Vector3 targetDir = new Vector3(target.transform.position.x,target.transform.position.y + turret.transform.position.y,target.transform.position.z) - new Vector3(transform.position.x,turret.transform.position.y,transform.position.z);
			rotTarget = Quaternion.LookRotation(targetDir);

			float targetDist = Vector2.Distance(new Vector2(target.transform.position.x,target.transform.position.z),new Vector2(transform.position.x,transform.position.z));
			// A held target is released when it leaves range[1] or stops being targetable. If this
			// happens mid-beam, the beam stops early and the unfired time goes to fireTimeRemain.
			if(targetDist > range[1] || !((SCR_enemy)target.GetComponent(typeof(SCR_enemy))).targetable){
				((SCR_enemy)target.GetComponent(typeof(SCR_enemy))).targetTotal -= 1;
				target = null;

				if(action == 1){
					// Example: a cut at 0.5 s of the 1.5 s burst leaves 1.0. After the 1 s
					// cooldown, the next shot then waits 1.85 + actionLimit − 1.0.
					fireTimeRemain = fireTime - actionCounter;
					finishBeam();
					setAction(2);
				}
			}
		}

		if(smokeCD > 0){
			smokeCD -= Time.deltaTime;
			if(smokeCD <= 0){
				smokeCD = 0;
				((ParticleEmitter)effect[1].GetComponent(typeof(ParticleEmitter))).emit = false;
			}
		}

		// The bone rotation is reassigned from rot before the two fixed turns line its axes up
		// with the aim, so the turns never accumulate.
		rot = Quaternion.Slerp(rot,rotTarget,Time.deltaTime*9.0f);
		turret.transform.rotation = rot;
		turret.transform.Rotate(Vector3.up*90);
		turret.transform.Rotate(Vector3.forward*-90);

		// Life ticks only after the build-in and while the level timer runs. The collapse check
		// runs only when no beam object is held.
		if(action < 10 && lControl.timerOn) lifeCounter += Time.deltaTime;
		if(torrentBeam) updateBeam();
		else if(lifeCounter >= lifeSpan) setAction(20);
	}
	void updateAction(){
		actionCounter += Time.deltaTime;
		if(action == 10){
			// formChangeSpeed ramps to 2.5 at 20 per second and eases the form texture's scale
			// toward 0.2 and its offset toward 0. Meanwhile the x offset scrolls and wraps within
			// [0,1).
			formChangeSpeed = Mathf.MoveTowards(formChangeSpeed,2.5f,Time.deltaTime*20.0f);
			formTexScale.y = Mathf.Lerp(formTexScale.y,0.2f,Time.deltaTime*formChangeSpeed);
			formTexOffset.y = Mathf.Lerp(formTexOffset.y,0,Time.deltaTime*formChangeSpeed);
			formTexOffset.x = formTexOffset.x + Time.deltaTime*2.25f;
			if(formTexOffset.x >= 1) formTexOffset.x = formTexOffset.x - 1;
			displayForm();
			
			if(actionCounter >= 0.7f){
				mesh.renderer.enabled = true;
				displayMesh();
				
				setAction(11);
			}
		}
		if(action == 11){
			formAlpha = Mathf.MoveTowards(formAlpha,0,Time.deltaTime*3.5f);
			// colour moves from 1 to 0.588 at 1 per second, taking about 0.41 s, while the form
			// fades out at 3.5 per second.
			colour = Mathf.MoveTowards(colour,colourTarget,Time.deltaTime*1f);
			if(colour == colourTarget){
				form.renderer.enabled = false;
				setAction(0);
				// Set after setAction, which zeroes the counter, so the first firing-delay check
				// in action 0 passes at once.
				actionCounter = 100;
			}
			displayForm();
			displayMesh();
		}
				
		if(action == 0){
			if(target){
				if(actionCounter >= fireFrequency+actionLimit-fireTimeRemain){
					// A temporary object at the target's ground point, looking back at the gun,
					// gives a direction to compare with the turret's up axis. Firing starts only
					// when they are under 10 degrees apart.
					GameObject dir = new GameObject("dir_turret");
					dir.transform.position = new Vector3(target.transform.position.x,0,target.transform.position.z);
					dir.transform.LookAt(transform.position);

					float angle = Vector3.Angle(turret.transform.up,dir.transform.forward);
					Destroy(dir);
					if(angle < 10) setAction(1);
				}
			}else{
				findTarget();
				if(target) actionLimit = Random.Range(0.0f,0.4f);
			}
		}
		if(action == 1){
			((SCR_sound)GetComponent(typeof(SCR_sound))).updateDist(effect[1].transform.position.x);
			// A full 1.5 s burst releases the target and resets fireTimeRemain, since nothing was
			// cut short.
			if(actionCounter >= fireTime){
				if(target) ((SCR_enemy)target.GetComponent(typeof(SCR_enemy))).targetTotal -= 1;
				
				fireTimeRemain = 0;
				target = null;
				finishBeam();
				setAction(2);
			}
		}
		if(action == 2 && actionCounter >= 1) setAction(0);

		if(action == 20){
			// Sinks 0.55 units per second, so going from a base at y 0 to −1 takes about 1.8 s.
			pos.y -= Time.deltaTime*0.55f;
			((SCR_shaker)GetComponent(typeof(SCR_shaker))).shake(0.4f);
			transform.position = pos;
			Vector3 shakePos = transform.position;
			shakePos.x = transform.position.x + ((SCR_shaker)GetComponent(typeof(SCR_shaker))).shakeOffset.x;
			transform.position = shakePos;
			shakePos = transform.position;
			shakePos.z = transform.position.z + ((SCR_shaker)GetComponent(typeof(SCR_shaker))).shakeOffset.z;
			transform.position = shakePos;

			colour = Mathf.MoveTowards(colour,colourTarget,Time.deltaTime*0.5f);
			displayMesh();

			if(pos.y <= -1){
				((SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(gameObject);
				((SCR_shaker)GetComponent(typeof(SCR_shaker))).kill();
			}
		}
	}
	void setAction(int com){
		action = com;
		actionCounter = 0;

		if(action == 1){
			// The beam is built with attackPower and aimed from this gun at the current target.
			// The updateBeam call below places it at the smoke point in the same frame.
			torrentBeam = (GameObject)Instantiate(torrentBeamObj,Vector3.zero,new Quaternion(0,0,0,0));
			((SCR_torrentBeam)torrentBeam.GetComponent(typeof(SCR_torrentBeam))).startUp(attackPower,0.7f,0);
			((SCR_torrentBeam)torrentBeam.GetComponent(typeof(SCR_torrentBeam))).startAttack(gameObject,target);

			((ParticleEmitter)effect[0].GetComponent(typeof(ParticleEmitter))).emit = true;

			// A new burst cancels any smoke still trailing from the previous one.
			if(smokeCD > 0){
				smokeCD = 0;
				((ParticleEmitter)effect[1].GetComponent(typeof(ParticleEmitter))).emit = false;
			}
			((SCR_sound)GetComponent(typeof(SCR_sound))).playDist(0,effect[1].transform.position.x);
			((SCR_sound)turret.GetComponent(typeof(SCR_sound))).playDist(0,effect[1].transform.position.x);

			updateBeam();
		}
		if(action == 20){
			GameObject blast = (GameObject)Instantiate(spawner.explodeObj[3],transform.position,new Quaternion(0,0,0,0));
			colourTarget = 0.15f;
			
			if(shade) ((SCR_shadow)shade.GetComponent(typeof(SCR_shadow))).fadeOut();

			// −100 keeps lifeCounter below lifeSpan so that Update's else branch does not call
			// setAction(20) again every frame. Action 20 is not below 10, so the counter stops
			// growing.
			lifeCounter = -100;
			smokeCD = 0;
			((ParticleEmitter)effect[1].GetComponent(typeof(ParticleEmitter))).emit = false;
			if(target) ((SCR_enemy)target.GetComponent(typeof(SCR_enemy))).targetTotal -= 1;
			target = null;
			((SCR_defence)GetComponent(typeof(SCR_defence))).alive = false;
		}
	}
	/// <summary>
	/// Called only while target is null; if no enemy qualifies, it stays null.
	/// </summary>
	void findTarget(){
		GameObject[] targetList = GameObject.FindGameObjectsWithTag("Enemy");
		if(targetList.Length > 0){
			float targetDist = Mathf.Infinity;
			foreach(GameObject ua in targetList){
				if(((SCR_enemy)ua.GetComponent(typeof(SCR_enemy))).targetable){
					float dist = Vector2.Distance(new Vector2(ua.transform.position.x,ua.transform.position.z),new Vector2(transform.position.x,transform.position.z));
					if(dist <= range[0] + ((SCR_enemy)ua.GetComponent(typeof(SCR_enemy))).hitRadius){
						Vector3 dir = new Vector3(ua.transform.position.x,0,ua.transform.position.z) - new Vector3(transform.position.x,0,transform.position.z);
						float diri = dir.sqrMagnitude;
						// The score is squared ground distance plus 10 per gun already on the
						// enemy. Example: an enemy 2 units away with one gun scores 4 + 10 = 14,
						// one 3 units away with none scores 9, so the farther free enemy wins.
						diri += ((SCR_enemy)ua.GetComponent(typeof(SCR_enemy))).targetTotal*10;
						if(diri < targetDist){
							target = ua;
							targetDist = diri;
						}
					}
				}
			}
		}

		if(target) ((SCR_enemy)target.GetComponent(typeof(SCR_enemy))).targetTotal += 1;
	}
	void updateBeam(){
		((SCR_torrentBeam)torrentBeam.GetComponent(typeof(SCR_torrentBeam))).updateBeam(effect[1].transform.position);
	}
	void finishBeam(){
		((SCR_torrentBeam)torrentBeam.GetComponent(typeof(SCR_torrentBeam))).kill();

		((ParticleEmitter)effect[0].GetComponent(typeof(ParticleEmitter))).emit = false;
		// With limitParticles on, no smoke is emitted, but smokeCD still counts down.
		if(!(spawner.limitParticles)) ((ParticleEmitter)effect[1].GetComponent(typeof(ParticleEmitter))).emit = true;

		((SCR_sound)GetComponent(typeof(SCR_sound))).fadeOut(8.5f);
		smokeCD = 1.75f;
	}
	void displayForm(){
		form.renderer.material.SetTextureScale("_MainTex",formTexScale);
		form.renderer.material.SetTextureOffset("_MainTex",formTexOffset);
		// Alpha is half of formAlpha, so the form is at most half opaque.
		form.renderer.material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,formAlpha*0.5f));
	}
	void displayMesh(){
		mesh.renderer.material.SetColor("_Color",new Color(colour,colour,colour,1));
	}
}
