/*
 * Returns balls from the upper floor: on trigger exit or enter, as chosen by OnExit and OnEnter,
 * it restores trails, layer 12 and scale, drops the ball from the shared list and, after 0.2 s,
 * undoes its accumulated sort offset. The upper floor fades out once no ball is left in the list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class SecondFloorExit : TrickBehaviour2D
{
	public int SortOrderVariation = 0;
	public string SortOrderLayerAfterRamp = "Default";
	public bool IgnoreLayer = false;
	public bool OnEnter = false;
	public bool OnExit = true;
	
	public static List<GameObject> BallsInSecondFloor;
	
	public override void Awake()
	{
		base.Awake();
		
        // The list outlives the scene, so a board starts it again with no ball on the upper floor.
        BallsInSecondFloor = new List<GameObject>();
	}
	
	void OnTriggerExit2D(Collider2D collider)
	{
		try
		{
			if (OnExit)
				ChangeOrderAndLayer(collider);
		} 
		catch (Exception e) {}
	}
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		try
		{
			if (OnEnter)
				ChangeOrderAndLayer(collider);
		}
		catch (Exception e) {}
	}
	
	void ChangeOrderAndLayer(Collider2D collider)
	{
		try
		{			
			if (collider.gameObject.tag.Equals("BALL"))
			{
				// A ball already on layer 12 is skipped, so it is not handled twice, unless
				// IgnoreLayer is set.
				if (IgnoreLayer || collider.gameObject.layer != 12)
				{
			        Ball2d ballScript = collider.gameObject.GetComponent<Ball2d>();
					ballScript.SetTrailRenderersEnabled(true);				
			        ballScript.gameObject.layer = 12;
					var sequence = DOTween.Sequence();
					sequence.Append(collider.transform.DOScale(GlobalDeclarations.BallScale * 0.7F, 0.2f))
					                .Append(collider.transform.DOScale(GlobalDeclarations.BallScale, 0.7f)).SetEase(Ease.Linear);
				
			        // Removing a ball that is not in the list does nothing.
			        BallsInSecondFloor.Remove(collider.gameObject);
					_coroutineHandles.Add(Timing.RunCoroutine(_PlaceInLowerFloor(0.2f, ballScript)));	
				}
			}
		} 
		catch (Exception e) {}
	}

	IEnumerator<float> _PlaceInLowerFloor(float delay, Ball2d ballScript)
	{
        yield return Timing.WaitForSeconds(delay);
		if (ballScript != null)
		{
            // E.g. AccumulatedSortOrder 10 shifts the sprites by -10 into SortOrderLayerAfterRamp,
            // then the sum starts again at zero.
            ballScript.AdjustSpriteRenderersSortOrder(-ballScript.AccumulatedSortOrder, SortOrderLayerAfterRamp, GlobalDeclarations.BallSpriteOrder);
            ballScript.AccumulatedSortOrder = 0;
		}
		
		// Counted after the delay, so a ball that went up again meanwhile keeps the floor shown.
		if (BallsInSecondFloor.Count == 0)
			FadeOutSecondFloor();
	}
	
	void FadeOutSecondFloor()
	{
		BoardStateManager.Instance.FadeOutSecondFloor(1.2f, true, false);
	}
}
