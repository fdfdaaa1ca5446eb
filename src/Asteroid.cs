/*
 * Runs one asteroid enemy from setup to destruction. Awake takes the Animator and SpriteRenderer
 * from GraphicsRoot and can pick a random sprite, and Start may schedule a timed destroy. The
 * first collision with an object tagged "BALL" plays impact effects and then calls
 * CommonCollision. That call sets _dying, turns on gravity, turns off the collider and starts
 * DeathSequence, which pushes and rotates the asteroid, plays the hit clip, adds and shows the
 * score, and destroys the asteroid when the clip ends.
 */
using UnityEngine;
using System.Collections;
using MovementEffects;
using System.Collections.Generic;
using DG.Tweening;



public class Asteroid : TrickBehaviour2D {

	[Header("Graphic's Root GameObject (all graphics go below this GO):")]
	public GameObject GraphicsRoot;
	[Header("Asteroids can go out of the screen, set a time so the objects disappear")]
	public float TimeToLive;
	[Header("We can have Asteroids that look different or force them to look the same")]
	public bool RandomizeSprite;

	/// <summary>
	/// Set by the first call to CommonCollision; any later call returns false, so the death
	/// sequence and score happen once.
	/// </summary>
	private bool _dying;

	public override void Awake() {
		base.Awake();
		// Both components come from GraphicsRoot, not this object, so SetRandomSprite and
		// PlayHitAnimation need Awake to have run first.
		animator = GraphicsRoot.GetComponent<Animator>();
		spriteRenderer = GraphicsRoot.GetComponent<SpriteRenderer>();

		if (RandomizeSprite) {
			SetRandomSprite();
		}
	}

	private void Start() {
		// AsteroidSpawnPoint may already have called SetTimeToLive; when both delays are positive,
		// the shorter one ends the object.
		SetTimeToLive(TimeToLive);
	}

	private void OnCollisionEnter2D(Collision2D collision) {
		// True only when this hit began the death, so the sort order changes once.
		if (HandleCollisions(collision)) {
			SetSortingOrder(GlobalDeclarations.EnemyEntranceSortOrder);
		}
	}

	public void SetRandomSprite() {
		spriteRenderer.sprite = EnemyManager.Instance.GetRandomAsteroidSprite();
	}

	public void SetTimeToLive(float timeTolive) {
		// A value of 5 destroys the object 5 seconds later; 0 or a negative value leaves it alive.
		if (timeTolive > 0f) {
			Destroy(this.gameObject, timeTolive);
		}
	}

	private bool HandleCollisions(Collision2D collision) {
		// Any tag other than "BALL" is ignored and returns false.
		switch (collision.gameObject.tag) {
			case "BALL":
				return BallCollision(collision);
		}

		return false;
	}

	private bool BallCollision(Collision2D collision) {
		Ball2d ballScript = collision.gameObject.GetComponent<Ball2d>();
		// Only the first contact gives the point and normal used for the effect, push and
		// rotation.
		ContactPoint2D contactPoint = collision.contacts[0];

		//Common logic
		InstantiateBallImpactParticle(contactPoint, GlobalDeclarations.BallCollisionEffectForce);
		PlayEffects();
		// The relative speed is turned into a scale by the helper, then multiplied by
		// BallForceMagnitude to give the push strength.
		float forceMagnitude = HelperMethods.ConvertForceMagnitudeToScale(collision.relativeVelocity.magnitude);
		return CommonCollision(ballScript, contactPoint.normal, contactPoint.point, 0f, GlobalDeclarations.BallForceMagnitude * forceMagnitude);
	}

	private bool CommonCollision(Ball2d ballScript, Vector3 normalPoint, Vector3 collisionPoint, float delay, float collisionMagnitude)
	{
		if (_dying)
		{
			return false;
		}

		_dying = true;
		GlobalDeclarations.DeathType deathCausedType = ballScript.GetDeathCausedType();
		// Gravity makes the asteroid fall, and the disabled collider stops any further collision
		// events.
		rigidbody2D.gravityScale = GlobalDeclarations.EnemyGravity;
		collider2D.enabled = false;
		// BallCollision passes a delay of 0, so the death sequence begins on the next frame.
		StartCoroutine(DeathSequence(normalPoint, collisionPoint, delay, collisionMagnitude));

		return true;
	}

	public IEnumerator DeathSequence(Vector3 collisionNormal, Vector3 collisionPoint, float delay, float forceScale) {
		yield return new WaitForSeconds(delay);

		ApplyFlyingForces(collisionNormal, forceScale);
		float hitAnimDuration = PlayHitAnimation();
		ShowScore(GlobalDeclarations.BaseEnemyScore * Ball2d.GlobalScoreMultiplier, transform.position,
			hitAnimDuration * 0.7f);
		// The score is added right away; only the popup waits.
		ScoreManager.Instance.AddScore(GlobalDeclarations.BaseEnemyScore * Ball2d.GlobalScoreMultiplier);
		// The destroy waits for the trimmed clip length, so the hit animation can finish.
		StartCoroutine(DieIn(hitAnimDuration, gameObject));
	}

	private void ShowScore(int score, Vector3 position, float delay) {
		StartCoroutine(DelayedShowScore(score, position, delay));
	}

	private IEnumerator DelayedShowScore(int score, Vector3 position, float delay) {
		yield return new WaitForSeconds(delay);

		ScoreManager.Instance.ShowScore(score, transform.position);
	}

	private IEnumerator DieIn(float seconds, GameObject victim) {
		yield return new WaitForSeconds(seconds);
		Destroy(this.gameObject);
	}

	private float PlayHitAnimation() {
		float hitAnimDuration = 0f;
		int animIndex = 1;

		// Clip index 1 is taken as the hit clip, so the controller needs at least two clips. A
		// 1.05 s clip returns 1.0 s.
		hitAnimDuration = animator.runtimeAnimatorController.animationClips[animIndex].length - 0.05f;
		animator.Play(animator.runtimeAnimatorController.animationClips[animIndex].name, 0, 0);
		return hitAnimDuration;
	}

	private void ApplyFlyingForces(Vector3 collisionNormal, float forceScale) {
		if (rigidbody2D == null)
			return;
		//The enemy is pushed by the normal of collision	
		rigidbody2D.AddForce(collisionNormal * forceScale, ForceMode2D.Impulse);
		// Beside the impulse, a continuous force ten times as large is added for this physics
		// step.
		rigidbody2D.AddForce(collisionNormal * forceScale * 10f, ForceMode2D.Force);

		//its direction should take into account the collison place
		Quaternion collisionQuaternion = Quaternion.FromToRotation(transform.up, collisionNormal);
		Vector3 collisionEuler = collisionQuaternion.eulerAngles;

		collisionEuler.x = 0;
		collisionEuler.y = 0;

		transform.DORotate(collisionEuler, 2f);
	}

	private void PlayEffects() {
		MusicManager.Instance.PlayAsteroidExplosionSound();
		transform.DOScale(transform.localScale * 1.2f, 0.5f);
		GameLogic2d.Instance.SleepThread(20);
	}

	private void InstantiateBallImpactParticle(ContactPoint2D mainContactPoint, float collisionMagnitude) {
		// The pieces come from the pool and are placed at the contact point.
		GameObject rockHitPieces = TrickPoolManager.Instance.GetRockHitPieces();
		rockHitPieces.transform.position = mainContactPoint.point;
		rockHitPieces.transform.rotation *= Quaternion.FromToRotation(Vector3.left, -mainContactPoint.normal);
	}

	private void SetSortingOrder(int newSortingOrder) {
		spriteRenderer.sortingOrder = newSortingOrder;
		spriteRenderer.sortingLayerID = -565792089;
	}
}
