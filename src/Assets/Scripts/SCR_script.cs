/*
 * Turns integer codes into the game's on-screen text. getText maps a category code (com) and an
 * index (val) to a single line, such as a stage name, an ability name, a level or XP label, or an
 * upgrade description. getTextBox builds four-line message boxes for unlocks, upgrades, story
 * scenes and tutorial steps, and reuses getText so that shared names stay consistent.
 * getTextBoxData returns three floats keyed by the same box codes. Some tutorial boxes read
 * controlType from the SCR_main component on this GameObject. A few also call @event on the
 * SCR_tutorial component of the object tagged GameController, so building their text has a side
 * effect.
 */
using UnityEngine;

[System.Serializable]
public class SCR_script : MonoBehaviour
{
	public SCR_script() {}

	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	/// <summary>
	/// Every category is tested with a separate if, not else-if, and line starts as null. An
	/// unmatched com, or an unmatched val inside a category, therefore returns null. For com 1 and
	/// com 21, val indexes a ten-entry array, so any val outside 0–9 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public virtual string getText(int com, int val)
	{
		string line = null;
		
		if (com == 0)
		{
			// A val of zero or below gives "TUTORIAL". For example, val 3 gives "STAGE  3", with
			// two spaces.
			if (val > 0) { line = "STAGE  " + val; } else { line = "TUTORIAL"; }
	
		}
		if (com == 1)
		{
			var options = new string[]{"TUTORIAL", "HIDEOUT", "CITY RUINS", "CITY RUINS", "CITY OUTSKIRTS", "SCORCHED EARTH", "WASTE LANDS", "MACHINE CITY", "MACHINE CITY", "COMMAND TOWER"}; line = options[val];
		}
		if (com == 21)
		{
			// The entries line up with the com 1 list by index. For example, val 2 gives "CITY
			// RUINS" there and "CENTRAL DISTRICT" here. Unlisted entries are empty strings rather
			// than null.
			var options2 = new string[]{string.Empty, string.Empty, "CENTRAL DISTRICT", "EASTERN DISTRICT", string.Empty, string.Empty, string.Empty, "SECTOR 63", "ASSEMBLY DOME", string.Empty}; line = options2[val];
		}
		if (com == 2) { line = "PHASE  " + val; }
		
		if (com == 3)
		{
			if (val == 0 )
			{
				line = "Control Type A";	
			}
			if (val == 1 )
			{
				line = "Control Type B";	
			}
		}
		if (com == 4)
		{
			if (val == 0)
			{
				line = "Player automatically follows the mouse.\nClick the mouse buttons or press\n1, 2 and 3 to lay defenses.";
			}
			if (val == 1)
			{
				line = "Move by holding the left mouse button.\nPress 1, 2 and 3 to lay defenses.";
			}
		}
		
		if (com == 5)
		{
			if (val == 0 )
			{
				line = "FX On / Music On";	
			}
			if (val == 1)
			{
				line = "FX On / Music Off";	
			}
			if (val == 2)
			{
				line = "FX Off / Music Off";
			}
		}
		// Names the nine abilities at indices 0–8. The com 9 descriptions and getTextBox codes 100
		// onward use the same indices.
		if (com == 6)
		{
			if (val == 0 )
			{
				line = "Soldier";	
			}
			if (val == 1 )
			{
				line = "Torrent Gun";
			}
			if (val == 2)
			{
				line = "Wind Blast";
			}
			if (val == 3)
			{
				line = "Cleave";
			}
			if (val == 4)
			{
				line = "Power";
			}
			if (val == 5)
			{
				line = "Speed";
			}
			if (val == 6)
			{
				line = "Fortification";
			}
			if (val == 7)
			{
				line = "Missile Strike";
			}
			if (val == 8)
			{
				line = "Purity";
			}
		}
		if (com == 7)
		{
			// val is zero-based and shown one-based: val 0 gives "Level  1", val 5 gives "Level
			// 6", and 6 or more gives "Level MAX".
			if (val < 6) { line = "Level  " + (val+1); } else { line = "Level MAX"; }
		}
		if (com == 8)
		{
			// XP of zero or below shows "---" instead of a number.
			if (val > 0) { line = "XP:  " + val; } else { line = "XP:  ---"; }
		}
		
		if (com == 9)
		{
			if (val == 0 )
			{
				line = "Increase the summoned\nsoldier's toughness.";	
			}
			if (val == 1)
			{
				// The ability name comes from com 6, so renaming it there changes this description
				// too.
				line = "Increase the firepower\nof the " + getText(6,1) + ".";	
			}
			if (val == 2)
			{
				line = "Increase the power and\nblast radius of the " + getText(6,2) + ".";	
			}
			if (val == 3)
			{
				line = "Increase the number of targets\nthat can be struck simultaneously\nwith the sword attack.";	
			}
			if (val == 4)
			{
				line = "Increase the power of\nthe sword attack.";	
			}
			if (val == 5)
			{
				line = "Increase movement speed.";	
			}
			if (val == 6)
			{
				line = "Increase the protective\nbarrier's toughness.";	
			}
			if (val == 7)
			{
				line = "Increase the chance of\na missile strike.";	
			}
			if (val == 8)
			{
				line = "Increase the amount of energy\ngained from attacking an enemy.";	
			}
		}
		
		if (com == 10)
		{
			if (val == 0 )
			{
				line = "Normal Mode";	
			}
			if (val == 1 )
			{
				line = "Hard Mode";	
			}
		}
		
		if (com == 11 )
		{
			if (val == 0 )
			{
				line = "KURO";	
			}
			if (val == 1 )
			{
				line = "AI";	
			}
			if (val == 2 )
			{
				line = "SOLDIER";	
			}
		}
		
		return line;
	}
	
	/// <summary>
	/// Always returns four strings. Lines that are not set stay as empty strings, not null, and an
	/// unknown code gives four empty lines.
	/// </summary>
	public virtual string[] getTextBox(int com)
	{
		// The first array is replaced at once; the second array is the one filled in and returned.
		var t = new string[4]; t = new string[]{string.Empty, string.Empty, string.Empty, string.Empty};
		
		// Codes 2–9 announce a stage unlock. For example, com 4 gives "STAGE  4" and "UNLOCKED!".
		if (com >= 2 && com <= 9)
		{
			t[0] = getText(0,com);	
			t[1] = "UNLOCKED!";
		}
		
		// The code minus 100 selects a com 6 ability name. For example, com 103 gives "Cleave" and
		// "Upgraded!".
		if (com >= 100 && com < 110)
		{
			t[0] = getText(6,(com-100));	
			t[1] = "Upgraded!";
		}
		
		if (com == 30)
		{
			t[0] = "Congratulations! Thanks";
			t[1] = "to your bravery, the";
			t[2] = "Computer Main-Frame has";
			t[3] = "finally been destroyed!";
		}
		
		if (com == 31)
		{
			t[0] = "There is once again hope";
			t[1] = "for mankind...however the";
			t[2] = "battle is far from over.";
		}
		
		if (com == 32)
		{
			t[0] = "You may now select";
			t[1] = "Hard Mode from the options";
			t[2] = "menu. Get ready for the";
			t[3] = "real challenge!!";
		}
		
		if (com == 40)
		{
			t[0] = "Congratulations! You've";
			t[1] = "achieved the impossible";
			t[2] = "by clearing the game";
			t[3] = "on Hard Mode!";
		}
		
		if (com == 41)
		{
			t[0] = "Your ninja skills";
			t[1] = "are unsurpassable!";
		
		}
		
		if (com == 70)
		{
			// The speaker line comes from getText(11,2), which is "SOLDIER"; the story boxes 70–80
			// all start this way.
			t[0] = getText(11,2);
			t[1] = "We need your help, Kuro!";
		}
		
		if (com == 71)
		{
			t[0] = getText(11,2);
			t[1] = "It's Time! the machine army";
			t[2] = "has breached the hideout";
			t[3] = "and are coming for us...";
		}
		
		if (com == 75)
		{
			t[0] = getText(11,2);
			t[1] = "Ai, she bears the Virus";
			t[2] = "that will destroy the";
			t[3] = "machine's network...";
		}
		
		if (com == 76)
		{
			t[0] = getText(11,2);
			t[1] = "...and stop them from";
			t[2] = "reproducing.";
		}
		
		if (com == 80)
		{
			t[0] = getText(11,2);
			t[1] = "The Virus must make it to";
			t[2] = "the Main-Frame, but we";
			t[3] = "can't do it alone...";
		}
		
		if (com == 85)
		{
			t[0] = "ALERT!";
			t[1] = "BASE DEFENSES HAVE";
			t[2] = "BEEN BREACHED!";
		}
		
		// TUTORIAL
		if (com == 200)
		{
			t[0] = "The objective of each";
			t[1] = "stage is to defeat every";
			t[2] = "enemy robot and protect";
			t[3] = "Ai from their attacks.";
		}
		
		if (com == 201) {
			// Only controlType values 0, 1 and 5 have wording here, so any other value leaves this
			// box empty. The same three values are handled in boxes 210, 233, 250 and 272. Each
			// check calls GetComponent<SCR_main> again, so that component must be on this
			// GameObject.
			if (GetComponent<SCR_main>().controlType == 0)
			{
				t[0] = "To move, simply position";	
				t[1] = "the mouse pointer at your";	
				t[2] = "desired location. Kuro";	
				t[3] = "will make his way there.";	
			}
			if (GetComponent<SCR_main>().controlType == 1)
			{
				t[0] = "To move, click and hold";	
				t[1] = "the left mouse button at";	
				t[2] = "your desired location.";	
				t[3] = "Kuro will move there.";
			}
			if (GetComponent<SCR_main>().controlType == 5)
			{
				t[0] = "To move, tap where you";	
				t[1] = "wish to move to.";	
				t[2] = "Kuro will then make";	
				t[3] = "his way there.";
			}
		}
		
		if (com == 210) {
			if (GetComponent<SCR_main>().controlType == 0)
			{
				t[0] = "Pause the game at any";
				t[1] = "time by pressing P.";
			}
			if (GetComponent<SCR_main>().controlType == 1)
			{
				t[0] = "Pause the game by clicking";
				t[1] = "the top right icon.";
			}
			if (GetComponent<SCR_main>().controlType == 5)
			{
				t[0] = "Pause the game by tapping";
				t[1] = "the top right icon.";
			}
		}
		
		if (com == 220) {
			t[0] = "Enemy robots approach!";
			t[1] = "Attack them with your katana";
			t[2] = "by moving into them.";
		}
		
		if (com == 230){
			t[0] = "Great work!";
		}
		
		if (com == 231){
			t[0] = "Your katana won't always";
			t[1] = "be enough. You'll need to";
			t[2] = "lay down defenses to avoid";
			t[3] = "being overwhelmed.";
		}
		
		// Requesting this box calls @event(1) on the tutorial controller each time, before any
		// text is set.
		if (com == 232){
			((SCR_tutorial)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_tutorial))).@event(1);
			t[0] = "Laying down a defense";
			t[1] = "costs a single Power Orb.";
			t[2] = "Those things circling";
			t[3] = "you are Power Orbs!";
		}
		
		if (com == 233) {
			if (GetComponent<SCR_main>().controlType == 0)
			{
				t[0] = "To place a Soldier, click";
				t[1] = "the left mouse button";
			}
			if (GetComponent<SCR_main>().controlType == 1)
			{
				t[0] = "To place a Soldier,";
				t[1] = "press 1 or A.";
			}
			if (GetComponent<SCR_main>().controlType == 5)
			{
				t[0] = "To place a Soldier,";
				t[1] = "tap the Soldier icon";
				t[2] = "(lower right).";
			}
		}
		
		if (com == 240){
			t[0] = "More robots are on their";
			t[1] = "way! Use Soldiers to draw";
			t[2] = "their attacks away from Ai.";
		}
		
		if (com == 245){
			t[0] = "Regain Power Orbs by";
			t[1] = "attacking robots with";
			t[2] = "your katana.";
		}
		
		// t[0] is set first and @event(2) fires next. The remaining lines then depend on
		// controlType. For controlType 5, the ability name appears on both t[0] and t[2].
		if (com == 250){
			t[0] = "Place a " + getText(6,1);
			((SCR_tutorial)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_tutorial))).@event(2);
			
			if (GetComponent<SCR_main>().controlType == 0)
			{
				t[1] = "by clicking the right";
				t[2] = "mouse button.";
			}
			
			if (GetComponent<SCR_main>().controlType == 1)
			{
				t[1] = "by pressing 2 or W.";
			}
			
			if (GetComponent<SCR_main>().controlType == 5)
			{
				t[1] = "by tapping the";
				t[2] = getText(6,1) + " icon";
				t[3] = "(lower right).";
			}
		}
		
		if (com == 260){
			t[0] = getText(6,1) + "s will";
			t[1] = "blast robots with powerful";
			t[2] = "plasma beams!";
		}
		
		if (com == 261){
			t[0] = "However, they won't";
			t[1] = "draw the robot's attention";
			t[2] = "and only last for a";
			t[3] = "limited time.";
		}
		
		if (com == 270){
			t[0] = "Your final defense is";
			t[1] = "the " + getText(6,2) + ".";
		}
		
		if (com == 271){
			t[0] = "This is an attack that will";
			t[1] = "emit a shockwave from Kuro.";
			t[2] = "It will damage nearby robots";
			t[3] = "whilst blowing them away!";
		}
		
		// Works like box 250, but uses the com 6 index 2 ability and fires @event(3).
		if (com == 272){
			t[0] = "To use the " + getText(6,2);
			((SCR_tutorial)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_tutorial))).@event(3);
			
			if (GetComponent<SCR_main>().controlType == 0)
			{
				t[1] = "attack, click the middle";
				t[2] = "mouse button.";
			}
			
			if (GetComponent<SCR_main>().controlType == 1)
			{
				t[1] = "attack, press 3 or E.";
			}
			
			if (GetComponent<SCR_main>().controlType == 5)
			{
				t[1] = "attack, tap the";
				t[2] = getText(6,2) + " icon";
				t[3] = "(lower right).";
			}
		}
		
		// Fires @event(4) whenever this box is built.
		if (com == 280){
			((SCR_tutorial)GameObject.FindWithTag("GameController").GetComponent(typeof(SCR_tutorial))).@event(4);
			t[0] = "Now test your powers!";
		}
		
		if (com == 285){
			t[0] = "The " + getText(6,2) + " attack";
			t[1] = "is best reserved for";
			t[2] = "emergency situations!";
		}
		
		if (com == 290){
			t[0] = "Great work!";
		}
		
		if (com == 291){
			t[0] = "The number in the top left";
			t[1] = "shows your accumulated XP.";
			t[2] = "Gain XP by defeating robots.";
		}
		
		if (com == 292){
			t[0] = "Spend XP on the menu to";
			t[1] = "upgrade your abilities and";
			t[2] = "defenses. Doing so will be";
			t[3] = "vital for your survival!";
		}
		
		if (com == 293){
			t[0] = "Goodluck, Kuro.";
		}
		
		return t;
	}
	
	/// <summary>
	/// Returns three floats for a box code, all 0 unless the code is listed below. t[0] gets 3.25
	/// for codes 210 and 245, and 4.25 for code 285. t[1] and t[2] are set to 1 for their listed
	/// codes.
	/// </summary>
	public virtual float[] getTextBoxData(int com)
	{
		var t = new float[3];
		if (com == 210) t[0] = 3.25f;
		if (com == 245) t[0] = 3.25f;
		if (com == 285) t[0] = 4.25f;
		
		// The ranges are 230–232, 270–271 and 290–292. Codes 30 and 40 also appear in the t[2]
		// list below, so both flags are set for them.
		if (com == 30 || com == 31 || com == 40 || com == 70 || com == 75 || com == 200 || (com >= 230 && com < 233) || (com == 260) || (com >= 270 && com < 272) || (com >= 290 && com < 293))
		{
			t[1] = 1.0f;
		}
		// The upgrade range here runs from 100 to 110 inclusive, one wider than the 100–109 range
		// that getTextBox fills with text.
		if ((com >= 2 && com <= 9) || (com >= 100 && com <= 110) || com == 30 || com == 40 || com == 85)
		{
			t[2] = 1.0f;	
		}	

		return t;

	}
}
