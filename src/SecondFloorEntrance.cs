/*
 * Lifts a ball onto the upper floor when it touches this trigger or collider: it slows the ball,
 * hides its trails, raises its sort order, plays a scale pulse, records it for SecondFloorExit and
 * fades the upper floor in.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class SecondFloorEntrance : TrickBehaviour2D
{
	public int SortOrderVariation = 0;
	public float BallScaleOnRamp = 1.1F;
	public string SortingLayerOnRamp = "SecondFloor";
	public bool ChangeLayer = true;
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		// Any exception inside, such as from a ball-tagged object with no Ball2d, is caught and
		// ignored.
		try
		{
			MoveBallToHigherFloor(collider);
		} 
		catch (Exception e) {}
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		try
		{
			MoveBallToHigherFloor(collision.collider);
		}
		catch (Exception e) {}
	}

	void MoveBallToHigherFloor(Collider2D ballCollider)
	{		
		if (ballCollider.gameObject.tag.Equals("BALL"))
		{
			if (ChangeLayer)
				ballCollider.gameObject.layer = 21;
			var ballScript = ballCollider.gameObject.GetComponent<Ball2d>();
			// Keeps a fifth of the speed; e.g. a velocity of (10,0) becomes (2,0).
			ballScript.rigidbody2D.velocity *= 0.2f;
			ballScript.SetTrailRenderersEnabled(false);
			ballScript.AdjustSpriteRenderersSortOrder(SortOrderVariation, SortingLayerOnRamp, GlobalDeclarations.BallSpriteOrder);
			// Summed so SecondFloorExit can undo every entrance's offset at once; two entrances of
			// 5 leave 10.
			ballScript.AccumulatedSortOrder += SortOrderVariation;
			var sequence = DOTween.Sequence();
			sequence.Append(ballCollider.transform.DOScale(GlobalDeclarations.BallScale * 1.5F, 0.4f))
			                .Append(ballCollider.transform.DOScale(GlobalDeclarations.BallScale, 0.7f)).SetEase(Ease.Linear);

			// Checked so a ball that touches again is listed only once.
			if (!SecondFloorExit.BallsInSecondFloor.Contains(ballCollider.gameObject))
			    SecondFloorExit.BallsInSecondFloor.Add(ballCollider.gameObject);
			
			BoardStateManager.Instance.FadeInSecondFloor();
		}
	}
}
