/*
 * Produces a decaying random shake that other code reads from shakeOffset. shake starts a shake,
 * or restarts it only if the new amount is stronger. While shakeAmount counts down at one per
 * second, updateShake picks a new target direction about 17.5 times per second. Every frame,
 * Update eases shakeCurrent toward that target. A temporary GameObject, shakeDir, holds the
 * rotating direction and is destroyed when the shake ends or kill is called.
 */
using UnityEngine;

[System.Serializable]
public class SCR_shaker : MonoBehaviour
{
	private GameObject shakeDir;
	public Vector3 shakeOffset;
	public float shakeScale;
	private Vector3 shakeCurrent;
	private Vector3 shakeTarget;
	private float shakeAmount;
	private float shakeCounter;
	private float shakeSpeed;
	
	public virtual void Update(){
		if (shakeAmount > 0)
		{
			updateShake();	
		}
		
		// With shakeAmount at 0 the factor is 0.5, so the offset halves its gap to the target each
		// frame and settles back to zero. Stronger shakes close the gap faster.
		shakeCurrent += (shakeTarget - shakeCurrent) * (Time.deltaTime * shakeAmount * 3 + 0.5f);
		shakeOffset = shakeCurrent * shakeScale;
	}
	
	private void updateShake()
	{
		shakeCounter += Time.deltaTime * 17.5f;
		
		// Subtracting 1 instead of resetting to 0 keeps the leftover fraction, so the retarget
		// rate stays near 17.5 per second.
		if (shakeCounter >= 1)
		{
			shakeCounter--;
			newShake();	
		}
		
		shakeAmount -= Time.deltaTime;
		
		if (shakeAmount <= 0)
		{
			shakeAmount = 0;
			shakeTarget = Vector3.zero;
			shakeCurrent = Vector3.zero;
			shakeOffset = Vector3.zero;
			Destroy(shakeDir);
		}
	}
	
	private void newShake()
	{	
		
		if (shakeDir == null)
		{
		shakeDir = new GameObject("shakeDir");	
		float r = Random.Range(0f, 360f);
		shakeDir.transform.Rotate(shakeDir.transform.up * r);
		}
		
		// Turning by 140–220 degrees makes each new target point roughly opposite the previous
		// one, which gives a back-and-forth jolt. The target's length equals the remaining
		// shakeAmount, so the swings shrink as the shake decays.
		float rr = Random.Range(140f, 220f);
		shakeDir.transform.Rotate(shakeDir.transform.up * rr);
	
		shakeTarget = shakeDir.transform.forward * shakeAmount;
	}
	
	public virtual void shake(float sAmount)
	{
		if (sAmount > shakeAmount)
		{
			shakeAmount = sAmount;
			newShake();
		}
	}
	
	public virtual void kill()
	{
		if (shakeDir) Destroy(shakeDir);
		shakeAmount = 0;
	}
}
