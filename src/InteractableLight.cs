/*
 * Toggles a light between on and off animations, using the animator's first clip as on and its
 * second as off. Awake marks it on and then toggles once, so it starts off. Any collider entering
 * the trigger flips the state and notifies MyManager when one is set. SetActive stores the
 * opposite of the requested state and toggles, so it ends in the requested one, and IsActive
 * reports the current state.
 */
using DG.Tweening;
using UnityEngine;

public class InteractableLight : TrickBehaviour2D {
	//*********************************
	private Animator _animator;
	private bool _isOn;
	private string _onAnimationClipName;
	private string _offAnimationClipName;
	public IInteractable MyManager;
	//*********************************

	//--------------------------------------------
	public override void Awake() {
		base.Awake();
		_animator = GetComponent<Animator>();
		_onAnimationClipName = _animator.runtimeAnimatorController.animationClips[0].name;
		_offAnimationClipName = _animator.runtimeAnimatorController.animationClips[1].name;
		_isOn = true;
		ChangeAnimationState();
	}
	//--------------------------------------------

	//--------------------------------------------
	private void OnTriggerEnter2D(Collider2D collider) {
		ChangeAnimationState();
		if (MyManager != null) {
			MyManager.RaiseInteractionEvent();
		}
	}

	private void ChangeAnimationState() {
		if (_isOn) {
			_isOn = false;
			// Playing from normalized time 0 on layer 0 restarts the clip even if it is already
			// playing.
			animator.Play(_offAnimationClipName,0,0f);
		}
		else {
			_isOn = true;
			animator.Play(_onAnimationClipName,0,0f);
		}
	}
	//--------------------------------------------

	//--------------------------------------------
	public void SetActive(bool State) {
		_isOn = !State;
		ChangeAnimationState();
	}
	//--------------------------------------------

	//-------------------------------------------
	public bool IsActive() {
		return _isOn;
	}
	//-------------------------------------------

}
