using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Kicks every ball resting in its trigger when activated. Balls entering the trigger are collected
/// once each and removed on exit. Activate, ignored while already up or hitting, swaps to the
/// active sprite and runs ImpactBalls, which halves each collected ball's velocity, adds an impulse
/// of PlungerForceVector times the global mini plunger force, and spawns a pooled impact effect
/// with a sound. When ChangeLayer is set, it also moves the ball to layer 24 and raises its sort
/// order. The target list is then replaced with an empty one, so balls still inside must re-enter
/// before the next kick. Deactivate clears both flags and restores the inactive sprite.
/// </summary>
public class MiniPlunger : TrickBehaviour2D {
	//-------------------------------------------
	private List<GameObject> _targets;
	public Vector2 PlungerForceVector;
	private bool _isUp;
	private bool _isHitting;
	public bool ChangeLayer;
	public bool IsCircular;
	public int SortOrderVariation = 200;
	public string SortingLayerOnRamp = "DefaultPlus1";
	//-------------------------------------------

	//-------------------------------------------
	public override void Awake() {
		base.Awake();
		_targets = new List<GameObject>();
		_isUp = false;
		_isHitting = false;
	}
	//-------------------------------------------

	//-------------------------------------------
	private void Start() {
		if(BoardStateManager.Instance != null) {
			BoardStateManager.Instance.MiniPlungers.Add(this);
			// Circular plungers use the circular sprite pair; registration and the sprite set are
			// skipped when no board state manager exists.
			spriteRenderer.sprite = IsCircular ? BoardStateManager.Instance.CircularMiniPlungerInactive : BoardStateManager.Instance.MiniPlungerInactive;
		}
	}
	//-------------------------------------------

	//-------------------------------------------
	public void Activate() {
		if (_isUp || _isHitting) { return; }
		_isUp = true;
		_isHitting = true;
		spriteRenderer.sprite = IsCircular ? BoardStateManager.Instance.CircularMiniPlungerActive : BoardStateManager.Instance.MiniPlungerActive;
		ImpactBalls();
	}
	//-------------------------------------------

	//-------------------------------------------
	public void Deactivate() {
		_isUp = false;
		_isHitting = false;
		spriteRenderer.sprite = IsCircular ? BoardStateManager.Instance.CircularMiniPlungerInactive : BoardStateManager.Instance.MiniPlungerInactive;
	}
	//-------------------------------------------

	//-------------------------------------------
	private void OnTriggerEnter2D(Collider2D collider) {
		if (collider.CompareTag("BALL")) {
			// The Contains check keeps a ball that triggers again from being listed, and kicked,
			// twice.
			if(!_targets.Contains(collider.gameObject))
				_targets.Add(collider.gameObject);
		}
	}

	private void OnTriggerExit2D(Collider2D collider) {
		if (collider.CompareTag("BALL")) {
			_targets.Remove(collider.gameObject);
		}
	}
	//-------------------------------------------

	//-------------------------------------------
	private void ImpactBalls() {
		for (var i = 0; i < _targets.Count; i++) {
			var target = _targets[i];
			var ball2D = target.GetComponent<Ball2d>();
			// Halving first keeps part of the ball's motion under the kick: a velocity of (4, -6)
			// becomes (2, -3) before the impulse.
			ball2D.rigidbody2D.velocity *= 0.5f;
			var force = PlungerForceVector * GlobalDeclarations.MiniPlungerForce;
			ball2D.rigidbody2D.AddForce(force, ForceMode2D.Impulse);
			DoEffects(target.transform.position);
			if (ChangeLayer) {
				target.layer = 24;
				ball2D.AdjustSpriteRenderersSortOrder(SortOrderVariation, SortingLayerOnRamp, GlobalDeclarations.BallSpriteOrder);
				// The counter grows by the same step applied to the renderers, so two ramp kicks
				// at 200 add 400.
				ball2D.AccumulatedSortOrder += SortOrderVariation;
			}
		}
		_targets = new List<GameObject>();
	}
	//-------------------------------------------

	//-------------------------------------------
	private void DoEffects(Vector3 position) {
		var impactGO = TrickPoolManager.Instance.GetImpactParticleByMagnitude(15);
		// The effect is aimed along the direction from the world origin to the ball's position,
		// not along the kick.
		impactGO.transform.rotation = Quaternion.FromToRotation(Vector3.left, position.normalized);
		impactGO.transform.position = position;
		MusicManager.Instance.PlayMiniPlungerHitsBall();
	}
	//-------------------------------------------

	//-------------------------------------------
	private void StopHitting() {
		_isHitting = false;
	}
	//-------------------------------------------

}
