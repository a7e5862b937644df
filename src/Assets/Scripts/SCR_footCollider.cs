/*
 * Detects each time a foot touches the floor by comparing its world height with a small threshold.
 * On each landing it plays a sound and, unless particles are limited, spawns dust that drifts
 * against the foot's movement. Because collided starts true, the foot must first rise above the
 * threshold before a landing can register.
 */
using UnityEngine;
[System.Serializable]
public class SCR_footCollider : MonoBehaviour {
	public GameObject dustObj;
	private bool collided = true;
	private float threshold = 0.1f;
	private int soundSlot;
	private SCR_sound sound;
	private bool dustOn = true;
	//begins whole process
	public virtual void  Awake (){
		SCR_main main = (SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main)); int p = main.level;
		if(main.limitParticles)dustOn=false;
		sound = (SCR_sound)GetComponent(typeof(SCR_sound));
		// Levels 2 to 6 use sound slot 1, and every other level keeps the default slot 0.
		if(p>=2 && p<=6)soundSlot = 1;
	}
	//check for floor collision
	public virtual void updateFoot ( Vector3 speed ){
		//if collided
		if(collided){
			//check for leaving ground
			if(transform.position.y>threshold)collided=false;
		}
		//if not collided
		else{
			//check for entering ground
			if(transform.position.y<threshold){
				if(dustOn)makeDust(speed);
				sound.playSound(soundSlot);
				collided = true;
			}
		}
	}
	//emit dust particle
	public virtual void makeDust ( Vector3 speed ){
		GameObject tempObj = (GameObject)Object.Instantiate(dustObj, new Vector3(transform.position.x, 0.05f, transform.position.z), Quaternion.identity);
		((ParticleEmitter)tempObj.GetComponent(typeof(ParticleEmitter))).worldVelocity = ((ParticleEmitter)tempObj.GetComponent(typeof(ParticleEmitter))).worldVelocity-speed*0.2f;
	}
}
