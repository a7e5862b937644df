/*
 * Moves a map figure along x. startUp sets its type (0 player, 1 npc), its speed and which
 * animation component it drives. pos is the logical position and advances at moveSpeed toward
 * posTarget; the transform's x and rotation then ease toward pos and rotTarget. A player pulls a
 * follower along: setPos snaps the follower one followerOffset behind, and once a move has carried
 * the player past the follower, the follower gets its own target behind the player's. On arrival
 * the menu's flare event fires, the idle animation plays and the figure turns to 180°.
 */
using UnityEngine;
using System;

[Serializable]
public class SCR_mapMovement : MonoBehaviour {

	private float pos;
	private float posTarget;
	private float moveSpeed;
	
	private Quaternion rotTarget;
	
	public int dir;
	
	private GameObject lControl;
	
	private GameObject follower;
	private float followerOffset = 1;
	
	private int type; // 0 = player, 1 = npc, 2 = scribe
	private bool moveStarted;

	public void startUp (int com, GameObject tgt) {
		lControl = GameObject.FindWithTag("GameController");
		type = com;

		if (type == 0) {
			dir = 1;
			
			follower = tgt;
			
			GetComponent<SCR_ninjaAnim>().setAnimSpeed(2,2); // 2 slower thats all we need v
			moveSpeed = 6.5f;
		}
		if (type == 1) moveSpeed = 5.9f;
	}
	
	
	public void Update () {
		
		if (pos != posTarget) {
			pos = Mathf.MoveTowards(pos, posTarget, Time.deltaTime * moveSpeed);
			// Example with dir 1 and the follower at x 2: once pos exceeds 3, the follower is sent
			// to posTarget - 1. moveStarted stops this from firing again during the same move.
			if (type == 0 && moveStarted) { // NOT THE GREATEST ALGORITYM FOR THIS, BUT A LITTLE BIT ESOTERIC AND SIMPLE AT THE SAME TIME
				bool test = false;
				if (dir == 1) {
					if (pos > follower.transform.position.x + followerOffset) test = true;}
				else {
					if (pos < follower.transform.position.x - followerOffset) test = true;}
				
				if (test) {
					moveStarted = false;
					setFollowerPos(false);
				}
			}
			if (pos == posTarget) {
				lControl.GetComponent<SCR_menu>().@event(0); // play flare noise
				rotTarget = Quaternion.Euler(0, 180, 0);
				if (type == 0) GetComponent<SCR_ninjaAnim>().playAnim(0);
				if (type == 1) GetComponent<SCR_ai>().playAnim(0);
			}
		}
		// Lerping by 8.5 × deltaTime each frame eases the visible x toward pos, so it trails the
		// logical position.
		transform.position = 
			new Vector3(Mathf.Lerp(transform.position.x, pos, Time.deltaTime * 8.5f),
							transform.position.y,
							transform.position.z);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotTarget, Time.deltaTime * 8.5f);
	}
	
	public void setPos (float newPos) {
		posTarget = newPos;
		pos = newPos;
		transform.position = 
			new Vector3(newPos,
							transform.position.y,
							transform.position.z);
		rotTarget = Quaternion.Euler(0, 180, 0);
		transform.rotation = rotTarget;
		
		if (type == 0) setFollowerPos(true);
	}
	
	private void setFollowerPos (bool force) {
		// -dir places the follower behind the direction of travel, e.g. target 10 with dir 1 gives
		// 9. Setting force snaps the follower; otherwise it walks there.
		if (force) follower.GetComponent<SCR_mapMovement>().setPos(posTarget + (followerOffset * -dir));
		else follower.GetComponent<SCR_mapMovement>().setPosTarget(posTarget + (followerOffset * -dir));
	}
	
	public void setPosTarget (float newPos) {
		posTarget = newPos;
		
		// A target equal to pos counts as leftward: dir -1, facing 270°.
		if (posTarget > pos) {
			dir = 1;
			rotTarget = Quaternion.Euler(0, 90, 0);
		}
		else {
			dir = -1;
			rotTarget = Quaternion.Euler(0, 270, 0);
		}
		
		if (type == 0) {
			GetComponent<SCR_ninjaAnim>().playAnim(2);
			moveStarted = true;}
		if (type == 1) GetComponent<SCR_ai>().playAnim(1);
	}
}
