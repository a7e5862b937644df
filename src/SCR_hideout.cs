/*
 * Sets up the hideout model by assigning textures from tex to its child meshes, then animates two
 * pairs of sliding doors and an alarm light each frame. openDoor chooses a door set and records in
 * doorState whether it is opening or closing, and Update eases that pair toward its target every
 * frame. Once startAlarm has run, each frame copies a halved alarm colour from the light component
 * onto the light mesh.
 */
using UnityEngine;
[System.Serializable]
public class SCR_hideout : MonoBehaviour {
	public Texture[] tex;
	private Transform[] door;
	private Transform[] lightSource;
	private int doorCurrent;
	//state[0] = first door set, [1] = second door set
	private int[] doorState = new int[2];
	private float doorSpeed = 2.2f;
	private bool alarmOn;
	//builds main aspects of the hideout
	public virtual void  Awake (){
		Transform main=transform.Find("MESH_HO_main");
		// Texture indices here and below reach 9, so tex needs at least ten entries.
		main.renderer.materials[0].mainTexture = tex[0];
		main.renderer.materials[1].mainTexture = tex[1];
		main.renderer.materials[2].mainTexture = tex[3];
		main.renderer.materials[3].mainTexture = tex[8];
		main.renderer.materials[4].mainTexture = tex[6];
		// Doors 0 and 1 form the first set and slide along local x; doors 2 and 3 form the second
		// set and slide along local z.
		door=new Transform[4];door = new Transform[]{transform.Find("MESH_doorLeft_0"),transform.Find("MESH_doorRight_0"),transform.Find("MESH_doorLeft_1"),transform.Find("MESH_doorRight_1")};
		lightSource=new Transform[2];lightSource = new Transform[]{transform.Find("HO_light"),transform.Find("MESH_HO_light")};
		door[0].renderer.material.mainTexture = tex[5];
		door[1].renderer.material.mainTexture = tex[5];
		((Transform)transform.Find("MESH_doorLeft_1")).renderer.material.mainTexture = tex[5];
		((Transform)transform.Find("MESH_doorRight_1")).renderer.material.mainTexture = tex[5];
		((Transform)transform.Find("MESH_HO_box")).renderer.material.mainTexture = tex[4];
		((Transform)transform.Find("MESH_HO_gun")).renderer.material.mainTexture = tex[9];
		((Transform)transform.Find("MESH_HO_shelf")).renderer.material.mainTexture = tex[3];
		((Transform)transform.Find("MESH_HO_document")).renderer.material.mainTexture = tex[7];
		((Transform)transform.Find("MESH_HO_pipe")).renderer.material.mainTexture = tex[2];
		((SCR_light)lightSource[0].GetComponent(typeof(SCR_light))).startUp(10);
	}
	//updates door transitions and alarms
	public virtual void Update (){
		//slide open doors based on current speed with delta time using doorState
		/*first set
		left door in local x.
		right door in local x.
		open query*/
		if(doorState[0]==1){
			// Opening spreads the first pair from the shared closed position -0.5 to -0.1 and
			// -0.9; at doorSpeed 2.2 each 0.4 move takes about 0.18 seconds.
			float modifierLeft=Mathf.MoveTowards(door[0].transform.localPosition.x,-0.1f,Time.deltaTime*doorSpeed);
			Vector3 lMove=door[0].transform.localPosition;
			lMove.x=modifierLeft;
			door[0].transform.localPosition=lMove;
			float modifierRight=Mathf.MoveTowards(door[1].transform.localPosition.x,-0.9f,Time.deltaTime*doorSpeed);
			Vector3 rMove=door[1].transform.localPosition;
			rMove.x=modifierRight;
			door[1].transform.localPosition=rMove;
		}
		/*second set
		left door in local z.
		right door in local z.
		open query*/
		if(doorState[1]==1){
			// The second pair opens to z 0.4 and -0.4, mirrored around its closed position at 0.
			float modifierLeft2=Mathf.MoveTowards(door[2].transform.localPosition.z,0.4f,Time.deltaTime*doorSpeed);
			Vector3 lMove2=door[2].transform.localPosition;
			lMove2.z=modifierLeft2;
			door[2].transform.localPosition=lMove2;
			float modifierRight2=Mathf.MoveTowards(door[3].transform.localPosition.z,-0.4f,Time.deltaTime*doorSpeed);
			Vector3 rMove2=door[3].transform.localPosition;
			rMove2.z=modifierRight2;
			door[3].transform.localPosition=rMove2;
		}
		//close doors
		if(doorState[0]==2){
			float modifierLeft=Mathf.MoveTowards(door[0].transform.localPosition.x,-0.5f,Time.deltaTime*doorSpeed);
			Vector3 lMove=door[0].transform.localPosition;
			lMove.x=modifierLeft;
			door[0].transform.localPosition=lMove;
			float modifierRight=Mathf.MoveTowards(door[1].transform.localPosition.x,-0.5f,Time.deltaTime*doorSpeed);
			Vector3 rMove=door[1].transform.localPosition;
			rMove.x=modifierRight;
			door[1].transform.localPosition=rMove;
		}
		//close doors
		if(doorState[1]==2){
			float modifierLeft2=Mathf.MoveTowards(door[2].transform.localPosition.z,0,Time.deltaTime*doorSpeed);
			Vector3 lMove2=door[2].transform.localPosition;
			lMove2.z=modifierLeft2;
			door[2].transform.localPosition=lMove2;
			float modifierRight2=Mathf.MoveTowards(door[3].transform.localPosition.z,0,Time.deltaTime*doorSpeed);
			Vector3 rMove2=door[3].transform.localPosition;
			rMove2.z=modifierRight2;
			door[3].transform.localPosition=rMove2;
		}
		//update alarm
		if(alarmOn){
			// The light component returns the alarm colour as a vector, and halving it dims the
			// tint before it is applied at a fixed alpha of 0.345.
			Vector3 alarmCol = ((SCR_light)lightSource[0].GetComponent(typeof(SCR_light))).updateAlarm();
			alarmCol *= 0.5f;
			lightSource[1].renderer.material.SetColor("_TintColor", new Color(alarmCol.x, alarmCol.y, alarmCol.z, 0.345f));
		}
	}
	
	//opens door "id" and determines correct state
	public virtual void openDoor ( int id , bool open ){
		doorCurrent = id;
		// id indexes doorState, so only 0 and 1 are valid; sound slot 0 plays for both opening and
		// closing.
		if(open)doorState[id] = 1; else doorState[id] = 2;
		((SCR_sound)GetComponent(typeof(SCR_sound))).playSound(0);
	}
	//begins alarm process
	public virtual void startAlarm (){
		((SCR_light)lightSource[0].GetComponent(typeof(SCR_light))).startAlarm();
		alarmOn = true;
	}
}
