/*
 * Builds on-screen interface objects (screen flashes, text, text boxes and options) from prefabs
 * and hands each one its settings through its startUp call. Numeric option commands are routed to
 * SCR_main on the same object or to the scene controller found by the GameController tag. Colour
 * names for text resolve through colourStr, which Awake fills, so text creation depends on Awake
 * having run. Removal searches for tagged objects and calls kill or killSpecific on each one.
 */
using UnityEngine;
[System.Serializable]
public class SCR_gui : MonoBehaviour {
	public GameObject optionObj;
	public GameObject textBoxObj;
	public GameObject screenFlashObj;
	public Texture toonTex;
	public Texture[] optionTex;
	public GameObject[] textObj;
	private string[] colourStr;
	public Color[] textColour;
	public Color[] textShadowColour;
	public Vector2 optionSpacing;
	public float arrowSpacing;
	//begins main gui
	public virtual void  Awake (){
		optionSpacing = new Vector2(0,-0.117f);
		arrowSpacing = 0.23f;
		int p=3; colourStr = new string[p];
		// These names line up by index with textColour and textShadowColour, so those inspector
		// arrays need at least three entries or getTextColour will index past their end.
		colourStr = new string[]{"white","yellow","red"};
	}
	public virtual void Update (){
	
	}
	
	//converts input to correct screenFlash effect
	public virtual GameObject createScreenFlash ( int com ){
		// Starts from the default flash, an opaque black fade at 0.05 in and out at depth 20, and
		// each recognised com overrides some of these values; an unrecognised com keeps every
		// default.
		bool alpha=true;
		float opacity=1; string colour="black";
		float fadeIn=0.05f,fadeOut=0.05f;
		float depth = 20; bool slow = false;
		// Codes 1 to 3 slow the fade step by step; com 3 fades at 0.006 each way, about eight
		// times slower than the default 0.05.
		if(com==1){fadeIn=0.025f;fadeOut=0.025f;}
		if(com==2){fadeIn=0.01f;fadeOut=0.01f;}
		if(com==3){fadeIn=0.006f;fadeOut=0.006f;}
		if(com==10)alpha=false;
		if(com==11){fadeIn=0.025f;fadeOut=0.025f;alpha=false;}
		if(com==12){fadeIn=0.01f;fadeOut=0.01f;alpha=false;}
		// Codes 20 and 21 are translucent tints at depth -20 instead of 20; com 21 sets no
		// fadeOut, so it keeps the default 0.05.
		if(com==20){colour="blue";opacity=0.5f;fadeIn=0.05f;fadeOut=0.05f;depth=-20;}
		if(com==21){colour="red";opacity=0.285f;fadeIn=0.005f;depth=-20;}
		if(com==30){fadeIn=0.02f;fadeOut=0.05f;colour="white";}
		if(com==31){fadeIn=0.006f;fadeOut=0.006f;colour="white";depth=15;}
		// Codes 40 to 42 are white flashes with alpha off and slow on, and they differ only in
		// opacity and fade-out rate.
		if(com==40){fadeOut=0.06f;opacity=0.8f;alpha=false;slow=true;colour="white";}
		if(com==41){fadeOut=0.065f;opacity=1f;alpha=false;slow=true;colour="white";}
		if(com==42){fadeOut=0.028f;opacity=1f;alpha=false;slow=true;colour="white";}
		// The flash sits at screen centre, with x and y at 0.5 and depth as z, and counterMult
		// from SCR_main is passed as the last startUp argument.
		GameObject screenFlash = (GameObject)Object.Instantiate(screenFlashObj, new Vector3(0.5f,0.5f,depth), new Quaternion(0,0,0,0));
		((SCR_screenFlash)screenFlash.GetComponent(typeof(SCR_screenFlash))).startUp(com,alpha,opacity,colour,fadeIn,fadeOut,slow,((SCR_main)GetComponent(typeof(SCR_main))).counterMult);
		return screenFlash;
	}
	//interprets input to determine text parameters
	public virtual GameObject createText ( string txt , Vector2 pOffset , Vector2 moveSpeed , Transform tObj , Vector2 size , string align , string c , float lLimit , int style , int linkage ){
		// An unknown colour name gives two default colours, because getTextColour leaves unmatched
		// slots untouched.
		Color[] col=getTextColour(c); int curColour=0;
		// Styles of 10 and above use the second text prefab in textObj, and lower styles use the
		// first.
		if(style>=10)curColour=1;
		GameObject gTextObj = (GameObject)Object.Instantiate(textObj[curColour],Vector3.zero 
		, new Quaternion(0,0,0,0));
		((SCR_text)gTextObj.GetComponent(typeof(SCR_text))).startUp(txt,pOffset,moveSpeed
		,tObj,size,align,col[0],col[1],lLimit,style,linkage);
		return gTextObj;
	}
	//find colour in colourStr
	public virtual Color[] getTextColour ( string c ){
		// Unmatched names leave both entries as the default Color with all channels zero; if a
		// name matched twice, the later match would overwrite the earlier one.
		Color[] col=new Color[2];
		for ( int i = 0;  i < colourStr.Length ; i++  ){
			if(c==colourStr[i]){col[0]=textColour[i];col[1]=textShadowColour[i];}
		}
		return col;
	}
	//send command to parent scene
	public virtual void textBoxFinished ( int com ){
		// Only scenes 1, 2 and 6 get the command, each through its own controller type on the
		// GameController object; in any other scene the call does nothing.
		if(((SCR_main)GetComponent(typeof(SCR_main))).scene==1)((SCR_tutorial)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_tutorial))).textBoxFinished(com);
		if(((SCR_main)GetComponent(typeof(SCR_main))).scene==2)((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).textBoxFinished(com);
		if(((SCR_main)GetComponent(typeof(SCR_main))).scene==6)((SCR_cutscene)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_cutscene))).textBoxFinished(com);
	}
	
	//kill text objects from a link
	public virtual void removeText ( int com ){
		// A com of 0 kills every tagged text object; otherwise only texts whose link equals com
		// are killed.
		GameObject[] gtexts = GameObject.FindGameObjectsWithTag("Text");
		foreach ( GameObject gtext in gtexts )
		{if(com==0||((SCR_text)gtext.GetComponent(typeof(SCR_text))).link==com)((SCR_text)gtext.GetComponent(typeof(SCR_text))).kill();}
	}
	//creates instance of textbox given position
	public virtual void createTextBox ( int com , Vector2 pos ){
		GameObject textBox = (GameObject)Object.Instantiate(textBoxObj, new Vector3(pos.x,pos.y,-10), new Quaternion(0,0,0,0));
		((SCR_textBox)textBox.GetComponent(typeof(SCR_textBox))).startUp(com,pos);
	}
	//kill all instances of textBox
	public virtual void removeTextBox (){
		GameObject[] gtexts = GameObject.FindGameObjectsWithTag("TextBox");
		foreach ( GameObject gtext in gtexts )
		{((SCR_textBox)gtext.GetComponent(typeof(SCR_textBox))).kill();}
	}
	//creates instance of option given parameters
	public virtual GameObject createOption ( int id , string txt , Vector2 pos , int type , int locked ){
		GameObject option = (GameObject)Object.Instantiate(optionObj, new Vector3(pos.x,pos.y,-10), new Quaternion(0,0,0,0));
		Texture tempTex = null;
		// Type 0 uses texture 0, types 2 and 3 use textures 1 and 2, and type 6 uses texture 3 for
		// ids below 210 and texture 4 otherwise; any other type passes a null texture to startUp.
		if(type==0)tempTex = optionTex[0];
		if(type==2||type==3)tempTex = optionTex[type-1];
		if(type==6)if(id<210)tempTex = optionTex[3];else tempTex = optionTex[4];
		((SCR_option)option.GetComponent(typeof(SCR_option))).startUp(id,txt,tempTex,type,locked);
		return option;
	}
	//adapt menu/game objects to reaction required
	public virtual void optionAction ( int com ){
		//testlevel • begin pause options...
		if(com==10)((SCR_level)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_level))).pauseEvent(0);
		// Com 11 fades out the screen and music and removes the level GUI without setting
		// gotoScene, unlike 12 and 13, which first choose scene 2 with subScene 1 or scene 4.
		if(com==11){
			((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);((SCR_main)GetComponent(typeof(SCR_main))).fadeMusic(1,0);
			((SCR_level)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_level))).removeGUI();
		}
		if(com==12){
			((SCR_main)GetComponent(typeof(SCR_main))).subScene = 1;((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 2;
			((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);((SCR_main)GetComponent(typeof(SCR_main))).fadeMusic(1,0);
			((SCR_level)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_level))).removeGUI();
		}
		if(com==13){
			((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 4;
			((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);((SCR_main)GetComponent(typeof(SCR_main))).fadeMusic(1,0);
			((SCR_level)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_level))).removeGUI();
		}
		// Com 20 calls optionCycle(3) on SCR_input before sending the same pause event as com 10.
		if(com==20){((SCR_input)GetComponent(typeof(SCR_input))).optionCycle(3);((SCR_level)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_level))).pauseEvent(0);}
		//menu • begin new game
		if(com==30)((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).gotoMenu(1);
		// Starting a new game resets level to 0 and closes the menu, then sets scene 1 as the
		// target before fading out.
		if(com==31){
			((SCR_main)GetComponent(typeof(SCR_main))).level=0;
			((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).finishMenu();
			((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 1;
			((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);((SCR_main)GetComponent(typeof(SCR_main))).fadeMusic(1,0);
		}
		//menu • begin upgrades
		if(com==32)((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).gotoMenu(2);
		//menu • begin energy conversion
		if(com==33)((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).gotoMenu(9);
		//menu • begin game reset
		if(com==34){
		((SCR_main)GetComponent(typeof(SCR_main))).wipeData();
		((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).finishMenu();
		((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 3;
		((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);((SCR_main)GetComponent(typeof(SCR_main))).fadeMusic(1,0);
		}
		//menu • skip intro
		if(com==39){
			((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).finishMenu();
			((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 6; 
			((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);((SCR_main)GetComponent(typeof(SCR_main))).fadeMusic(1,0);
		}
		//menu • return to selection screen
		if(com==40){
			((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).finishMenu();
			((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 1;
			((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);((SCR_main)GetComponent(typeof(SCR_main))).fadeMusic(1,0);
		}
		//menu • return to main menu
		if(com==41)((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).gotoMenu(0);
		//menu • return to rebirth
		if(com==42){
			((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).finishMenu();
			((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 3;
			((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);
		}
		//menu • go to credit testlevel
		if(com==45)((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).gotoMenu(3);
		//rebirth • die, go to rebirth
		if(com==55){
			// Setting timeScale to 0 makes Time.deltaTime zero, which stops time-scaled updates;
			// codes 56 and 57 repeat this sequence for scenes 5 and 2, and all three call
			// fadeMusic with 0 as the first argument instead of 1.
			Time.timeScale = 0;((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 3;
			((SCR_main)GetComponent(typeof(SCR_main))).fadeMusic(0,0);((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);
		}
		//cutscene is harmed
		if(com==56){
			Time.timeScale = 0;((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 5;
			((SCR_main)GetComponent(typeof(SCR_main))).fadeMusic(0,0);((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);
		}
		//cutscene noHarm
		if(com==57){
			Time.timeScale = 0;((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 2;
			((SCR_main)GetComponent(typeof(SCR_main))).fadeMusic(0,0);((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);
		}
		//intro techniques
		if(com==60)((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).@event(1);
		
		//intro equip
		if(com==61)((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).@event(2);
		//open to review upgrade
		if(com>=100 && com<110)((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).showUpgrades(com);
		
		//link to facebook
		if(com==300)((SCR_main)GetComponent(typeof(SCR_main))).openLink(0);
		//link to forums
		if(com==301)((SCR_main)GetComponent(typeof(SCR_main))).openLink(1);
		//test upgrade cheat
		if(com==305){
			((SCR_main)GetComponent(typeof(SCR_main))).activateCheat();
			((SCR_menu)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_menu))).finishMenu();
			((SCR_main)GetComponent(typeof(SCR_main))).gotoScene = 3;
			((SCR_main)GetComponent(typeof(SCR_main))).fadeOut(0);
		}
	}
	//removes option with id
	public virtual void removeOption ( int id ){
		// Every option receives the id, so each option decides inside killSpecific whether to
		// remove itself.
		GameObject[] goptions = GameObject.FindGameObjectsWithTag("Option");
		foreach ( GameObject goption in goptions )
		{((SCR_option)goption.GetComponent(typeof(SCR_option))).killSpecific(id);}
	}
}
