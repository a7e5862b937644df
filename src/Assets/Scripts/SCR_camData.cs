using UnityEngine;
using System.Collections.Generic;

public class SCR_camData : MonoBehaviour
{
	private bool cullOn;	//Cull renderers out of view?
	private bool camDynamic;	//A dynamic camera is showing instead
	private List<Renderer> culled = new List<Renderer>();	//Renderers switched off by culling
	
	public void startUp(bool c)
	{
		cullOn = c;
	}
	
	/// <summary>
	/// lim holds the lowest and highest visible x. Only renderers hidden here are turned back on,
	/// so ones disabled elsewhere stay off.
	/// </summary>
	public void updateCullLimit(float[] lim)
	{
		if(!cullOn || camDynamic) return;
		
		foreach(Renderer r in FindObjectsOfType(typeof(Renderer)))
		{
			if(r.transform.IsChildOf(transform)) continue;	//Never hide the camera's own objects
			
			float x = r.transform.position.x;
			bool outside = x < lim[0] || x > lim[1];
			if(outside && r.enabled)
			{
				r.enabled = false;
				culled.Add(r);
			}
			if(!outside && culled.Remove(r)) r.enabled = true;
		}
	}
	
	public void setCamDynamic(bool on)
	{
		camDynamic = on;
		if(on) showCulled();
	}
	
	private void showCulled()
	{
		// Destroyed renderers test false and are skipped.
		foreach(Renderer r in culled) if(r) r.enabled = true;
		culled.Clear();
	}
}
