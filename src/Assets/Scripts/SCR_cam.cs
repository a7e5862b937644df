using UnityEngine;

public class SCR_cam : MonoBehaviour
{
	
	private Transform target; 	//Store Target
	private bool alive = false;
	
	private float moveSpeed = 3;
	private Vector3 pos;
	private Vector3 posTarget;	//Predicted Position
	private Quaternion rotTarget;	//Predicted Rotation
	private Vector3 targetOffset;
	
	private float edgeDefault;	//Base Side Edge Position
	private float edge;	//Side Edge Position
	private Vector3 camPoint;	//Point of View According to Camera
	private float[] sndDistLimit = new float[2]; //Used to set volume and pan for sounds
	
	private float rotX;
	private float xOffset;
	private float xOffsetTarget;
	
	public bool cullOn = false; //Should the camera cull stuff?
	private float[] cullLimit = new float[2];	//Cull limit due to camera moving
	private float cullSize;

	private SCR_camData camData;
	
	public void startUp(Transform p, int lvl)
	{
		// Full volume within 4 units of camPoint, fading to silence over the next 5.5 (see
		// getVolDist).
		sndDistLimit = new float[2] { 4, 5.5f};	//Used to set volume and pan for sounds
		
		target = p;
		targetOffset = new Vector3(0, 1f, -1.45f);
		
		SCR_main main = (SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main));
		camData = (SCR_camData) GetComponent(typeof(SCR_camData));
		camData.startUp(main.cullOn);
		// (0, 1, -1.45) becomes (0, 17, -24.65) off iOS and (0, 14, -20.3) on iOS.
		if(!main.iOS) targetOffset *= 17;
		else targetOffset *= 14f;
		
		alive = true;
	}
	
	public void Update () 
	{
		if(alive)
		{
			updateTarget();	//Update target and it's position
			updateMove();	//Update movement
			updateDisplay();
			updateDist();
		}
	}
	
	private void updateTarget(){
		// Leads the view by 0.46 of the player's horizontal speed, eased in so direction changes
		// don't snap.
		xOffsetTarget = ((SCR_ninjaControl) target.GetComponent(typeof(SCR_ninjaControl))).speedFinal.x*0.46f;
		xOffset = Mathf.Lerp(xOffset, xOffsetTarget, Time.deltaTime*1.3f);
		
		//Position
		posTarget = new Vector3(target.transform.position.x + xOffset, 0, target.transform.position.z*0.1f + 0.4f) + targetOffset;
		
		//Rotation
		rotX = 35f + target.transform.position.z* -0.4f;
		rotTarget = Quaternion.Euler(rotX,0,0);
		
		// Clamps after posTarget is built, so the lerp never heads past the side edges.
		edgeCheck();
	}
	
	private void updateMove()
	{
		//Movement
		pos = Vector3.Lerp(pos,posTarget, Time.deltaTime*moveSpeed);
		
		//Rotation Movement
		transform.rotation = Quaternion.Slerp(transform.rotation, rotTarget, Time.deltaTime*moveSpeed);
	}
	
	private void updateDist()
	{
		Plane p1 = new Plane(Vector3.up,Vector3.zero);
		float dist = 0;
		Ray ray;
		ray = new Ray();
		float width = Screen.width; // width of the screen
		float height = Screen.height;// height of the screen
		ray = Camera.main.ScreenPointToRay(new Vector3(width*0.5f,height*0.5f ,0));
		// A ray parallel to or pointing away from the ground misses, and camPoint keeps its last
		// value.
		if(p1.Raycast(ray, out dist))
		{
			camPoint = ray.GetPoint(dist);
		}
	}
	
	private void updateDisplay()
	{
		//Camera Shaker
		transform.position = pos + transform.right*((SCR_shaker)GetComponent(typeof(SCR_shaker))).shakeOffset.x + transform.up*((SCR_shaker)GetComponent(typeof(SCR_shaker))).shakeOffset.z;
		
		//Camera Culling
		cullLimit = new float[2] { transform.position.x - cullSize, transform.position.x + cullSize };
		camData.updateCullLimit(cullLimit);
	}
	
	public void setEdge(float xx)
	{
		edgeDefault = xx;
		updateEdge();
	}
	
	public void updateEdge()
	{
		// A zero edgeDefault leaves edge and cullSize as they were; with edge still 0, edgeCheck
		// pins the camera to x = 0.
		if(edgeDefault != 0)
		{
			SCR_main main = (SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main));
			edge = edgeDefault - 2.4f*main.aspectMult;
			cullSize = 3.8f*main.aspectMult;
		}
	}
	
	private void edgeCheck()
	{
		if(posTarget.x > edge) posTarget.x = edge;
		if(posTarget.x < -edge) posTarget.x = -edge;
	}
	
	public Vector2 getVolDist(float xx)
	{
		Vector2 soundVals;
		soundVals = new Vector2();
		//Volume and Pan
		float vol = 1;
		float pan = 0;
		float dist = camPoint.x - xx;
		if(dist < 0) dist *= -1.0f;
		// vol = 1 - (dist - 4) / 5.5, clamped to 0..1: dist 6.75 gives vol 0.5 and pan 0.5 toward
		// the sound's side.
		vol = dist - sndDistLimit[0];
		vol = 1- vol/sndDistLimit[1];
		if(vol < 0) vol = 0;
		if(vol > 1) vol =1;
		if(vol < 1){
			int plusMinus = 1;
			if(xx < camPoint.x) plusMinus = -1;
			pan = (1 + vol*-1f) * plusMinus;
		}
		soundVals = new Vector2(vol, pan);
		return soundVals;
	}
	
	public void @event(int com) //Command 0
	{
		if(com == 0)
		{
			updateTarget();
			// Applied at once through updateDisplay instead of waiting for the next Update.
			pos = posTarget*0.1f;
			updateDisplay();
		}
	}
}
