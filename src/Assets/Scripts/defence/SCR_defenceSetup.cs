/*
 * Holds a defence texture, material and spawn-effect object as public fields, with no logic of its
 * own.
 */
using UnityEngine;

[System.Serializable]
public class SCR_defenceSetup : MonoBehaviour
{
	public Texture defenceTex;
	public Material defenceMat;
	
	public GameObject spawnEffectObj;

	public virtual void  Main () {}
}
