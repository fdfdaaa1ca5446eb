/*
 * Raises a lane cover when a ball hits it and lowers it again on request. Awake schedules
 * LowerCover after 5 seconds, and Start registers the cover with the board state manager. A ball
 * collision while the cover is down sets _isUp at once, so further hits are ignored, and rotates
 * the cover to CoverUpZRotation half a second later. LowerCover rotates it to CoverDownZRotation
 * and lets the cover respond to hits again.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class LaneCover : TrickBehaviour2D {
	//-----------------------------------
	public GameObject CoverRoot;
	public float CoverUpZRotation;
	public float CoverDownZRotation;
	private bool _isUp;
	//-----------------------------------

	//------------------------------------------------------
	public override void Awake() {
		base.Awake();
		Invoke("LowerCover",5f);
	}
	//------------------------------------------------------

	//------------------------------------------------------
	private void Start() {
		BoardStateManager.Instance.LaneCovers.Add(this);
	}
	//------------------------------------------------------

	//------------------------------------------------------
	private void OnCollisionEnter2D(Collision2D collision) {
		if (_isUp) { return; }
		if (collision.gameObject.CompareTag("BALL")) {
			_isUp = true;
			Invoke("RaiseCover",0.5f);
		}
	}
	//------------------------------------------------------

	//------------------------------------------------------
	private void RaiseCover() {
		_isUp = true;
		CoverRoot.transform.DOLocalRotate(new Vector3(0,0,CoverUpZRotation),0.5f,RotateMode.Fast);
	}
	//------------------------------------------------------

	//------------------------------------------------------
	public void LowerCover() {
		_isUp = false;
		// Lowering sets the world rotation, unlike the local rotation used when raising, so the
		// two angles line up only when the parent is unrotated.
		CoverRoot.transform.DORotate(new Vector3(0,0,CoverDownZRotation),0.5f,RotateMode.Fast);
	}
	//------------------------------------------------------

}
