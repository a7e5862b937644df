using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SCR_soundStack : MonoBehaviour
{
	private int soundTotal;

	private int soundCurrent;

	public virtual void Awake()
	{
		soundTotal = base.transform.childCount;
	}

	public virtual void playSound(int com)
	{
		int index = 0;
		Transform child = default(Transform);
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(base.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			if (index == soundCurrent)
			{
				((SCR_sound)child.GetComponent(typeof(SCR_sound))).playSound(com);
				UnityRuntimeServices.Update(enumerator, child);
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
		Transform child = default(Transform);
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(base.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			if (index == soundCurrent)
			{
				((SCR_sound)child.GetComponent(typeof(SCR_sound))).playRandom();
				UnityRuntimeServices.Update(enumerator, child);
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
		Transform child = default(Transform);
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(base.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			if (index == soundCurrent)
			{
				((SCR_sound)child.GetComponent(typeof(SCR_sound))).playRandomDist(xx);
				UnityRuntimeServices.Update(enumerator, child);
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
		Transform child = default(Transform);
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(base.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			((SCR_sound)child.GetComponent(typeof(SCR_sound))).setVolMult(com);
			UnityRuntimeServices.Update(enumerator, child);
		}
	}

	public virtual void playDist(int com, float xx)
	{
		int index = 0;
		Transform child = default(Transform);
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(base.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			if (index == soundCurrent)
			{
				((SCR_sound)child.GetComponent(typeof(SCR_sound))).playDist(com, xx);
				UnityRuntimeServices.Update(enumerator, child);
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
		Transform child = default(Transform);
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(base.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			((SCR_sound)child.GetComponent(typeof(SCR_sound))).fadeOut(fs);
			UnityRuntimeServices.Update(enumerator, child);
		}
	}

	public virtual void Main()
	{
	}
}
