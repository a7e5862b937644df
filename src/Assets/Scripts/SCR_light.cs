/*
 * Sets the stage's light from per-level colour and intensity tables, then blends toward new
 * targets. startUp picks table entries by lvl and snaps to them. changeColour and the alarm
 * methods set targets, and Update moves colour and power linearly at changeSpeed per second until
 * both arrive.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_light : MonoBehaviour {
	
	// VARIABLES //
	
	Vector3 colour;
	Vector3 colourTarget;
	Vector3 colourDefault;
	
	float power;
	float powerTarget;
	float powerDefault;
	
	float changeSpeed;
	
	bool changed;
	
	float alarmCounter;
	int alarmState;
	
	// START UP
	public virtual void startUp(int lvl){
		// Only levels below 10 get the fixed position and angle; level 10 keeps the prefab's
		// transform.
		if(lvl < 10){
			transform.position = new Vector3(0,10,0);
			transform.localEulerAngles = new Vector3(50,330,0);
		}
		
		int comMax = 11;
		Vector3[] newColour = new Vector3[comMax];
		float[] newPower = new float[comMax];
		
		newColour = new Vector3[]{new Vector3(1.0f, 1.0f, 1.0f), 
							      new Vector3(1.0f, 1.0f, 1.0f),
									new Vector3(1.0f, 1.0f, 1.0f), 
								  new Vector3(0.514f, 0.541f, 0.753f),
								  	new Vector3(1.0f, 1.0f, 1.0f),
								 new Vector3(1.0f, 0.886f, 0.820f),
								   new Vector3(0.557f, 0.600f, 0.769f),
								    new Vector3(0.5529f, 0.5725f, 0.651f),
								    new Vector3(0.7174f, 0.4392f, 0.4392f),
								    new Vector3(0.5529f, 0.5725f, 0.651f),
								    new Vector3(1.0f, 0.9971f, 0.8588f)};
		
		newPower = new float[]{0.55f, 0.55f, 0.55f, 0.55f, 0.55f, 0.55f, 0.65f, 0.55f, 0.6f, 0.55f, 1.0f};
		
		// lvl indexes both tables directly, so it must be 0–10.
		colourDefault = newColour[lvl];
		colourTarget = colourDefault;
		colour = colourDefault;
		
		powerDefault = newPower[lvl];
		powerTarget = powerDefault;
		power = powerDefault;
		
		updateDisplay();
	}
	
	public virtual void Update(){
		if(changed){
			colour = Vector3.MoveTowards(colour, colourTarget, Time.deltaTime*changeSpeed);
			power = Mathf.MoveTowards(power, powerTarget, Time.deltaTime*changeSpeed);
			updateDisplay();
			
			// Update stops blending once colour and power both equal their targets; a later change
			// or alarm call sets changed again.
			if(colour == colourTarget && power == powerTarget) changed = false;
		}
	}
	
	void updateDisplay(){
		light.color = new Color(colour.x, colour.y, colour.z, 1);
		light.intensity = power;
	}
	
	
	// CHANGE
	public virtual void changeColour(Vector3 newColour, float newPower, float cs){
		// A newPower of 0 or below leaves the current intensity target as it is and changes only
		// the colour.
		if(newPower > 0){
			powerTarget = newPower;
		}
		
		colourTarget = newColour;
		changeSpeed = cs;
		
		changed = true;
	}
	
	
	// START ALARM
	public virtual void startAlarm(){
		// Setting the counter to 1 makes the first updateAlarm call switch at once.
		alarmCounter = 1;
		changeSpeed = 1;
		changed = true;
	}
	
	// UPDATE ALARM
	public virtual Vector3 updateAlarm(){
		alarmCounter += Time.deltaTime;
		changed = true;
		
		if(alarmCounter >= 1){
			alarmCounter = 0;
			
			if(alarmState == 0){
				colourTarget = new Vector3(1,0,0);
				powerTarget = 1.25f;
				alarmState = 1;
			}else{
				colourTarget = new Vector3(1.0f, 0.9971f, 0.8588f);
				powerTarget = 1.0f;
				alarmState = 0;
			}
		}
		
		return colour;
	}
	
}
