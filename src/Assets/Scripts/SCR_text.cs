/*
 * Drives one GUIText label and an optional child "shadow" copy. startUp sets the text, alignment,
 * position or follow target, colour, lifetime and effects from a style code and a link code.
 * Update then moves the label, follows its target, counts down its life, pulses, flashes and
 * shrinks it. Alpha moves toward alphaTarget in steps scaled by SCR_main's counterMult; kill sets
 * the target to 0, and reaching 0 hands the object to SCR_main.destroyObj. startUp must run before
 * Update uses the shadow, colours and scale it sets.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_text : MonoBehaviour
{
	private int counterMult;
	
	private bool hasShadow;
	
	private Transform shadow;
	
	private GameObject cam;
	
	private Vector3 posOffset;
	
	private Transform targetObj;
	
	private float lifeCounter;
	
	private float lifeLimit;
	
	private int state;
	
	private int style;
	
	private float scale;
	
	private float scaleTarget;
	
	private bool scaler;
	
	private Vector2 scaleBase;
	
	private Vector2 scaleDefault;
	
	private float alpha;
	
	private float alphaTarget;
	
	private float alphaSpeed;
	
	private Vector3 speed;
	
	private bool mover;
	
	public int link;
	
	private Color colour;
	
	private Color colourShadow;
	
	private bool fader;
	
	private float fadeMult;
	
	private bool fadeRising;
	
	private int flashTotal;
	
	private int flashCounter;
	
	private bool flashOn;
	
	/// <summary>
	/// alpha starts at 0, so every label fades in toward alphaTarget 1.
	/// </summary>
	public SCR_text()
	{
		scale = 1f;
		scaleTarget = 1f;
		alphaTarget = 1f;
		alphaSpeed = 0.055f;
		fadeRising = true;
	}
	
	public virtual void Awake()
	{
		cam = GameObject.FindWithTag("MainCamera");
	}
	
	public virtual void startUp(string txt, Vector2 pOffset, Vector2 mSpeed, Transform tObj, Vector2 size, string align, Color c, Color cShadow, float lLimit, int st, int linkage)
	{
		style = st;
		scaleBase = size;
		// Styles 10 and up use the shadow child. Style 11 also starts at 1.85 scale, shrinks to 1
		// and then flashes three times.
		if (style >= 10)
		{
			hasShadow = true;
			if (style == 11)
			{
				scaler = true;
				scale = 1.85f;
			}
		}
		GetComponent<GUIText>().text = txt;
		if (hasShadow)
		{
			shadow = transform.Find("shadow");
			shadow.GetComponent<GUIText>().text = txt;
		}
		posOffset = new Vector3(pOffset.x, pOffset.y, 0f);
		speed = new Vector3(mSpeed.x, mSpeed.y, 0f);
		if (speed != Vector3.zero)
		{
			mover = true;
		}
		lifeLimit = lLimit;
		if (align == "left")
		{
			GetComponent<GUIText>().alignment = TextAlignment.Left;
			GetComponent<GUIText>().anchor = TextAnchor.MiddleLeft;
			if (hasShadow)
			{
				shadow.GetComponent<GUIText>().alignment = TextAlignment.Left;
				shadow.GetComponent<GUIText>().anchor = TextAnchor.MiddleLeft;
			}
		}
		if (align == "upper left")
		{
			GetComponent<GUIText>().alignment = TextAlignment.Left;
			GetComponent<GUIText>().anchor = TextAnchor.UpperLeft;
			if (hasShadow)
			{
				shadow.GetComponent<GUIText>().alignment = TextAlignment.Left;
				shadow.GetComponent<GUIText>().anchor = TextAnchor.UpperLeft;
			}
		}
		if (align == "right")
		{
			GetComponent<GUIText>().alignment = TextAlignment.Right;
			GetComponent<GUIText>().anchor = TextAnchor.MiddleRight;
			if (hasShadow)
			{
				shadow.GetComponent<GUIText>().alignment = TextAlignment.Right;
				shadow.GetComponent<GUIText>().anchor = TextAnchor.MiddleRight;
			}
		}
		if (align == "middle lower")
		{
			GetComponent<GUIText>().anchor = TextAnchor.LowerCenter;
			if (hasShadow)
			{
				shadow.GetComponent<GUIText>().anchor = TextAnchor.LowerCenter;
			}
		}
		// Link codes change behaviour: 300 pulses the alpha, 200 fades slowly, 100 with a target
		// fades fast, and 10 without a target moves to z -25.
		link = linkage;
		if (link == 300)
		{
			fader = true;
		}
		if (link == 200)
		{
			alphaSpeed = 0.004f;
		}
		if (tObj != null)
		{
			targetObj = tObj;
			if (link == 100)
			{
				alphaSpeed = 0.15f;
			}
		}
		else
		{
			if (link == 10)
			{
				posOffset.z = -25f;
			}
			transform.position = posOffset;
		}
		if (hasShadow)
		{
			// Example: size.y 0.1 drops the shadow by 0.013.
			shadow.transform.localPosition = new Vector3(0f, size.y * -0.13f, posOffset.z - 1f);
		}
		// setScale must run before updateAlpha because it loads counterMult; with counterMult at 0
		// the alpha would never move.
		setScale();
		colour = c;
		colourShadow = cShadow;
		updateAlpha();
	}
	
	public virtual void setScale()
	{
		GameObject main = GameObject.FindWithTag("Main");
		counterMult = ((SCR_main)main.GetComponent(typeof(SCR_main))).counterMult;
		float aspectShrink = ((SCR_main)main.GetComponent(typeof(SCR_main))).aspectShrink;
		scaleDefault = new Vector2(scaleBase.x * aspectShrink, scaleBase.y);
		displayScale();
	}
	
	public virtual void Update()
	{
		if (alpha != alphaTarget)
		{
			updateAlpha();
		}
		if (mover)
		{
			transform.position = transform.position + speed * Time.deltaTime;
		}
		// State 5 marks a label that is already fading out; a lifeLimit of 0 or less means it has
		// no timeout.
		if (state < 5 && !(lifeLimit <= 0f))
		{
			lifeCounter += Time.deltaTime;
			if (!(lifeCounter < lifeLimit))
			{
				kill();
			}
		}
		if (targetObj)
		{
			updatePos();
		}
		if (fader)
		{
			updateFade();
		}
		if (flashTotal > 0)
		{
			updateFlash();
		}
		if (scaler)
		{
			// Example: with counterMult 1, going from 1.85 to 1 at 0.085 per frame takes 10
			// frames.
			scale = Mathf.MoveTowards(scale, scaleTarget, 0.085f * counterMult);
			displayScale();
			if (scale == scaleTarget)
			{
				scaler = false;
				startFlash(3);
			}
		}
	}
	
	public virtual void updatePos()
	{
		// Follows the target at a fixed z of -5, or 7 for style 2.
		Vector3 position = targetObj.transform.position + new Vector3(posOffset.x, posOffset.y, 0f);
		position.z = -5;
		if (style == 2)
		{
			position.z = 7f;
		}
		transform.position = position;
	}
	
	private void displayScale()
	{
		transform.localScale = new Vector3(scaleDefault.x * scale, scaleDefault.y * scale, 1f);
	}
	
	private void updateAlpha()
	{
		// Once alpha reaches a target of 0, the object is destroyed instead of drawn.
		alpha = Mathf.MoveTowards(alpha, alphaTarget, alphaSpeed * counterMult);
		if (alpha == alphaTarget && alphaTarget == 0)
		{
			((SCR_main)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_main))).destroyObj(gameObject);
		}
		else
		{
			displayAlpha();
		}
	}
	
	private void displayAlpha()
	{
		float shownAlpha = alpha;
		if (fader)
		{
			// fadeMult changes only the alpha that is drawn, not the stored one.
			shownAlpha *= fadeMult;
		}
		if (!flashOn)
		{
			GetComponent<GUIText>().material.SetColor("_Color", new Color(colour.r, colour.g, colour.b, shownAlpha));
		}
		else
		{
			GetComponent<GUIText>().material.SetColor("_Color", new Color(1f, 1f, 1f, shownAlpha));
		}
		if (hasShadow)
		{
			// The shadow is drawn at 60% of the text's alpha.
			shadow.GetComponent<GUIText>().material.SetColor("_Color", new Color(colourShadow.r, colourShadow.g, colourShadow.b, shownAlpha * 0.6f));
		}
	}
	
	private void updateFade()
	{
		// fadeMult swings between 0.4 and 1 at 2 per second, about 0.3 s each way; its first rise
		// starts from 0.
		float fadeSpeed = 2f;
		if (fadeRising)
		{
			fadeMult += Time.deltaTime * fadeSpeed;
			if (!(fadeMult < 1f))
			{
				fadeMult = 1f;
				fadeRising = false;
			}
		}
		else
		{
			fadeMult -= Time.deltaTime * fadeSpeed;
			if (!(fadeMult > 0.4f))
			{
				fadeMult = 0.4f;
				fadeRising = true;
			}
		}
		updateAlpha();
	}
	
	private void startFlash(int ft)
	{
		flashTotal = ft;
		flashOn = true;
		displayAlpha();
	}
	
	private void updateFlash()
	{
		// Each toggle needs 4 counterMult units. flashTotal drops only on turn-off, so
		// startFlash(3) gives three full flashes and ends with flashOn false.
		flashCounter += counterMult;
		if (flashCounter >= 4)
		{
			flashCounter -= 4;
			flashOn = !flashOn;
			if (!flashOn)
			{
				flashTotal--;
			}
			displayAlpha();
		}
	}
	
	public virtual void updateText(string str)
	{
		GetComponent<GUIText>().text = str;
		if (hasShadow)
		{
			shadow.GetComponent<GUIText>().text = str;
		}
	}
	
	public virtual void updateColour(string c)
	{
		// Element 0 is taken as the text colour and element 1 as the shadow colour.
		Color[] textColour = ((SCR_gui)GameObject.FindWithTag("Main").GetComponent(typeof(SCR_gui))).getTextColour(c);
		colour = textColour[0];
		colourShadow = textColour[1];
		updateAlpha();
	}
	
	public virtual void alterScale(Vector2 newScale)
	{
		// Replaces the aspect-adjusted size; a later setScale call would restore it.
		scaleDefault = newScale;
		displayScale();
	}
	
	public virtual void kill()
	{
		// Only the first call has effect. Style 5 fades out slower than the others.
		if (state < 5)
		{
			state = 5;
			alphaTarget = 0;
			if (style == 5)
			{
				alphaSpeed = 0.01f;
			}
		}
	}
	
	public virtual void showText(bool com)
	{
		// Changes only whether the label is drawn; Update keeps running.
		GetComponent<GUIText>().enabled = com;
		if (hasShadow)
		{
			shadow.GetComponent<GUIText>().enabled = com;
		}
	}
}
