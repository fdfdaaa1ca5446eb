/*
 * Adjusts the gravity scale of balls crossing a trigger according to their horizontal direction.
 * It records each ball's position on entry and on every stay step. A ball moving faster than 8
 * horizontally, or one whose gravity scale already differs, gains 0.01 gravity per step if it
 * moved against the sign of DampenDirection since the last step. In every other case its gravity
 * scale is set back to the global ball gravity. Leaving resets the gravity scale and forgets the
 * ball.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpeedDampen : TrickBehaviour2D {

	public GlobalDeclarations.HorizontalDirection DampenDirection;
	private Dictionary<Collider2D, Vector3> _previousPositions = new Dictionary<Collider2D, Vector3>();
	//-----------------------------------------------------
	private void OnTriggerEnter2D(Collider2D collider) {
		if (collider.gameObject.CompareTag("BALL")) {
			// The indexer overwrites any existing entry, so a ball entering again does not throw.
			_previousPositions[collider] = collider.transform.position;
		}
 	}
	//-----------------------------------------------------

	//-----------------------------------------------------
	private void OnTriggerStay2D(Collider2D collider) {
		if (collider.gameObject.CompareTag("BALL")) {
			var ball2D = collider.gameObject.GetComponent<Ball2d>();
			var gravityValue = GlobalDeclarations.BallGravity;
			if (Math.Abs(ball2D.rigidbody2D.velocity.x) > 8f || ball2D.rigidbody2D.gravityScale != gravityValue) {
				// If DampenDirection casts to 1, a ball going from x 3.0 to 2.8 passes (3.0 >
				// 2.8); if it casts to -1, the check is -3.0 > -2.8 and fails.
				if (_previousPositions[collider].x * (int)DampenDirection > collider.transform.position.x * (int)DampenDirection) {
					gravityValue = ball2D.rigidbody2D.gravityScale + 0.01f;
				}
			}
			// Gravity is written on every stay step, so a ball that fails the checks snaps back to
			// the global value at once.
			ball2D.rigidbody2D.gravityScale = gravityValue;
			// Each ball inside keeps its own previous position.
			_previousPositions[collider] = collider.transform.position;
		}
	}
	//-----------------------------------------------------

	//-----------------------------------------------------
	private void OnTriggerExit2D(Collider2D collider) {
		if (collider.gameObject.CompareTag("BALL")) {
			var ball2D = collider.gameObject.GetComponent<Ball2d>();
			ball2D.rigidbody2D.gravityScale = GlobalDeclarations.BallGravity;
			_previousPositions.Remove(collider);
		}
	}
	//-----------------------------------------------------
}
