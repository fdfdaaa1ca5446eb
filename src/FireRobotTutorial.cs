/*
 * Plays the fire ball tutorial dialog over a level, one line of GlobalStrings.FireBallTutorial per
 * step, with flippers and the pause menu disabled. Start shows the skip button only when the
 * PlayerPrefs flag says the tutorial was finished before, then calls BootstrapText for step 0.
 * Each tap goes through AdvanceText, which either completes the typed line or advances
 * _currentIndex and calls SetDialogGraphics to pick the pose, bubble sprite, text object and font
 * size for the new step. Finishing the last line, pressing skip or choosing no all lead to
 * SkipTutorial. Its DismissTutorial sets the flag, re-enables the pause menu and hands control
 * back through LevelController.OnLevelUIDismiss.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class FireRobotTutorial : BaseTutorial {

	public TextMeshProUGUI SpikyText;
	public TextMeshProUGUI NormalText;

	public Image TextBubble;
	public Sprite NormalTextBubble;
	public Sprite SpikyTextBubble;

	public GameObject DialogBubble;
	public GameObject AggressiveGraphics;
	public GameObject HoldItGraphics;
	public GameObject ProudGraphics;
	public GameObject PensativeGraphics;
	public GameObject ButtonPlay;
	public GameObject SkipButton;

	public override void Awake ()
	{
		base.Awake ();
		
		_tutorialText = GlobalStrings.FireBallTutorial;
	}

	void Start ()
	{			
		_currentIndex = 0;
	
		_currentTextFinished = true;

		GameLogic2d.AreFlippersDisabled = true;

		PauseMenuEnabled.IsPauseMenuEnabled = false;

		_alreadyPlayedTutorial = PlayerPrefs.GetInt (GlobalDeclarations.Tutorial_FireBall, 0) > 0;
		SkipButton.SetActive (_alreadyPlayedTutorial);

		BootstrapText ();
	}

	public void BootstrapText()
	{
		SetDialogGraphics ();
		
		_currentText.text = string.Empty;
		
		_currentTextFinished = false;
		
		// This reads GlobalStrings.FireBallTutorial directly; Awake assigns the same array to
		// _tutorialText.
		StartCoroutine (TypeText (GlobalStrings.FireBallTutorial[_currentIndex], 0f));
	}

	public void AdvanceText(bool forceAdvance = false)
	{
		// Allow instant advance if a player taps the dialog while the text is still being displayed
		var delay = 0f;

		if(!_currentTextFinished)
		{
			// This stops every coroutine on the component, so the pending SetGameObjectActiveIn
			// calls for the play button are cancelled along with the typing.
			StopAllCoroutines();

			_currentText.text = GlobalStrings.FireBallTutorial[_currentIndex];
			_currentTextFinished = true;

			if(!forceAdvance)
			{
				MusicManager.Instance.PlayRobotAdvanceTextSound();

				return;
			}
		}
		
		_currentIndex++;
		
		if(_currentIndex >= GlobalStrings.FireBallTutorial.Length)
		{
			MusicManager.Instance.PlayRobotAdvanceTextSound();

			SkipTutorial();
		}
		else
		{
			SetDialogGraphics ();
			
			_currentTextFinished = false;
			
			StartCoroutine (TypeText (GlobalStrings.FireBallTutorial[_currentIndex], delay));
		}
	}

	public void SkipTutorial()
	{
		MusicManager.Instance.PlayTutorialActionComplete ();

		animator.enabled = true;

		StartCoroutine (DismissTutorial ());
	}

	/// <summary>
	/// Forcing the advance completes a half-typed line and still moves to the next step in one
	/// call.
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
		yield return new WaitForSecondsRealtime (.5f);

		PlayerPrefs.SetInt (GlobalDeclarations.Tutorial_FireBall, 1);
			
		PauseMenuEnabled.IsPauseMenuEnabled = true;

		LevelController.OnLevelUIDismiss(true);
	}


	void SetDialogGraphics()
	{
		// Deactivate all (we only want one active at a time)
		HoldItGraphics.SetActive (false);
		ProudGraphics.SetActive (false);
		PensativeGraphics.SetActive (false);
		AggressiveGraphics.SetActive (false);

		ButtonPlay.SetActive(false);

		// Every step starts from the normal bubble and NormalText, and the spiky steps below
		// override both, so each case only states its differences.
		TextBubble.sprite = NormalTextBubble;

		_currentText = NormalText;

		NormalText.gameObject.SetActive (true);
		SpikyText.gameObject.SetActive (false);
		
		Animator holdItAnimator = HoldItGraphics.GetComponent<Animator>();

		Animator dialogBubbleAnimator = DialogBubble.GetComponent<Animator>();
		
		// Steps 0, 1 and 5 use the spiky bubble with large text and a camera shake. Steps 2 and 3
		// show the proud pose at medium size, and step 4 shows the pensive pose at extra small
		// size.
		switch (_currentIndex)
		{
		case 0:
			// Step 0 shows no pose and plays no sound; it only replays clip 1 of the dialog bubble
			// from its start.
			dialogBubbleAnimator.Play(dialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);
			StartCoroutine(SetGameObjectActiveIn(1f, ButtonPlay, true));
			TextBubble.sprite = SpikyTextBubble;
			_currentText = SpikyText;
			_currentText.fontSize = GlobalDeclarations.LargeDialogFontSize;
			SpikyText.gameObject.SetActive (true);
			NormalText.gameObject.SetActive (false);
			AnimationsManager.CameraShake(GlobalDeclarations.StoryScareCamShake);
			break;
		case 1:
			MusicManager.Instance.PlayRobotAdvanceTextSound();
			holdItAnimator.Play(holdItAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);
			HoldItGraphics.SetActive (true);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
			TextBubble.sprite = SpikyTextBubble;
			_currentText = SpikyText;
			_currentText.fontSize = GlobalDeclarations.LargeDialogFontSize;
			SpikyText.gameObject.SetActive (true);
			NormalText.gameObject.SetActive (false);
			AnimationsManager.CameraShake(GlobalDeclarations.StoryScareCamShake);
			break;
		case 2:
			MusicManager.Instance.PlayRobotAdvanceTextSound();
			// The font size is set on NormalText here, since _currentText was reset to it above.
			_currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
			ProudGraphics.SetActive (true);
			HoldItGraphics.SetActive (false);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
			break;
		case 3:
			MusicManager.Instance.PlayRobotAdvanceTextSound();
			_currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
			ProudGraphics.SetActive (true);
			HoldItGraphics.SetActive (false);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
			break;
		case 4:
			MusicManager.Instance.PlayRobotAdvanceTextSound();
			_currentText.fontSize = GlobalDeclarations.ExtraSmallDialogFontSize;
			PensativeGraphics.SetActive (true);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
			break;
		case 5:
			MusicManager.Instance.PlayRobotAdvanceTextSound();
			AggressiveGraphics.SetActive (true);
			StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
			TextBubble.sprite = SpikyTextBubble;
			_currentText = SpikyText;
			_currentText.fontSize = GlobalDeclarations.LargeDialogFontSize;
			SpikyText.gameObject.SetActive (true);
			NormalText.gameObject.SetActive (false);
			AnimationsManager.CameraShake(GlobalDeclarations.StoryScareCamShake);
			break;
		}
	}

	/// <summary>
	/// Waits the given number of unscaled seconds, then activates the object.
	/// </summary>
	IEnumerator SetGameObjectActiveIn(float delay, GameObject toActivate)
	{
		yield return new WaitForSecondsRealtime (delay);
		
		toActivate.SetActive (true);
	}
}
