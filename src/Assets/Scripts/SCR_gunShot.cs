using UnityEngine;
[System.Serializable]
public class SCR_gunShot : MonoBehaviour {
	private float[] alpha = new float[3];
	private Vector3 colour;
	private float[] texOffset = new float[2];
	private float[] texSpeed = new float[2];
	private ParticleEmitter[] emitter = new ParticleEmitter[2];
	//builds object first time
	public virtual void  Awake (){
		SCR_gunShot self=this;
		// Slots are current alpha, target alpha and fade rate per second, so a shot fades in from
		// 0 to 1 in about 1/15 of a second.
		alpha = new float[]{0,1,15};
		colour = new Vector3(1,0.776f,0.27f);
		emitter[0] = (ParticleEmitter)transform.Find("shotBlast").GetComponent(typeof(ParticleEmitter));
		emitter[1] = (ParticleEmitter)transform.Find("hitSpark").GetComponent(typeof(ParticleEmitter));
		texSpeed = new float[]{10.0f, 10.0f};
		self.displayAlpha();
	}
	public virtual void Update (){
		SCR_gunShot self=this;
		//update alpha
		if(alpha[0]!=alpha[1]){
			alpha[0] = Mathf.MoveTowards(alpha[0],alpha[1],Time.deltaTime*alpha[2]);
			self.displayAlpha();
			// The object is destroyed only after kill() has set the target to 0 and the fade has
			// reached it.
			if(alpha[1]==0&&alpha[0]==0)((SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(gameObject);
		}
		//update offset
		for ( int i = 0;  i < 2 ; i++  ){
			float speedMod = Time.deltaTime*texSpeed[i];
			//if fps is worse than 1/1, limit speed
			if(speedMod>1)speedMod=1;
			texOffset[i] = texOffset[i]+speedMod;
			//if overall position is >1, wrap back by one
			if(texOffset[i]>1)texOffset[i] = texOffset[i]-1;
		}
		//apply offset
		renderer.material.SetTextureOffset("_MainTex", new Vector2(texOffset[0],-texOffset[1]));
	}
	//update origin and destination
	public virtual void updatePos ( Vector3 origin , Vector3 destination ){
		//set transform of beam to point to destination
		transform.position = origin;
		// The target's y is replaced with the beam's own, so the beam stays level and matches the
		// x-z distance below.
		transform.LookAt(new Vector3(destination.x,transform.position.y,destination.z));
		//get plane length and scale beam
		float distance=Vector2.Distance(new Vector2(origin.x,origin.z),new Vector2(destination.x,destination.z));
		// Five length units per unit of ground distance, e.g. a distance of 2 gives a z scale of
		// 10.
		float modLength=distance*5;
		Vector3 scale=transform.localScale;
		scale.z=modLength;
		transform.localScale=scale;
		//set texture scale
		renderer.material.SetTextureScale("_MainTex", new Vector2(2,distance*0.33f));
	}
	//updates colour
	private void  displayAlpha (){
		// Alpha is halved, so a fully faded-in beam tints at 0.5.
		renderer.material.SetColor("_TintColor", new Color(colour.x,colour.y,colour.z,alpha[0]*0.5f));
	}
	//kill object
	public virtual void kill (){
		alpha[1] = 0;
		emitter[0].emit = false;
		emitter[1].emit = false;
	}
}
