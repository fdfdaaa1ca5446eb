/*
 * Shows a mission goal banner. It sets the text and icon, plays the animator's first clip as the
 * entrance, and four seconds later a MEC coroutine plays the second clip as the exit. Callers
 * either pass their own text and icon, or let it read the current goal from MissionSystem and the
 * icon from PinballCadetMissionManager. Both routes first wait the given delay through Invoke.
 */
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MissionOverlay : TrickBehaviour2D
{
	public static         MissionOverlay Instance;
	public                TextMeshProUGUI TheText;
	public                Image           MissionIcon;
	private               string          _missionText;
	private 			  string          _entranceAnimationName;
	private				  string          _exitAnimationName;
	private               Sprite          _missionIcon;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
		// Clip order in the controller matters: index 0 is used as the entrance and index 1 as the
		// exit.
		_entranceAnimationName = animator.runtimeAnimatorController.animationClips[0].name;
		_exitAnimationName = animator.runtimeAnimatorController.animationClips[1].name;
	}

	public void ShowCurrentGoal(float delay, string text, Sprite icon)
	{
		// Stored now and read when the delayed call fires, so a second call within the delay
		// replaces them.
		_missionText = text;
		_missionIcon = icon;
		Invoke(nameof(ShowForcedGoalInternal), delay);
	}

	public void ShowCurrentGoal(float delay)
	{
		Invoke(nameof(ShowCurrentGoalInternal), delay);
	}

	private void ShowCurrentGoalInternal()
	{
		// StopMyCoroutines runs before every show, and the new hide timer is added to
		// _coroutineHandles afterwards.
		StopMyCoroutines();
		
		_missionText = MissionSystem.GetCurrentGoal();
		_missionIcon = PinballCadetMissionManager.Instance.GetTargetsIcon();
		ShowOverlay(_missionText);
	}

	private void ShowForcedGoalInternal()
	{
		StopMyCoroutines();
		ShowOverlay(_missionText);
	}

	private void ShowOverlay(string missionText)
	{
		_missionText = missionText;
		TheText.text = _missionText;
		MissionIcon.sprite = _missionIcon;
		animator.Play(_entranceAnimationName, 0, 0);
		_coroutineHandles.Add(Timing.RunCoroutine(_HideDelayed()));
	}
	
	private IEnumerator<float> _HideDelayed()
	{
		yield return Timing.WaitForSeconds(4f);
		animator.Play(_exitAnimationName, 0, 0);
	}
}
