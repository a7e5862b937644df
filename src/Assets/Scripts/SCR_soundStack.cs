/*
 * Plays the SCR_sound components on this object's children in turn. Each play call forwards its
 * arguments to the child at position soundCurrent, then advances that shared cursor and wraps it
 * to zero after the last child. Volume and fade calls go to every child and leave the cursor
 * unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_soundStack : MonoBehaviour
{
	/// <summary>
	/// Child count is read once in Awake, and the play methods wrap the cursor against this stored
	/// value rather than the live count.
	/// </summary>
	private int soundTotal;

	private int soundCurrent;

	public virtual void Awake()
	{
		soundTotal = base.transform.childCount;
	}

	public virtual void playSound(int com)
	{
		// The loop counts children in transform order so that only the one at soundCurrent is
		// played. With three children, successive calls hit children 0, 1, 2, then 0 again.
		int index = 0;
		foreach (Transform child in base.transform)
		{
			if (index == soundCurrent)
			{
				((SCR_sound)child.GetComponent(typeof(SCR_sound))).playSound(com);
			}
			index++;
		}
		soundCurrent++;
		if (soundCurrent == soundTotal)
		{
			soundCurrent = 0;
		}
	}

	public virtual void playRandom()
	{
		int index = 0;
		foreach (Transform child in base.transform)
		{
			if (index == soundCurrent)
			{
				((SCR_sound)child.GetComponent(typeof(SCR_sound))).playRandom();
			}
			index++;
		}
		soundCurrent++;
		if (soundCurrent == soundTotal)
		{
			soundCurrent = 0;
		}
	}

	public virtual void playRandomDist(float xx)
	{
		int index = 0;
		foreach (Transform child in base.transform)
		{
			if (index == soundCurrent)
			{
				((SCR_sound)child.GetComponent(typeof(SCR_sound))).playRandomDist(xx);
			}
			index++;
		}
		soundCurrent++;
		if (soundCurrent == soundTotal)
		{
			soundCurrent = 0;
		}
	}

	public virtual void setVolMult(float com)
	{
		// Applied to every child, not round-robin.
		foreach (Transform child in base.transform)
		{
			((SCR_sound)child.GetComponent(typeof(SCR_sound))).setVolMult(com);
		}
	}

	public virtual void playDist(int com, float xx)
	{
		int index = 0;
		foreach (Transform child in base.transform)
		{
			if (index == soundCurrent)
			{
				((SCR_sound)child.GetComponent(typeof(SCR_sound))).playDist(com, xx);
			}
			index++;
		}
		soundCurrent++;
		if (soundCurrent == soundTotal)
		{
			soundCurrent = 0;
		}
	}

	public virtual void fadeOut(float fs)
	{
		foreach (Transform child in base.transform)
		{
			((SCR_sound)child.GetComponent(typeof(SCR_sound))).fadeOut(fs);
		}
	}
}
