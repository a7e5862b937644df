/*
 * Runs the tutorial as a timed state machine. Any state above 0 waits on stateCounter, then shows
 * a numbered text box and may freeze the player or start a tutorial wave. The callbacks @event,
 * textBoxFinished, waveCleared and defencePlaced move it to new states, and states with no branch,
 * 0 included, just wait. startUp must run first to cache the main, GUI and input components and
 * the player.
 */
using UnityEngine;

[System.Serializable]
public class SCR_tutorial : MonoBehaviour {

	SCR_main main;
	SCR_gui gui;
	SCR_input input;
	GameObject player;
	int state;
	float stateCounter;
	int tCurrent;
	Vector2[] tbPos;
	int waveCurrent;

	// Use this for initialization
	public void startUp () {
		GameObject _main = GameObject.FindWithTag("Main");
		main = (SCR_main)_main.GetComponent(typeof(SCR_main));
		gui = (SCR_gui)_main.GetComponent(typeof(SCR_gui));
		input = (SCR_input)_main.GetComponent(typeof(SCR_input));
		player = GameObject.FindWithTag("Player");

		tbPos = new Vector2[1];
		tbPos[0] = new Vector2(0.5f,0.8f);

		// Raises saved progress to at least 1 and saves it; higher progress is left as it is.
		if(main.progress < 1){
			main.progress = 1;
			main.saveData(0);
		}
	}
	public void Update () {
		if(state > 0) updateState();
	}
	void updateState(){
		stateCounter += Time.deltaTime;
		if(state == 1 && stateCounter >= 0.25f){
			gui.createTextBox(200,tbPos[0]);
			// stateNext moves 1 to 2, which has no branch, so the machine idles until
			// textBoxFinished moves it on.
			stateNext();
		}
		if(state == 5 && stateCounter >= 2.5f){
			gui.createTextBox(210,tbPos[0]);
			stateNext();
		}
		if(state == 6 && stateCounter >= 6.0f){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(false);
			((SCR_enemySpawner)GetComponent(typeof(SCR_enemySpawner))).startTutorialWave(waveCurrent);
			gui.createTextBox(220,tbPos[0]);
			stateNext();
		}
		if(state == 10 && stateCounter >= 0){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(false);
			gui.createTextBox(230,tbPos[0]);
			stateNext();
		}
		if(state == 15 && stateCounter >= 1.25f){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(false);
			gui.createTextBox(240,tbPos[0]);
			((SCR_enemySpawner)GetComponent(typeof(SCR_enemySpawner))).startTutorialWave(waveCurrent);
			setState(0);
		}
		if(state == 20 && stateCounter >= 3.5f){
			gui.createTextBox(245,tbPos[0]);
			setState(0);
		}
		if(state == 30 && stateCounter >= 0){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(false);
			gui.createTextBox(250,tbPos[0]);
			setState(0);
		}
		if(state == 35 && stateCounter >= 1.0f){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(false);
			gui.createTextBox(260,tbPos[0]);
			((SCR_enemySpawner)GetComponent(typeof(SCR_enemySpawner))).startTutorialWave(waveCurrent);
			setState(0);
		}
		if(state == 40 && stateCounter >= 0){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(false);
			gui.createTextBox(270,tbPos[0]);
			setState(0);
		}
		if(state == 45 && stateCounter > 1.65f){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(false);
			gui.createTextBox(280,tbPos[0]);
			((SCR_enemySpawner)GetComponent(typeof(SCR_enemySpawner))).startTutorialWave(waveCurrent);
			setState(0);
		}
		if(state == 50 && stateCounter >= 6.75f){
			gui.createTextBox(285,tbPos[0]);
			setState(0);
		}
		if(state == 60 && stateCounter >= 0){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(false);
			gui.createTextBox(290,tbPos[0]);
			setState(0);
		}
		// Final state: removes the level GUI, sets main.level and subScene to 1 and gotoScene to
		// 2, then fades the music and screen out.
		if(state == 70 && stateCounter >= 1.0f){
			((SCR_level)GetComponent(typeof(SCR_level))).removeGUI();
			main.level = 1;
			main.subScene = 1;
			main.gotoScene = 2;
			main.fadeMusic(0,0);
			main.fadeOut(0);
			setState(0);
		}
	}
	void stateNext(){
		state += 1;
		stateCounter = 0;
	}
	void setState(int com){
		state = com;
		stateCounter = 0;
	}
	/// <summary>
	/// com 0 blocks all defence types, freezes the player and starts state 1. Values 1 to 3 allow
	/// one type each and grant 1000 energy, and 4 allows all three and refreshes the icons.
	/// </summary>
	public void @event(int com){
		if(com == 0){
			input.setDefenceAllowed(0,0,0);
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(false);
			setState(1);
		}
		if(com == 1){
			input.setDefenceAllowed(1,0,0);
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).addEnergy(1000);
		}
		if(com == 2){
			input.setDefenceAllowed(0,1,0);
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).addEnergy(1000);
		}
		if(com == 3){
			input.setDefenceAllowed(0,0,1);
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).addEnergy(1000);
		}
		if(com == 4){
			input.setDefenceAllowed(1,1,1);
			input.updateDefenceIconState();
		}
	}
	/// <summary>
	/// Only the listed box ids react; most hand control back to the player, and some also choose
	/// the next state.
	/// </summary>
	public void textBoxFinished(int com){
		if(com == 201){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(true);
			setState(5);
		}
		if(com == 220){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(true);
		}
		if(com == 233){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(true);
			setState(0);
		}
		if(com == 240){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(true);
			setState(20);
		}
		if(com == 250){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(true);
		}
		if(com == 261){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(true);
		}
		if(com == 272){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(true);
		}
		if(com == 280){
			((SCR_ninjaControl)player.GetComponent(typeof(SCR_ninjaControl))).setAlive(true);
			setState(50);
		}
		if(com == 293){
			setState(70);
		}
	}
	/// <summary>
	/// Picks the state for the wave just cleared, then sets the counter to −1.1 after setState has
	/// zeroed it, adding 1.1 s of delay. Example: clearing wave 1 enters state 30, whose threshold
	/// is 0, so box 250 shows 1.1 s later and waveCurrent becomes 2.
	/// </summary>
	public void waveCleared(){
		if(waveCurrent == 0){
			setState(10);
		}
		if(waveCurrent == 1) setState(30);
		if(waveCurrent == 2) setState(40);
		if(waveCurrent == 3) setState(60);

		gui.removeTextBox();
		stateCounter = -1.1f;
		waveCurrent += 1;
	}
	/// <summary>
	/// Only the expected defence type advances, in the order 0, 1, 2. After a step, the next check
	/// in the same call sees a different com and does nothing.
	/// </summary>
	public void defencePlaced(int com){
		if(tCurrent == 0){
			if(com == 0){
				tCurrent += 1;
				setState(15);
			}
		}
		if(tCurrent == 1){
			if(com == 1){
				tCurrent += 1;
				setState(35);
			}
		}
		if(tCurrent == 2){
			if(com == 2){
				tCurrent += 1;
				setState(45);
			}
		}
	}
}
