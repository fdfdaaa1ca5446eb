/*
 * Flashes the sprite each time the object is enabled, tweening it to ToColor over TweenLength and
 * then back to FromColor over the same time.
 */
using DG.Tweening;
using UnityEngine;

public class SlingshotLight : TrickBehaviour2D {
	//--------------------------------
	public Color FromColor;
	public Color ToColor;
	public float TweenLength;
	//--------------------------------

	//--------------------------------
	private void OnEnable() {
		// Killing running tweens first stops an earlier flash from competing with the new one
		// after a quick re-enable.
		spriteRenderer.DOKill();
		spriteRenderer.DOColor(ToColor, TweenLength).OnComplete(RestoreColor);
	}
	//--------------------------------

	//------------------------------------
	private void RestoreColor() {
		spriteRenderer.DOColor(FromColor, TweenLength);
	}
	//-------------------------------------

}
