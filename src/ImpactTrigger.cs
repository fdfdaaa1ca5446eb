/*
 * Relays ball contact with this trigger to the assigned flipper. Entering, and every stay step,
 * reports a collision with that ball, leaving clears it, and colliders not tagged BALL are
 * ignored.
 */
using UnityEngine;

public class ImpactTrigger : TrickBehaviour2D {
	//******************************************
	public Flipper2d AssignedToFlipper;
	//******************************************

	//-----------------------------------------
	private void OnTriggerEnter2D(Collider2D collider) {
		if (collider.CompareTag("BALL")) {
			AssignedToFlipper.SetCollision(true,collider.gameObject);
		}
	}

	/// <summary>
	/// Stay re-sends the same report on each physics step while the ball remains inside.
	/// </summary>
	private void OnTriggerStay2D(Collider2D collider) {
		if (collider.CompareTag("BALL")) {
			AssignedToFlipper.SetCollision(true,collider.gameObject);
		}
	}

	private void OnTriggerExit2D(Collider2D collider) {
		if (collider.CompareTag("BALL")) {
			AssignedToFlipper.ExitCollision();
		}
	}
	//-------------------------------------------

}
