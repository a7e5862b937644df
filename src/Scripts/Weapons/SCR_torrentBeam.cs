/*
 * Draws and drives a four-bone beam from a moving origin to a target enemy. startUp finds the
 * bones and mesh and seeds a random wobble, and startAttack sets the owner and target. updateBeam,
 * called each frame with the origin, lays out and animates the bones, fades the beam, and deals
 * damage at intervals. kill starts the fade-out, which only finishes, destroying the object, if
 * updateBeam keeps being called.
 */
using UnityEngine;
[System.Serializable]

public class SCR_torrentBeam : MonoBehaviour
{
	private Transform[] bone;
	private Transform mesh;
	private GameObject mother;
	private float alpha;
	private float[] alphaMult;
	private Vector3[] colour;
	private int state = 1;
	private GameObject target;
	private int attackPower;
	/// <summary>
	/// Starts above damageInterval, so the first frame at full alpha deals damage at once, then
	/// again every 0.2 s.
	/// </summary>
	private float damageCounter = 1;
	private float damageInterval = 0.2f;
	private int[] boneDir;
	private float[] boneMove;
	private float[] boneMoveSpeed;
	private float[] boneMoveScale;
	private float[] boneOffset;
	private float[] rotArray;
	private float rotScale = 25;
	private int rotCounter;
	private float offset;

	public void startUp (int ap, float os, int type)
	{
		attackPower = ap;
		offset = os;
		bone = new Transform[4];
		bone = new Transform[] {transform.Find("BONE_0"), transform.Find("BONE_1"), transform.Find("BONE_2"), transform.Find("BONE_3")};
		mesh = transform.Find("MESH_torrentBeam");
		alphaMult = new float[2];
		alphaMult = new float[] {0.5f, 0.7f};
		colour = new Vector3[2];
		colour = new Vector3[] {new Vector3(0, 0.372f, 1), new Vector3(0.455f, 0.863f, 1)};
		displayAlpha();
		boneDir = new int[2];
		boneDir = new int[] {-1, 1};
		boneMove = new float[2];
		boneMove[0] = Random.Range(0, 0.75f);
		boneMove[1] = boneMove[0] * -1;
		boneMoveSpeed = new float[2];
		boneMoveSpeed = new float[] {30, 39};
		boneMoveScale = new float[2];
		boneMoveScale = new float[] {0.25f, 0.3f};
		boneOffset = new float[2];
		// The middle bones sit at random fractions of the span, one in the first half and one in
		// the second.
		boneOffset[0] = Random.Range(0.23f, 0.43f);
		boneOffset[1] = Random.Range(0.56f, 0.76f);
		rotArray = new float[20];
		// A 20-step triangle wave from 1 to -1 and back, which rotScale turns into degrees of
		// twist.
		rotArray = new float[] {1, 0.8f, 0.6f, 0.4f, 0.2f, 0, -0.2f, -0.4f, -0.6f, -0.8f, -1, -0.8f, -0.6f, -0.4f, -0.2f, 0, 0.2f, 0.4f, 0.6f, 0.8f};
		float scale = 0.6f;
		for (int i = 0; i < bone.Length; i++)
		{
			bone[i].transform.localScale = new Vector3(1, scale, scale);
		}
		if (type == 1)
		{
			bone[0].transform.localScale = new Vector3(0.4f, 0.1f, 0.1f);
		}
	}
	
	public void startAttack (GameObject m, GameObject tgt)
	{
		mother = m;
		target = tgt;
	}
	
	public void updateBeam (Vector3 pos)
	{
		bone[0].transform.position = pos;
		// target must be set by startAttack before the first call.
		bone[3].transform.position = target.transform.position + Vector3.up * offset;
		bone[1].transform.position = Vector3.Lerp(bone[0].transform.position, bone[3].transform.position, boneOffset[0]);
		bone[2].transform.position = Vector3.Lerp(bone[0].transform.position, bone[3].transform.position, boneOffset[1]);
		for (int i = 0; i < 3; i++)
		{
			bone[i].transform.LookAt(bone[3].transform.position);
		}
		bone[3].transform.rotation = bone[0].transform.rotation;
		for (int i = 0; i < 4; i++)
		{
		    bone[i].transform.Rotate(Vector3.up * 90);
			// Each bone reads 4 slots further along. The largest slot is 19 + 12 = 31, and one
			// subtraction of 20 gives 11, so a single wrap is enough.
			int rotSlot = rotCounter + i * 4;
			if (rotSlot >= rotArray.Length)
			{
			    rotSlot -= rotArray.Length;
			}
			bone[i].transform.Rotate(bone[i].transform.forward * rotArray[rotSlot] * rotScale);
		}
		// Bones 1 and 2 ping-pong between -1 and 1 at 30 and 39 units per second, starting in
		// opposite phase, and are pushed along their forward axis by up to 0.25 and 0.3.
		for (int i = 0; i < 2; i++)
		{
		    int movedBone = i + 1;
		    boneMove[i] += Time.deltaTime * boneMoveSpeed[i] * boneDir[i];
		    if (boneDir[i] == 1)
		    {
		        if (boneMove[i] >= 1f)
		        {
		            boneMove[i] = 1;
		            boneDir[i] = -1;
		        }
		    }
		    else if (boneDir[i] == -1)
		    {
		        if (boneMove[i] <= -1f)
		        {
		            boneMove[i] = -1;
		            boneDir[i] = 1;
		        }
		    }
		    bone[movedBone].transform.position += bone[movedBone].transform.forward * boneMove[i] * boneMoveScale[i];
		}
		// Damage applies only once fully faded in (state 0).
		if (state == 0 && attackPower > 0)
		{
			damageCounter += Time.deltaTime;
			if (damageCounter >= damageInterval)
			{
				damageCounter = 0;
				damage();
			}
		}
		if (state == 1 && alpha < 1)
		{
		    // Fade-in takes about 0.15 s; fade-out takes about 0.29 s.
		    alpha += Time.deltaTime * 6.5f;
		    if (alpha >= 1)
		    {
		        alpha = 1;
		        state = 0;
		    }
		    displayAlpha();
		}
		if (state == 2 && alpha > 0)
		{
		    alpha -= Time.deltaTime * 3.5f;
		    if (alpha <= 0)
		    {
		        alpha = 0;
		        (GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main)) as SCR_main).destroyObj(gameObject);
		    }
		    displayAlpha();
		}
		// The twist advances one slot per call, not per second, and freezes while the game is
		// paused.
		if (Time.timeScale > 0)
		{
			rotCounter += 1;
		}
		if (rotCounter == rotArray.Length)
		{
			rotCounter = 0;
		}
	}
	
	private void displayAlpha ()
	{
		for (int i = 0; i < 2; i++)
		{
			// The mesh needs at least two materials, each with its own colour and share of the
			// opacity.
			mesh.renderer.materials[i].SetColor("_TintColor", new Color(colour[i].x, colour[i].y, colour[i].z, alpha * alphaMult[i] * 0.5f));
		}
	}
	
	private void damage ()
	{
		// The hit is passed the owner's position flattened to y = 0.
		if (target)
		{
		    (target.GetComponent(typeof(SCR_enemy)) as SCR_enemy).hit(attackPower, 2, new Vector3(mother.transform.position.x, 0, mother.transform.position.z), 5, mother, 0);
		}
	}

	public void kill ()
	{
		if (state <= 1)
		{
			// Also stops the spark emitter at the target end.
			state = 2;
			(transform.Find("BONE_3/spark").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).emit = false;
		}
	}
}
