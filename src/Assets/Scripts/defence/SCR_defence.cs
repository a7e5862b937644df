/*
 * Plain data component holding an alive flag that starts true, a radius, a vertical middle and a
 * position.
 */
using UnityEngine;

[System.Serializable]
public class SCR_defence : MonoBehaviour
{
	public bool alive = true;
	public float radius;
	public float yMiddle;
	public Vector3 pos;
	
	public virtual void  Main () {}
}
