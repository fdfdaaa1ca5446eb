using UnityEngine;

/// <summary>
/// While a ball is inside, layer 9 stops colliding with layers 12 and 30; leaving restores both.
/// </summary>
public class IgnoreBoxesArea : TrickBehaviour2D {
	private int _ballsInside;

	//------------------------------------------
	private void OnTriggerEnter2D(Collider2D collider) {
		if (collider.CompareTag("BALL")) {
			// These are global layer settings, not per ball, so they are re-enabled only when the
			// last ball inside leaves.
			_ballsInside++;
			Physics2D.IgnoreLayerCollision(9,12,true);
			Physics2D.IgnoreLayerCollision(9,30,true);
		}
 	}
	//------------------------------------------

	//------------------------------------------
	private void OnTriggerExit2D(Collider2D collider) {
		if (collider.CompareTag("BALL") && --_ballsInside == 0) {
			Physics2D.IgnoreLayerCollision(9,12,false);
			Physics2D.IgnoreLayerCollision(9,30,false);
		}
	}
	//------------------------------------------

}
