/*
 * Gives a ball a fixed kick off a post, but only when the ball is in the assigned flipper's
 * HitDuringUp collection and is moving fast enough. A qualifying ball has its velocity zeroed, and
 * ForceVector is then applied as an impulse.
 */
using UnityEngine;

public class PostPass : TrickBehaviour2D {
	//-------------------------------------
	public Vector2 ForceVector;
	public Flipper2d AssignedToFlipper;
	//-------------------------------------

	//-------------------------------------
	private void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.CompareTag("BALL")) {
			DoCollision(collision);
		}
	}
	//-------------------------------------

	//-------------------------------------
	private void DoCollision(Collision2D collision) {
		var contactPoint = collision.contacts[0];
		ApplyForceToCollisionObject(contactPoint,collision.gameObject);
	}
	//-------------------------------------

	//------------------------------------------------------------------------
	private void ApplyForceToCollisionObject(ContactPoint2D contactPoint, GameObject collisionGameObject, float forceFactor = 1f) {
		// check that the object who touched is hitting during up state
		if (!AssignedToFlipper.HitDuringUp.Contains(collisionGameObject)) {
			return;
		}
		var collisionRigidBody = contactPoint.collider.GetComponent<TrickBehaviour2D>().rigidbody2D;
		var sqrSpeed = collisionRigidBody.velocity.sqrMagnitude;
		// Comparing squared speed avoids a square root: a ball at (6, 7) gives 85 and is skipped,
		// while one at (6, 8) gives 100 and is kicked.
		if(sqrSpeed < 90f) { return; }
		collisionRigidBody.velocity *= 0f;
		collisionRigidBody.AddForce(ForceVector, ForceMode2D.Impulse);
	}
	//------------------------------------------------------------------------

}
