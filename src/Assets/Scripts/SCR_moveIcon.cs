/*
 * Fades and scales a ground icon toward targets set by appear. Each array holds current value,
 * target and per-second speed, and scale also holds a base size of 10 on iOS or 5.5 otherwise;
 * Update eases each current value toward its target and redraws it.
 */
using UnityEngine;

[System.Serializable]
public class SCR_moveIcon : MonoBehaviour
{
	
private bool alive = true;
private float[] alpha = new float[3];
private float[] scale = new float[4];


public virtual void Awake()
{
alpha = new float[]{0, 0, 6};
scale = new float[]{0, 0, 1, 0};

if(((SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).iOS)
scale[3] = 10.0f;
else	scale[3] = 5.5f;

	appear(false);

// Snapping current scale to the hidden target makes the icon start at 0.4 without animating.
scale[0] = scale[1];
displayAlpha();
displayScale();
}



public virtual void Update()
{
	if(alpha[0] != alpha[1])
	{
		alpha[0] = Mathf.MoveTowards(alpha[0], alpha[1], alpha[2] * Time.deltaTime);
		displayAlpha();
	}
	
	if(scale[0] != scale[1])
	{
		scale[0] = Mathf.MoveTowards(scale[0], scale[1], scale[2] * Time.deltaTime);
		displayScale();
	}
}

public virtual void appear(bool com)
{
	if(com != alive)
	{
		alive = com;
	
		if(com)
		{
			alpha[1] = 1.0f;
			scale[1] = 1.0f;
		}
		else
		{
			alpha[1] = 0;
			scale[1] = 0.4f;
		}
	}
}


private void displayAlpha()
{
renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, alpha[0] * 0.5f));
}

private void displayScale()
{
// With current 0.4, target 1 and base 10, the icon is 4 units wide.
float size = scale[0] * scale[1] * scale[3];

transform.localScale = new Vector3(size, 1.0f, size);
}



public virtual void updatePos(Vector2 newPos)
{
transform.position = new Vector3(newPos.x, 0.035f, newPos.y);
}
}
