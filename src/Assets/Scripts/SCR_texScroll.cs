/*
 * Scrolls the renderer's main texture. Awake sets its tiling from texScale, and Update adds
 * texSpeed times frame time to each axis offset, caps each step at ±1 and wraps the offset into
 * (-1, 1).
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_texScroll : MonoBehaviour
{
	public Vector2 texScale;
	
	public float[] texSpeed;
	
	private float[] texScroll;
	
	public SCR_texScroll()
	{
		texScroll = new float[2];
	}
	
	public virtual void Awake()
	{
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", texScale);
	}
	
	public virtual void Update()
	{
		int axis = 0;
		while (axis < 2)
		{
			if (texSpeed[axis] != 0)
			{
				float step = Time.deltaTime * texSpeed[axis];
				if (!(step <= 1f))
				{
					step = 1f;
				}
				if (!(step >= -1f))
				{
					step = -1f;
				}
				texScroll[axis] = texScroll[axis] + step;
				if (!(texScroll[axis] < 1f))
				{
					texScroll[axis] = texScroll[axis] - 1f;
				}
				if (!(texScroll[axis] > -1f))
				{
					texScroll[axis] = texScroll[axis] + 1f;
				}
			}
			axis++;
		}
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(texScroll[0], texScroll[1]));
	}
}
