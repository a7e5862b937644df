/*
 * Runs the title screen. Awake places the camera, spawns the background layers, and starts the
 * flash and music. Update then steps through a short timed intro that drops in the logo and a
 * start prompt. Once the prompt is up, a click moves to scene 2; if saved progress exists and no
 * click comes within 10 seconds, it moves to scene 6 instead. The camera spins slowly throughout,
 * and the logo, parented to it, stays in view.
 */
using UnityEngine;
[System.Serializable]

public class SCR_title : MonoBehaviour
{
	public GameObject titleObj;
	public GameObject[] bgObj;
	public Texture[] bgTex;
	private GameObject main;
	private GameObject cam;
	private GameObject title;
	private float titleAlpha;
	private Vector2 titleScaleDefault;
	private float titleScale = 1.25f;
	private int state = 1;
	private float stateCounter;
	private float csCounter;
	private bool canViewCS;
	private bool canClick = true;

	public void Awake ()
	{
		main = GameObject.FindWithTag("Main");
		cam = GameObject.FindWithTag("MainCamera");
		if ((main.GetComponent(typeof(SCR_main)) as SCR_main).progress > 0)
		{
		    canViewCS = true;
		}
		cam.transform.position = new Vector3(0, 4, 0);
		cam.transform.localEulerAngles = new Vector3(0, 0, 0);
		// The layout arrays hold four entries, so bgObj may have at most four, with bgTex at least
		// as long, and index 2 gets a fixed tint.
		Vector2[] scaleArray = new Vector2[bgObj.Length];
		Vector3[] posArray = new Vector3[bgObj.Length];
		Quaternion[] rotArray = new Quaternion[bgObj.Length];
		scaleArray = new Vector2[]{new Vector2(5, 1), new Vector2(6, 1), new Vector2(1, 1), new Vector2(8, 8)};
        posArray = new Vector3[]{Vector3.zero, new Vector3(0, -0.5f, 0), new Vector3(0, 0.1f, 0), Vector3.zero};
        rotArray = new Quaternion[]{Quaternion.Euler(270, 0, 0), Quaternion.Euler(270, 0, 0), Quaternion.Euler(270, 0, 0), new Quaternion(0, 0, 0, 0)};
		for (int i = 0; i < bgObj.Length; i++)
		{
		    var obj = Instantiate(bgObj[i], posArray[i], rotArray[i]) as GameObject;
		    obj.renderer.material.mainTexture = bgTex[i];
		    obj.renderer.material.SetTextureScale("_MainTex", scaleArray[i]);
		    if (i == 2)
		    {
		        obj.renderer.material.SetColor("_TintColor", new Color(0.0431f, 0.0392f, 0.0392f, 0.5f));
		    }
		}
		titleScaleDefault.x = 6.1f;
		// Keeps the logo at a 4:1 width-to-depth ratio, 6.1 by 1.525.
		titleScaleDefault.y = titleScaleDefault.x * 0.25f;
		(main.GetComponent(typeof(SCR_gui)) as SCR_gui).createScreenFlash(11);
		(main.GetComponent(typeof(SCR_main)) as SCR_main).playMusic(0);
	}
	
	public void Update ()
	{
		if (state > 0)
		{
		    updateState();
		}
		else
		{
	        if (canViewCS)
            {
                csCounter += Time.deltaTime;
                // csCounter only counts once the prompt is up, in state 0.
                if (csCounter >= 10)
                {
                    // canClick makes the switch fire once and blocks a later click from starting a
                    // second scene change.
                    if (canClick)
                    {
                        canClick = false;
                        (main.GetComponent(typeof(SCR_gui)) as SCR_gui).removeText(300);
                        (main.GetComponent(typeof(SCR_main)) as SCR_main).fadeMusic(0, 0);
                        (main.GetComponent(typeof(SCR_main)) as SCR_main).gotoScene = 6;
                        (main.GetComponent(typeof(SCR_main)) as SCR_main).fadeOut(0);
                    }
                }
            }
		    if (Input.GetMouseButton(0) && canClick)
            {
                // 10 matches no intro step, so Update stops handling input while the fade runs.
                state = 10;
                (main.GetComponent(typeof(SCR_main)) as SCR_main).playMenuSound(1);
                (main.GetComponent(typeof(SCR_gui)) as SCR_gui).removeText(300);
                (main.GetComponent(typeof(SCR_main)) as SCR_main).gotoScene = 2;
                (main.GetComponent(typeof(SCR_main)) as SCR_main).fadeOut(1);
            }
		}
		if (title)
		{
		    updateTitle();
		}
		cam.transform.Rotate(Vector3.up * Time.deltaTime * 3);
	}
	
	private void updateState ()
	{
		// stateCounter is never reset, so the thresholds are times since start: the logo appears
		// at 0.2 s and the prompt at 0.32 s.
		stateCounter += Time.deltaTime;
		if (state == 1 && stateCounter >= 0.1f)
		{
			state += 1;
		}
		if (state == 2 && stateCounter >= 0.2f)
		{
			title = Instantiate(titleObj, Vector3.zero, new Quaternion(0, 0, 0, 0)) as GameObject;
			var t = title.transform;
			t.parent = cam.transform;
			title.transform.localPosition = new Vector3(0, 0.29f, 1);
			title.transform.localEulerAngles = new Vector3(270, 0, 0);
			updateTitle();
			state += 1;
		}
		if (state == 3 && stateCounter >= 0.32f)
		{
			// The prompt is created with 300, the same value later passed to removeText when
			// leaving.
			string content = null;
			if (Application.platform != RuntimePlatform.IPhonePlayer)
			{
			    content = "Click to start";
			} else {
			    content = "Tap screen to start";
			}
			(main.GetComponent(typeof(SCR_gui)) as SCR_gui).createText(content, new Vector2(0.5f, 0.25f), new Vector2(0, 0), null, new Vector2(0.12f, 0.12f), "middle", "yellow", 0, 1, 300);
			state = 0;
		}
	}
	
	private void updateTitle ()
	{
		// Alpha reaches 1 in about 0.43 s. Scale eases from 1.25 toward 1 through a frame-time
		// lerp that slows as it nears 1.
		titleAlpha = Mathf.MoveTowards(titleAlpha, 1, Time.deltaTime * 2.35f);
		titleScale = Mathf.Lerp(titleScale, 1, Time.deltaTime * 1.5f);
		title.transform.localScale = new Vector3(titleScaleDefault.x * titleScale, 1, titleScaleDefault.y * titleScale);
		title.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, titleAlpha * 0.5f));
	}
}
