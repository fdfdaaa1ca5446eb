/*
 * Runs the first level's tutorial: a robot dialog of GlobalStrings.Level1Tutorial lines that also
 * shows the flipper buttons, plays each flipper's board animation and brings up PauseTutorial.
 * Start disables flippers and the pause menu, shows the skip button only for players whose
 * completion flag is already set, and calls BootstrapText. Taps go through AdvanceText, which
 * keeps a handle to the typing coroutine so that finishing a line early stops only the typing.
 * SetDialogGraphics restyles the dialog for each step, and at step 7 YesTutorial moves on while
 * NoTutorial skips. DismissTutorial restores the saver ball, saves the flag, re-enables the pause
 * menu and calls LevelController.OnLevelUIDismiss.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class Level1Tutorial : BaseTutorial
{
	public TextMeshProUGUI TutorialText;

	public TextMeshProUGUI SpikyText;
	public TextMeshProUGUI NormalText;

	public Image TextBubble;
	public Sprite NormalTextBubble;
	public Sprite SpikyTextBubble;

	public GameObject DialogBubble;
	public GameObject TutorialDialogBubble;
	public GameObject HelloGraphics;
	public GameObject PointingGraphics;
	public GameObject ScaredGraphics;
	public GameObject SadGraphics;
	public GameObject ApologeticGraphics;
	public GameObject ChoiceGraphics;
	public GameObject Alarm;
	public GameObject ButtonPlay;
	public GameObject RightFlipperButton;
	public GameObject LeftFlipperButton;

	public GameObject PauseTutorial;

	public GameObject SkipButton;
	
	public Text YesButton;
	public Text NoButton;
	/// <summary>
	/// This is the handle to the running TypeText coroutine, so AdvanceText can stop it without
	/// touching the delayed button activations.
	/// </summary>
	private Coroutine _typeTextCoroutine;


	public override void Awake ()
	{
		base.Awake ();
		
		_tutorialText = GlobalStrings.Level1Tutorial;
	}

	void Start()
	{
		_currentIndex = 0;

		_currentTextFinished = true;
				
		GameLogic2d.AreFlippersDisabled = true;

		PauseMenuEnabled.IsPauseMenuEnabled = false;

		_alreadyPlayedTutorial = PlayerPrefs.GetInt (GlobalDeclarations.Tutorial1_ControlsComplete, 0) > 0;
		SkipButton.SetActive (_alreadyPlayedTutorial);

		BootstrapText ();
	}
	
	public void BootstrapText()
	{
		SetDialogGraphics ();
		
		_currentText.text = string.Empty;
		
		_currentTextFinished = false;
		
		_typeTextCoroutine = StartCoroutine (TypeText (GlobalStrings.Level1Tutorial[_currentIndex], 0f));
	}
	
	public void AdvanceText(bool forceAdvance = false)
	{
		// Past the last line the tutorial is already being dismissed
		if(_currentIndex >= GlobalStrings.Level1Tutorial.Length)
		{
			return;
		}

		// Allow instant advance if a player taps the dialog while the text is still being displayed
		var delay = 0f;

		if(!_currentTextFinished)
		{
			// Only the typing stops here; a pending SetGameObjectActiveIn for this step still
			// fires.
			StopCoroutine(_typeTextCoroutine);

			_currentText.text = GlobalStrings.Level1Tutorial[_currentIndex];
			_currentTextFinished = true;

			if(!forceAdvance)
			{
				MusicManager.Instance.PlayRobotAdvanceTextSound();

				return;
			}
		}
		
		_currentIndex++;
		
		if(_currentIndex >= GlobalStrings.Level1Tutorial.Length)
		{
			MusicManager.Instance.PlayRobotAdvanceTextSound();

			SkipTutorial();
		}
		else
		{
			SetDialogGraphics ();
			
			_currentTextFinished = false;
			
			_typeTextCoroutine = StartCoroutine (TypeText (GlobalStrings.Level1Tutorial[_currentIndex], delay));
		}
	}

	public void SkipTutorial()
	{
		MusicManager.Instance.PlayTutorialActionComplete ();

		animator.enabled = true;

		StartCoroutine (DismissTutorial ());
	}

	/// <summary>
	/// From the choice at step 7, this moves to step 8 even if the question is still being typed.
	/// </summary>
	public void YesTutorial()
	{
		// Fake advancing
		AdvanceText(true);

		MusicManager.Instance.PlayTutorialActionComplete ();
	}

	public void NoTutorial()
	{
		MusicManager.Instance.PlayTutorialActionComplete ();

		SkipTutorial ();
	}

	IEnumerator DismissTutorial()
	{
		// This runs before the wait, so the saver ball and the completion flag are in place even
		// if the object is disabled during the 0.5 seconds.
		PowerPanelController.SaverBallRoot.SetActive (true);

		PlayerPrefs.SetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 1);
		
		yield return new WaitForSecondsRealtime (.5f);

		PauseMenuEnabled.IsPauseMenuEnabled = true;

		LevelController.OnLevelUIDismiss(true);
	}


	void SetDialogGraphics()
	{
		// Deactivate all (we only want one active at a time)
		ScaredGraphics.SetActive (false);
		HelloGraphics.SetActive (false);
		SadGraphics.SetActive (false);
		ApologeticGraphics.SetActive (false);
		ChoiceGraphics.SetActive (false);		
		PointingGraphics.SetActive (false);

		PauseTutorial.SetActive (false);

		ButtonPlay.SetActive(false);

		// Each step starts from NormalText in the normal bubble, with the tutorial bubble, flipper
		// buttons, pause hint and every pose hidden. DialogBubble and Alarm are not reset, so they
		// keep whatever the last step that touched them set.
		TextBubble.sprite = NormalTextBubble;

		_currentText = NormalText;

		NormalText.gameObject.SetActive (true);
		SpikyText.gameObject.SetActive (false);

		TutorialDialogBubble.SetActive(false);
		RightFlipperButton.SetActive (false);
		LeftFlipperButton.SetActive (false);
				
		Animator helloAnimator = HelloGraphics.GetComponent<Animator>();

		Animator dialogBubbleAnimator = DialogBubble.GetComponent<Animator>();

		Animator tutorialDialogBubbleAnimator = TutorialDialogBubble.GetComponent<Animator>();
		
		// Steps 1, 6, 8 and any index from 14 on fall to the default case. Steps 7, 9, 10 and 12
		// never activate ButtonPlay; steps 9 and 10 activate a flipper button after 1.5 seconds
		// instead.
		switch (_currentIndex)
		{
		case 0:
			_currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
			HelloGraphics.SetActive (true);
			helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);
			dialogBubbleAnimator.Play(dialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);
			StartCoroutine(SetGameObjectActiveIn(1f, ButtonPlay));
			break;
		case 2:
			_currentText.fontSize = GlobalDeclarations.LargeDialogFontSize;
			MusicManager.Instance.PlayRobotAdvanceTextSound();

			// The alarm turned on here stays on through steps 3 and 4, until step 5 hides it.
			SadGraphics.SetActive (true);
			Alarm.SetActive (true);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			break;
		case 3:
		case 4:
			MusicManager.Instance.PlayRobotAdvanceTextSound();

			ScaredGraphics.SetActive (true);

			TextBubble.sprite = SpikyTextBubble;
			_currentText = SpikyText;
			_currentText.fontSize = GlobalDeclarations.LargeDialogFontSize;
			SpikyText.gameObject.SetActive (true);
			NormalText.gameObject.SetActive (false);

			AnimationsManager.CameraShake(GlobalDeclarations.StoryScareCamShake);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			break;
		case 5:
			MusicManager.Instance.PlayRobotAdvanceTextSound();
			_currentText.fontSize = GlobalDeclarations.SmallDialogFontSize;
			ApologeticGraphics.SetActive (true);
			Alarm.SetActive (false);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			break;
		case 7:
			MusicManager.Instance.PlayRobotAdvanceTextSound();
			_currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
			ChoiceGraphics.SetActive (true);
			HelloGraphics.SetActive (true);
			helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);

			YesButton.text = GlobalStrings.YesButtonText;
			NoButton.text = GlobalStrings.NoButtonText;
			break;
		case 9:
			// Steps 9 to 11 type into TutorialText inside TutorialDialogBubble, and DialogBubble,
			// hidden here, only comes back at step 12.
			_currentText = TutorialText;
			_currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;

			DialogBubble.SetActive (false);
			TutorialDialogBubble.SetActive(true);
			StartCoroutine(SetGameObjectActiveIn(1.5f, LeftFlipperButton));
			HelloGraphics.SetActive (true);
			helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[2].name, 0, 0);
			// The clip name comes from DialogBubble's controller but is played on the tutorial
			// bubble's animator, so that animator needs a state with the same name.
			tutorialDialogBubbleAnimator.Play(dialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);
			break;
		case 10:
			_currentText = TutorialText;
			_currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;

			TutorialDialogBubble.SetActive(true);
			StartCoroutine(SetGameObjectActiveIn(1.5f, RightFlipperButton));
			BoardStateManager.Instance.PlayLeftFlipperAnimation();
			break;
		case 11:
			_currentText = TutorialText;
			_currentText.fontSize = GlobalDeclarations.LargeDialogFontSize;
			// Later steps do not reset this centred alignment; they switch back to NormalText
			// instead.
			_currentText.alignment = TextAlignmentOptions.Center;

			TutorialDialogBubble.SetActive(true);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));

			BoardStateManager.Instance.PlayRightFlipperAnimation();
			break;
		case 12:
			_currentText = NormalText;
			_currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
			
			DialogBubble.SetActive (true);
			TutorialDialogBubble.SetActive(false);
			PointingGraphics.SetActive (true);

			PauseTutorial.SetActive (true);
			// SetUpdate(true) makes DOTween run this scale tween on unscaled time.
			PauseTutorial.transform.DOScale (Vector3.one, 1f).SetUpdate(true);
			
			// Nothing later shows the skip button again, so it stays hidden for steps 12 and 13.
			SkipButton.SetActive (false);

			MusicManager.Instance.PlayRobotAdvanceTextSound ();

			dialogBubbleAnimator.Play(dialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);

			break;
		case 13:
			_currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;

			HelloGraphics.SetActive (true);
			helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));

			SkipButton.SetActive (false);

			break;
		default:
			MusicManager.Instance.PlayRobotAdvanceTextSound();
			_currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
			HelloGraphics.SetActive (true);

			helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay));
			break;
		}
	}
}
