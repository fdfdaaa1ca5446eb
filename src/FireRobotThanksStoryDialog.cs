/*
 * Runs a short story dialog on the level map, typing each line of GlobalStrings.FireRobotThanks
 * through the inherited TypeText coroutine while SetDialogGraphics shows the robot pose for the
 * current step. Start sets the step to 0 and calls BootstrapText. After that, each tap goes
 * through AdvanceText, which either completes the line being typed or moves _currentIndex on and
 * restyles the dialog. Once the last line is passed, SkipTutorial stores the completion flag in
 * PlayerPrefs, calls MapCamera.SetScrollEnabled(0f) and moves the camera to the level object for
 * GlobalDeclarations.FireRobotThanksLevel; the object hides itself half a second later.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;
using TMPro;

public class FireRobotThanksStoryDialog :  BaseTutorial
{
	public GameObject TutorialDialogBubble;
	public GameObject ButtonPlay;
	public TextMeshProUGUI TutorialText;

	public GameObject HelloGraphics;
	public GameObject WorriedGraphics;
	public GameObject ThinkingGraphics;
	public GameObject AgressiveGraphics;
	public GameObject UIBlockingLayer;
	public GameObject NextToContinue;

	private float _textDelay = 4f;

	public override void Awake()
	{
		base.Awake ();

		_tutorialText = GlobalStrings.FireRobotThanks;
	}

	void Start ()
	{			
		_currentIndex = 0;
	
		_currentTextFinished = true;

		BootstrapText ();
	}

	public void BootstrapText()
	{
		// This must run before the text is cleared, because it is what points _currentText at
		// TutorialText.
		SetDialogGraphics ();

		_currentText.text = string.Empty;

		_currentTextFinished = false;

		// The 2.5 second delay equals the 1 + 0.5 + 0.5 + 0.5 seconds ActivateFirstStepDelayed
		// takes before the play button appears.
		StartCoroutine (TypeText (_tutorialText[_currentIndex], 2.5f));
	}

	public void AdvanceText(bool forceAdvance = false)
	{
		// Allow instant advance if a player taps the dialog while the text is still being displayed
		var delay = 0f;

		if(!_currentTextFinished)
		{
			// This ends every coroutine on the component, not just the typing, including the
			// delayed activations SetDialogGraphics started for this step.
			StopAllCoroutines();

			_currentText.text = _tutorialText[_currentIndex];
			_currentTextFinished = true;

			// A plain tap only completes the line; forceAdvance lets the same call also move on to
			// the next one.
			if(!forceAdvance)
			{
				MusicManager.Instance.PlayRobotAdvanceTextSound();

				return;
			}
		}
		
		_currentIndex++;

		if(_currentIndex >= _tutorialText.Length)
		{
			MusicManager.Instance.PlayRobotAdvanceTextSound();

			SkipTutorial();
		}
		else
		{
			SetDialogGraphics ();
			
			_currentTextFinished = false;

			StartCoroutine (TypeText (_tutorialText[_currentIndex], delay));
		}
	}

	public void SkipTutorial()
	{
		PlayerPrefs.SetInt (GlobalDeclarations.Story_FireRobotThanks, 1);

		MusicManager.Instance.PlayTutorialActionComplete ();

		animator.enabled = true;

		MapCamera.Instance.SetScrollEnabled (0f);

		MapCamera.Instance.MoveCameraToPosition (LevelsMap.Instance.GetLevelGameObject(GlobalDeclarations.FireRobotThanksLevel).transform.position, 2.5f);

		StartCoroutine (DismissTutorial ());
	}

	IEnumerator DismissTutorial()
	{
		// The wait is in real time, so the dismissal still happens while Time.timeScale is 0.
		yield return new WaitForSecondsRealtime (.5f);

		gameObject.SetActive (false);
	}

	void SetDialogGraphics()
	{
		HelloGraphics.SetActive (false);
		WorriedGraphics.SetActive (false);
		ThinkingGraphics.SetActive (false);
		AgressiveGraphics.SetActive (false);
				
		TutorialDialogBubble.SetActive(false);
		ButtonPlay.SetActive (false);

		NextToContinue.SetActive (false);

		_currentText = TutorialText;
		
		Animator worriedAnimator = WorriedGraphics.GetComponent<Animator>();

		// Steps 1 to 3 show the bubble, one pose and the continue hint at once, and the play
		// button after 0.5 seconds; any other index past 0 leaves everything hidden.
		switch (_currentIndex)
		{
		case 0:
			StartCoroutine(ActivateFirstStepDelayed());
			break;
		case 1:
			TutorialDialogBubble.SetActive(true);

			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));

			WorriedGraphics.SetActive (true);
			NextToContinue.SetActive (true);
			break;
		case 2:
			TutorialDialogBubble.SetActive(true);
			
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			
			ThinkingGraphics.SetActive (true);
			NextToContinue.SetActive (true);
			break;
		case 3:
			TutorialDialogBubble.SetActive(true);
			
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			
			AgressiveGraphics.SetActive (true);
			NextToContinue.SetActive (true);
			break;
		}
	}

	IEnumerator ActivateFirstStepDelayed()
	{
		Animator helloAnimator = HelloGraphics.GetComponent<Animator>();
		Animator tutorialDialogBubbleAnimator = TutorialDialogBubble.GetComponent<Animator>();

		yield return new WaitForSecondsRealtime (1f);
		
		HelloGraphics.SetActive(true);
		// Clip index 1 of the controller is played from its start on layer 0, so the controller
		// must hold at least two clips.
		helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);

		yield return new WaitForSecondsRealtime (.5f);
		
		TutorialDialogBubble.SetActive(true);
		tutorialDialogBubbleAnimator.Play(tutorialDialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);

		yield return new WaitForSecondsRealtime (.5f);
		
		StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));

		UIBlockingLayer.SetActive (false);

		NextToContinue.SetActive (true);
	}

}
