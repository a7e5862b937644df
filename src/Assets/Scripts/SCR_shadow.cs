/*
 * Keeps a flat shadow under a moving position and fades it in and out. startUp sets the ray layer
 * mask and the scale. updatePos then places the shadow either at the stored height or, while
 * search is on, on the surface found by a downward ray. fadeIn and fadeOut set a target alpha that
 * Update approaches each frame. A shadow that reaches zero alpha after fadeOut asks SCR_main to
 * destroy it.
 */
using UnityEngine;

[System.Serializable]
public class SCR_shadow : MonoBehaviour
{
	private int layermask;
	private float scaleDefault;
	private float yOffset = 0.01f;
	private float height;
	private bool searchOn;
	private float alpha = 1;
	private float alphaTarget = 1;
	private float alphaSpeed = 1;
	
	public virtual void startUp(float sc)
	{
		// 256 is 1 shifted left by 8, so the ray only hits colliders on layer 8.
		layermask = 256;
		scaleDefault = sc;
		displayScale();
	}
	
	public virtual void Update()
	{
		if (alpha != alphaTarget)
		{
			updateAlpha();	
		}
	}
	
	/// <summary>
	/// pos.x maps to world X and pos.y maps to world Z.
	/// </summary>
	public virtual void updatePos(Vector2 pos)
	{
		if (searchOn == false)
		{
		transform.position = new Vector3(pos.x, height+yOffset, pos.y);
		} else {
			updateSearch(pos);	
		}
	}
	
	public virtual void setSearch(bool com)
	{
		searchOn = com;
	}
	
	private void updateSearch(Vector2 pos)
	{
		var hit = new RaycastHit();
		// The ray starts at height 50 and points down. On a miss, both height and position keep
		// their previous values.
		if (Physics.Raycast(new Vector3(pos.x, 50, pos.y), -Vector3.up, out hit, Mathf.Infinity, layermask))
	    {	
			height = hit.point.y;
			transform.position = new Vector3(pos.x, height+yOffset, pos.y);
		}
	}
	
	private void updateAlpha()
	{
		alpha = Mathf.MoveTowards(alpha, alphaTarget, Time.deltaTime*alphaSpeed);
		
		// Once alpha equals its target of 0, Update stops calling this method, so destroyObj is
		// requested only once.
		if (alphaTarget == 0 && alpha == 0)
		{
			((SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(gameObject);
		}
		
		updateDisplay();
	}
	
	private void displayScale()
	{
		transform.localScale = new Vector3(scaleDefault,1,scaleDefault);
	}
	
	public virtual void fadeIn()
	{
		alphaTarget = 1;
		alpha = 0;
		updateDisplay();
	
	}
	
	public virtual void fadeOut()
	{
		alphaTarget = 0;	
	}
	
	private void updateDisplay()
	{
		// The tint alpha is half of alpha, so a fully visible shadow renders at 0.5.
		renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,alpha*0.5f));	
	}
	
	public virtual void kill()
	{
		Destroy(gameObject);	
	}
}
