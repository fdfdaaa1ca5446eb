/*
 * A pooled decal sprite that is set up again each time it is enabled while IsActiveInScene is
 * true. It stops earlier tweens and coroutines, applies colour, sprite, sort order and layer, can
 * pick a random Z angle, and scales in. When FadeDuration is positive, it waits
 * SplatterStayDuration, fades to clear and returns itself to the pool.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using MovementEffects;

public class Splatter : TrickBehaviour2D
{
	public bool ShouldFadeIn = true;
	public Color SplatterColor;
	public Sprite SplatterSprite;
	/// <summary>
	/// Nullable: null means the order is worked out from the original order plus the pool counter.
	/// </summary>
	public int? SortOrder;
	public int SortingLayer;
	public bool ModifySortOrder = true;
	public bool IsActiveInScene;
	public float FadeDuration;
	public bool RandomRotation;

	/// <summary>
	/// Cached in Awake, so the offset always starts from the prefab's order and not from the
	/// previous use.
	/// </summary>
	int _originalSortingOrder;

	public override void Awake ()
	{
		base.Awake ();
		spriteRenderer = GetComponent<SpriteRenderer> ();
		_originalSortingOrder = spriteRenderer.sortingOrder;
	}

	public virtual void OnEnable ()
	{
		if (!IsActiveInScene) {
			return;
		}

		// Clears tweens and coroutines left from the last use, so an old fade cannot despawn the
		// reused object.
		transform.DOKill (false);
		StopMyCoroutines ();

		spriteRenderer.color = SplatterColor;
		spriteRenderer.sprite = SplatterSprite;
		if (ModifySortOrder) {
			// An explicit SortOrder wins; otherwise the prefab's order is offset by the pool's
			// running splatter order.
			spriteRenderer.sortingOrder = SortOrder ?? (_originalSortingOrder + TrickPoolManager.CurrentSplatterOrder);
		}
		// The layer is only replaced while the renderer is still on the default layer, ID 0.
		if (spriteRenderer.sortingLayerID.Equals (0)) {
			spriteRenderer.sortingLayerID = SortingLayer;
		}

		if (RandomRotation) {
			var eulerAngles = transform.eulerAngles;
			eulerAngles.z = UnityEngine.Random.Range (GlobalDeclarations.MinSplatterAngle, GlobalDeclarations.MaxSplatterAngle);
			transform.eulerAngles = eulerAngles;
		}

		FadeIn ();

		// With a FadeDuration of 0 the splatter stays until something else despawns it.
		if (FadeDuration > 0) {
			_coroutineHandles.Add (Timing.RunCoroutine (_FadeOut ()));
		}
	}

	void FadeIn ()
	{
		if (ShouldFadeIn) {
			transform.DOKill (false);
			// From() starts at the scaled size and tweens back to the current scale.
			transform.DOScale (transform.localScale * GlobalDeclarations.FadeInInitialScale, GlobalDeclarations.SplatterFadeIn).From ();
		}
	}

	IEnumerator<float> _FadeOut ()
	{
		yield return Timing.WaitForSeconds (GlobalDeclarations.SplatterStayDuration);
		SetColor (SplatterColor, Color.clear);
	}

	public void SetColor (Color fromColor, Color toColor)
	{
		spriteRenderer.color = fromColor;
		// When the colour tween finishes, the splatter returns to the pool: with a FadeDuration of
		// 1 that is SplatterStayDuration + 1 s after enabling.
		spriteRenderer.DOColor (toColor, FadeDuration).OnComplete (DestroySplatter);
	}

	void DestroySplatter ()
	{
		transform.DOKill (false);
		TrickPoolManager.Instance.DespawnPooledObject (transform, 0f);
	}
}
