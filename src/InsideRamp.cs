/*
 * Moves a ball onto physics layer 18 while it is inside this trigger, and has the ball restore its
 * layer on exit. Only objects tagged BALL are affected, and each is expected to carry a Ball2d.
 */
using System;
using UnityEngine;

public class InsideRamp : TrickBehaviour2D {
	//--------------------------------------------------------
	private void OnTriggerEnter2D(Collider2D collider) {
		if (collider.gameObject.tag.Equals("BALL")) {
			collider.gameObject.GetComponent<Ball2d>().ChangeLayer(18);
		}
	}
	//--------------------------------------------------------

	//--------------------------------------------------------
	private void OnTriggerExit2D(Collider2D collider) {
		if (collider.gameObject.tag.Equals("BALL")) {
			collider.gameObject.GetComponent<Ball2d>().RestoreLayer();
		}
	}
	//--------------------------------------------------------

}
