/*
 * Shows a dialogue box that closes either after a set time or on touch. startUp loads up to four
 * lines and settings for an id from SCR_script. Update then grows the box, lays out its text,
 * holds it, and shrinks it away. When it fades out, it either opens the box for id + 1 at the same
 * position or reports the id finished to SCR_gui, so a sequence of boxes chains itself. Grow and
 * shrink steps are taken per frame and scaled by counterMult.
 */
using UnityEngine;
[System.Serializable]

public class SCR_textBox : MonoBehaviour
{
	private GameObject main;
	private int counterMult;
	private Vector3 colour;
	private Vector3 colourTarget;
	private Vector3[] colourArray = new Vector3[2];
	/// <summary>
	/// 0 grows in, 1 shows the text and waits, 2 shrinks out and destroys the object.
	/// </summary>
	private int state;
	private float stateCounter;
	private Vector2 pos;
	private Vector2 scaleBase;
	private Vector2 scaleDefault;
	private float scale = 0.1f;
	private float alpha;
	private string[] str;
	private GameObject[] text;
	private bool textOn;
	private int lineTotal = 4;
	/// <summary>
	/// Seconds to stay open before closing by itself; 0 means the box waits for touched().
	/// </summary>
	private float lifespan;
	private bool hasNext;
	private int id;
	
	public void startUp (int com, Vector2 p)
	{
	    id = com;
		pos = p;
		main = GameObject.FindWithTag("Main");
		counterMult = (main.GetComponent(typeof(SCR_main)) as SCR_main).counterMult;
		colourArray = new Vector3[] {new Vector3(0.388f, 0.31f, 0.204f), new Vector3(0.859f, 0.643f, 0.369f)};
		colourTarget = colourArray[0];
		colour = colourArray[1];
		str = (main.GetComponent(typeof(SCR_script)) as SCR_script).getTextBox(com);
		var data = (main.GetComponent(typeof(SCR_script)) as SCR_script).getTextBoxData(com);
		// data[0] is the lifespan, data[1] > 0 marks a following box, and data[2] picks the sound,
		// played as menu sound index + 4.
		lifespan = data[0];
		if (data[1] > 0)
		{
		    hasNext = true;
		}
		// The line array is read at indices 0 to 3. Only trailing empty lines are dropped, so a
		// blank line before a non-empty one still counts.
		if (str[3] == string.Empty)
		{
		    lineTotal = 3;
		    if (str[2] == string.Empty)
		    {
		        lineTotal = 2;
		        if (str[1] == string.Empty)
		        {
		            lineTotal = 1;
		        }
		    }
		}
		scaleBase.x = 520;
		// Each extra line adds 53 to the height. For example, three lines give 100 + 2 * 53 = 206
		// before resMult is applied.
		scaleBase.y = 100 + (lineTotal - 1) * 53;
		this.displayAlpha();
		this.setScale();
		int soundIndex = (int)data[2];
		(main.GetComponent(typeof(SCR_main)) as SCR_main).playMenuSound(soundIndex + 4);
	}
	
	public void setScale()
	{
		float w = Screen.width;
		float h = Screen.height;
		float m = (main.GetComponent(typeof(SCR_main)) as SCR_main).resMult;
		scaleDefault = scaleBase * m;
		displayScale();
	}
	
	public void Update ()
	{
		if (state == 0)
		{
			scale = Mathf.MoveTowards(scale, 1, 0.10f * counterMult);
			alpha = Mathf.MoveTowards(alpha, 1, 0.15f * counterMult);
			colour = Vector3.Lerp(colour, colourTarget, 0.10f * counterMult);
			// MoveTowards lands exactly on its target, so this equality holds after 9 frames at
			// counterMult 1 (0.1 to 1 in steps of 0.1).
			if (scale == 1)
			{
				colour = colourTarget;
				alpha = 1;
				createText();
				state = 1;
			}
			displayAlpha();
			displayScale();
		}
		if (state == 1)
		{
		    if (lifespan > 0)
		    {
		        stateCounter += Time.deltaTime;
		        if (stateCounter >= lifespan)
		        {
		            kill();
		        }
		    }
		}
		if (state == 2)
		{
			scale = Mathf.MoveTowards(scale, 0, 0.055f * counterMult);
			alpha = Mathf.MoveTowards(alpha, 0, 0.10f * counterMult);
			colour = Vector3.Lerp(colour, colourTarget, 0.20f * counterMult);
			// Alpha drops from 1 in 10 frames while scale needs about 19, so alpha decides when
			// the exit ends.
			if (alpha == 0)
			{
                if (hasNext)
                {
                    (main.GetComponent(typeof(SCR_gui)) as SCR_gui).createTextBox(id + 1, pos);
                } else {
                    (main.GetComponent(typeof(SCR_gui)) as SCR_gui).textBoxFinished(id);
                }
                (main.GetComponent(typeof(SCR_main)) as SCR_main).destroyObj(gameObject);
			}
			displayAlpha();
			displayScale();
		}
	}
	
	private void createText ()
	{
		text = new GameObject[lineTotal];
		float currentY = 0;
		float s = -0.054f;
		float offsetY = 0.006f;
		
		// Centres the block on 0. With four lines the first sits at 0.081 and each next line steps
		// down by 0.054, before the 0.006 offset; a single line stays at 0.
		if (lineTotal == 4)
		{
		    currentY = s * -1.5f;
		}
		if (lineTotal == 3)
		{
		    currentY = s * -1;
		}
		if (lineTotal == 2)
		{
		    currentY = s * -0.5f;
		}
		for (int i = 0; i < lineTotal; i++)
		{
		    text[i] = (main.GetComponent(typeof(SCR_gui)) as SCR_gui).createText(str[i], new Vector2(0, currentY + offsetY), new Vector2(0, 0), transform, new Vector2(0.1f, 0.1f), "middle", "white", 0, 0, 100);
		    (text[i].GetComponent(typeof(SCR_text)) as SCR_text).updatePos();
		    currentY += s;
		}
		textOn = true;
	}
	
	private void displayAlpha ()
	{
		guiTexture.color = new Color(colour.x, colour.y, colour.z, alpha * 0.5f);
	}
	
	private void displayScale ()
	{
		// Only the height follows scale, so the box opens and closes vertically around its centre.
		guiTexture.pixelInset = new Rect(scaleDefault.x * -0.5f, scaleDefault.y * -0.5f * scale, scaleDefault.x, scaleDefault.y * scale);
	}
	
	public void kill ()
	{
		// Runs once. Text children exist only after createText, so a kill during the grow phase
		// skips them.
		if (state < 2)
		{
			state = 2;
			if (textOn)
			{
				for (int i = 0; i < text.Length; i++)
				{
				    (text[i].GetComponent(typeof(SCR_text)) as SCR_text).kill();
				}
			}
		}
	}
	
	public void touched ()
	{
		if (state == 1 && lifespan == 0)
		{
			// Flashes the bright colour, which state 2 then lerps back toward the dark target.
			colour = colourArray[1];
			kill();
		}
	}
}
