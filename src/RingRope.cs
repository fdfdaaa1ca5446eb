/*
 * Acts as a bumper rope. On a ball collision it restarts its hit animation (the animator's second
 * clip), pushes the ball back, and saves and shows the bumper score at its position. The push
 * scales the contact normal per axis by the global bumper force vector and adds a random offset.
 * It then cuts the ball's velocity to a fifth and applies the negated result as an impulse.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class RingRope : TrickBehaviour2D {
	//***********************************
	private string _hitAnimationName;
	//***********************************

	//--------------------------------------
	public override void Awake() {
		base.Awake();
		_hitAnimationName = animator.runtimeAnimatorController.animationClips[1].name;	
	}
	//--------------------------------------

	//--------------------------------------
	private void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.CompareTag("BALL")) {
			Activate(collision);
		}
	}
	//--------------------------------------

	//--------------------------------------
	private void Activate(Collision2D collision) {
		animator.Play(_hitAnimationName,0,0f);
		PushBall(collision);
		ScoreManager.Instance.SaveAndShowScore(GlobalDeclarations.BumperScore * Ball2d.GlobalScoreMultiplier, transform.position, 0.2f,transform);
	}
	//--------------------------------------

	//--------------------------------------
	private void PushBall(Collision2D collision) {
		var contactPoint = collision.contacts[0];
		var rigidBody = contactPoint.collider.GetComponent<TrickBehaviour2D>().rigidbody2D;
		var forceVector = GlobalDeclarations.BumperForceVector;
		var collisionObject = collision.gameObject;
		// xRandom lies in [-range, 0] when the rope is right of the ball and in [0, range]
		// otherwise; the final negation flips it.
		var shouldSubtractX = transform.position.x > collisionObject.transform.position.x;
		var xRandom = shouldSubtractX ? Random.Range(-GlobalDeclarations.BumperForceRandomRange, 0f) : Random.Range(0f, GlobalDeclarations.BumperForceRandomRange);
		var yRandom = Random.Range(-GlobalDeclarations.BumperForceRandomRange, GlobalDeclarations.BumperForceRandomRange);
		// With a normal of (1, 0), a force vector of (10, 10) and jitter (-0.5, 0.3), the sum is
		// (9.5, 0.3), applied as (-9.5, -0.3).
		var totalForce = Vector3.Scale(contactPoint.normal, forceVector);
		var forceVectorWithRandom = totalForce + new Vector3(xRandom,yRandom,0);
		// A fifth of the incoming velocity is kept, so 10 units per second becomes 2 before the
		// impulse.
		rigidBody.velocity *= 0.2f;
		rigidBody.AddForce((Vector2)forceVectorWithRandom * -1f,ForceMode2D.Impulse);
		MusicManager.Instance.PlayBumperBalloon();
	}
	//--------------------------------------

}
