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
		int num = 0;
		while (num < 2)
		{
			if (texSpeed[num] != 0)
			{
				float num2 = Time.deltaTime * texSpeed[num];
				if (!(num2 <= 1f))
				{
					num2 = 1f;
				}
				if (!(num2 >= -1f))
				{
					num2 = -1f;
				}
				texScroll[num] = texScroll[num] + num2;
				if (!(texScroll[num] < 1f))
				{
					texScroll[num] = texScroll[num] - 1f;
				}
				if (!(texScroll[num] > -1f))
				{
					texScroll[num] = texScroll[num] + 1f;
				}
			}
			num++;
		}
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(texScroll[0], texScroll[1]));
	}
}
