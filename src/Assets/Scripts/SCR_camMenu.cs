/*
 * Moves this object each frame to a stored position, and in mode 1 eases that position toward a
 * followed Transform plus a fixed offset, with x held between two edges. setTarget and setEdge
 * must be called before setMode(1), because updateFollow reads target and edge straight away. In
 * mode 0 the position changes only through forcePos.
 */
using UnityEngine;

public class SCR_camMenu : MonoBehaviour {
	private int moveMode;
	private Vector3 pos;
	private Vector3 posTarget;
	private Quaternion rotTarget;
	private Transform target;
	private Vector3 targetOffset = new Vector3(0, 10, -10);
	private float[] edge = new float[2];
	
	public void Start () {
		
	}
	
	public void Update () {
		if (moveMode == 1) updateFollow();
		updatePos();
	}
	
	private void updateFollow () {
		posTarget = target.transform.position + targetOffset;
		// The negated tests also catch a NaN x, which fails both comparisons and so is set to
		// edge[0].
		if (!(posTarget.x >= edge[0])) posTarget.x = edge[0];
		if (!(posTarget.x <= edge[1])) posTarget.x = edge[1];
		// With a frame time of 0.02 s the factor is 0.08, so each frame closes 8% of the remaining
		// gap.
		pos = Vector3.Lerp(pos, posTarget, Time.deltaTime * 4);
	}
	
	private void updatePos () {
		transform.position = pos;
	}
	
	public void setPos (Vector3 newPos) {
		posTarget = newPos;
	}
	
	public void setRot (Vector3 newRot) {
		rotTarget = Quaternion.Euler(newRot.x, newRot.y, newRot.z);
	}
	
	public void forcePos () {
		pos = posTarget;
		transform.rotation = rotTarget;
		updatePos();
	}
	
	public void setMode (int com) {
		moveMode = com;
		if (moveMode == 0) camera.fieldOfView = 60;
		if (moveMode == 1) {
			updateFollow();
			setRot(new Vector3(45, 0, 0));
			forcePos();
			camera.fieldOfView = 25;
		}
	}
	
	public void setTarget (Transform tgt) {
		target = tgt;
	}
	
	public void setEdge (float e0, float e1) {
		edge = new float[] { e0, e1 };
	}
}
