/*
 * Shows one stage marker on a selection map. startUp sets its id and gives markers above the
 * unlocked index a locked colour that highlight never changes. Update eases the scale linearly and
 * the colour smoothly toward the targets that highlight sets.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_levelMarker : MonoBehaviour {
	
	float scaleDefault = 5;
	float scale = 1;
	float scaleTarget = 1;
	
	public int id;
	bool alive = true;
	
	Vector3 colour;
	Vector3 colourTarget;
	Vector3[] colourArray = new Vector3[3];
	
	// Use this for initialization
	public virtual void startUp(int com, int unlocked){
		id = com;
		
		colourArray = new Vector3[]{new Vector3(0, 0.463f, 0.8f), new Vector3(0.514f, 1.0f, 0.208f), new Vector3(0.494f, 0, 0)};
		colourTarget = colourArray[0];
		
		// Markers with id above unlocked are locked: alive becomes false, so highlight ignores
		// them.
		if(id > unlocked){
			alive = false;
			colourTarget = colourArray[2];
		}
		
		// Colour starts at its target so there is no fade-in on creation.
		colour = colourTarget;
		
		displayScale();
		displayColour();
	}
	
	// Update is called once per frame
	public virtual void Update(){
		if(scale != scaleTarget){
			scale = Mathf.MoveTowards(scale, scaleTarget, Time.deltaTime*3.5f);
			displayScale();
		}
		
		colour = Vector3.Lerp(colour, colourTarget, Time.deltaTime*2.5f);
		displayColour();
	}
	
	void displayScale(){
		// scale 1 shows at 5 units across; a highlighted 1.3 shows at 6.5.
		float thisScale = scale*scaleDefault;
		transform.localScale = new Vector3(thisScale,1,thisScale);
	}
	
	void displayColour(){
		renderer.material.SetColor("_TintColor", new Color(colour.x,colour.y,colour.z,0.5f));
	}
	
	// HIGHLIGHT
	public virtual void highlight(bool com){
		if(alive){
			if(com){ // Selected
				scaleTarget = 1.3f;
				colourTarget = colourArray[1];
			}else{ // Deselected
				scaleTarget = 1;
				colourTarget = colourArray[0];
			}
		}
	}
	
}
