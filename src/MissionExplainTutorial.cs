/*
 * Explains missions on the level map through a dialog of GlobalStrings.MissionExplainTutorial
 * lines, one per tap. Start hides MissionGlow and calls BootstrapText, which lets
 * SetDialogGraphics set up step 0 before typing begins. AdvanceText either completes the typed
 * line or advances to the next step. Once the last line has been passed, SkipTutorial records the
 * completion flag in PlayerPrefs, and DismissTutorial hides this object 0.5 seconds later.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;
using TMPro;

public class MissionExplainTutorial :  BaseTutorial
{
	public GameObject TutorialDialogBubble;
	public GameObject ButtonPlay;
	public TextMeshProUGUI TutorialText;

	public GameObject HelloGraphics;
	public GameObject WorriedGraphics;
	public GameObject RobotPointing;
	public GameObject UIBlockingLayer;
	public GameObject MissionGlow;

	private float _textDelay = 4f;

	public override void Awake()
	{
		base.Awake ();

		_tutorialText = GlobalStrings.MissionExplainTutorial;
	}

	void Start ()
	{			
		_currentIndex = 0;
	
		_currentTextFinished = true;

		MissionGlow.SetActive (false);

		BootstrapText ();
	}

	public void BootstrapText()
	{
		// This sets _currentText, so it must run before the text is cleared.
		SetDialogGraphics ();

		_currentText.text = string.Empty;

		_currentTextFinished = false;

		// The 1.5 seconds equal the 0.5 + 0.5 + 0.5 seconds ActivateFirstStepDelayed takes to show
		// the play button.
		StartCoroutine (TypeText (_tutorialText[_currentIndex], 1.5f));
	}

	public void AdvanceText(bool forceAdvance = false)
	{
		// Allow instant advance if a player taps the dialog while the text is still being displayed
		if(!_currentTextFinished)
		{
			// This also ends ActivateFirstStepDelayed and any pending button activation for this
			// step, since every coroutine on the component stops.
			StopAllCoroutines();

			_currentText.text = _tutorialText[_currentIndex];
			_currentTextFinished = true;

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
			
			StartCoroutine (TypeText (_tutorialText[_currentIndex], _currentIndex == 0 ? 2 : 0f));
		}
	}

	public void SkipTutorial()
	{
		// The flag is written before the dismissal wait, so it is stored even if the object is
		// disabled during those 0.5 seconds.
		PlayerPrefs.SetInt (GlobalDeclarations.Tutorial4_MissionExplainComplete, 1);

		MusicManager.Instance.PlayTutorialActionComplete ();

		animator.enabled = true;

		StartCoroutine (DismissTutorial ());
	}

	IEnumerator DismissTutorial()
	{
		yield return new WaitForSecondsRealtime (.5f);

		gameObject.SetActive (false);
	}

	void SetDialogGraphics()
	{
		HelloGraphics.SetActive (false);
		WorriedGraphics.SetActive (false);
		RobotPointing.SetActive (false);
				
		TutorialDialogBubble.SetActive(false);
		ButtonPlay.SetActive (false);

		_currentText = TutorialText;
		
		Animator helloAnimator = HelloGraphics.GetComponent<Animator>();


		// Step 0 is animated by ActivateFirstStepDelayed. Steps 1 to 7 show the bubble and one
		// pose at once, and the play button after 0.5 seconds, or after 1 second at step 2.
		switch (_currentIndex)
		{
		case 0:
			StartCoroutine(ActivateFirstStepDelayed());
			break;
		case 1:
			TutorialDialogBubble.SetActive(true);

			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));

			HelloGraphics.SetActive (true);
			helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);
			break;
		case 2:
			TutorialDialogBubble.SetActive(true);
			
			RobotPointing.SetActive(true);

			// Nothing here hides the glow again, so it stays on for steps 3 to 7.
			MissionGlow.SetActive (true);

			StartCoroutine(SetGameObjectActiveIn(1f, ButtonPlay));
			break;
		case 3:
			TutorialDialogBubble.SetActive(true);

			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			
			RobotPointing.SetActive (true);
			break;
		case 4:
			TutorialDialogBubble.SetActive(true);

			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			
			RobotPointing.SetActive (true);
			break;
		case 5:
			TutorialDialogBubble.SetActive(true);
			
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			
			HelloGraphics.SetActive (true);
			helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);

			break;
		case 6:
			TutorialDialogBubble.SetActive(true);
			
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			
			WorriedGraphics.SetActive (true);
			break;
		case 7:
			TutorialDialogBubble.SetActive(true);
			
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			
			HelloGraphics.SetActive (true);
			helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);
			break;
		}
	}

	IEnumerator ActivateFirstStepDelayed()
	{
		Animator helloAnimator = HelloGraphics.GetComponent<Animator>();
		Animator tutorialDialogBubbleAnimator = TutorialDialogBubble.GetComponent<Animator>();
		
		HelloGraphics.SetActive(true);
		// Clip index 1 plays here, while later steps replay clip 0, so the controller needs at
		// least two clips.
		helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);

		yield return new WaitForSecondsRealtime (.5f);
		
		TutorialDialogBubble.SetActive(true);
		tutorialDialogBubbleAnimator.Play(tutorialDialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);

		yield return new WaitForSecondsRealtime (.5f);
		
		StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
	}

}
