/*
 * Runs a timed splash sequence of two logos, drawn through the SCR_gui component on the object
 * tagged "Main", and then moves on to scene 3. Update drives an integer state machine. It waits,
 * creates the first logo, and holds it for logoLife seconds or until a new tap, then removes it.
 * It does the same for the second logo, then sets gotoScene and starts SCR_main's fade. stateNext
 * resets stateCounter, so each wait is timed from the previous transition.
 */
using UnityEngine;
using System;

[Serializable]
public class SCR_logos : MonoBehaviour {

	private GameObject main;

	private int state;
	private float stateCounter;
	private float logoLife = 2.75f;

	private bool clicked;

	public void Awake () {
		main = GameObject.FindWithTag("Main");
	}

	public void Update () {
		stateCounter += Time.deltaTime;

		// tap is true only on the frame the button goes down; clicked stays latched while it is
		// held, so a single long press can skip at most one logo.
		bool tap = false;
		if (Input.GetMouseButton(0)) {
			if (!clicked) {
				clicked = true;
				tap = true;}
		}
		else if (clicked) clicked = false;

		if (state == 0) {
			if (stateCounter >= 0.35f) {
				createLogo(0);
				stateNext();}}
		if (state == 1) {
			if ((stateCounter >= logoLife) || tap) {
				// Index 0 is removed from both lists, on the assumption that the logo's option and
				// its caption are the first entries created by createLogo.
				main.GetComponent<SCR_gui>().removeOption(0);
				main.GetComponent<SCR_gui>().removeText(0);
				stateNext();}}
		if (state == 2) {
			if (stateCounter >= 0.275f) {
				createLogo(1);
				stateNext();}}
		if (state == 3) {
			if ((stateCounter >= logoLife) || tap) {
				main.GetComponent<SCR_gui>().removeOption(0);
				main.GetComponent<SCR_gui>().removeText(0);
				stateNext();}}
		if (state == 4) {
			if (stateCounter >= 0.275f) {
				main.GetComponent<SCR_main>().gotoScene = 3;
				main.GetComponent<SCR_main>().fadeOut(0);
				stateNext();}}
	}

	void stateNext () {
		state++;
		stateCounter = 0;
	}

	void createLogo (int com) {
		int texID = 0;
		Vector2 pos = new Vector2(0.5f,0.475f);
		// Vertical lift of the caption above the logo, e.g. 0.475 + 0.095 = 0.57 for com 0.
		float posMult = 0;
		string logotext = null;
		if (com == 0) {
			texID = 212;
			logotext = "Produced by";
			posMult = 0.095f;}
		else {
			texID = 202;
			logotext = "Developed by";
			posMult = 0.12f;
		}
		main.GetComponent<SCR_gui>().createText(logotext, new Vector2(pos.x,pos.y + posMult), new Vector2(0,0), null, new Vector2(0.12f,0.12f), "middle", "white", 0, 0, 0);
		main.GetComponent<SCR_gui>().createOption(texID, string.Empty, pos, 6, 1);
	}
}
