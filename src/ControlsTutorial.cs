/*
 * Runs the first-level controls tutorial as a numbered sequence of typed lines from
 * GlobalStrings.ControlsTutorial. The step index picks what SetDialogGraphics shows, and
 * AdvanceText moves it forward. Taps, the pause button and the robot arm's launch callbacks all
 * feed AdvanceText or SkipTutorial. Every step writes to shared static switches:
 * GameLogic2d.AreFlippersDisabled, PauseMenuEnabled.IsPauseMenuEnabled and TutorialIsActive. When
 * the stored completion flag is already set, Start skips the sequence and goes straight to the
 * already-seen exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ControlsTutorial : BaseTutorial
{
    /// <summary>
    /// Set true in Start only when the tutorial actually runs, and set false at the start of
    /// DismissTutorial; the already-seen path never touches it.
    /// </summary>
    public static bool TutorialIsActive;
    public TextMeshProUGUI TutorialText;
    public TextMeshProUGUI NormalText;
    public Image TextBubble;
    public Sprite NormalTextBubble;
    public GameObject DialogBubble;
    public GameObject TutorialDialogBubble;
    public GameObject ButtonPlay;
    public GameObject RightFlipperButton;
    public GameObject LeftFlipperButton;
    public GameObject PauseTutorial;
    public GameObject SkipButton;
    public GameObject NextTextArrow;
    public GameObject ResumeArrow;

    /// <summary>
    /// Re-entry lock for AdvanceText. Each call sets it, and SetDialogGraphics or the
    /// complete-the-line branch clears it. Once the last line is passed it stays set, so later taps
    /// do nothing while the tutorial closes.
    /// </summary>
    private bool _textAdvanceDisabled;
    /// <summary>
    /// Handle to the running typewriter, so AdvanceText can stop that coroutine alone and leave the
    /// delayed activations from SetDialogGraphics running.
    /// </summary>
    private Coroutine _typeTextCoroutine;

    public override void Awake()
    {
        base.Awake();
        _tutorialText = GlobalStrings.ControlsTutorial;
    }

    public void OnDisable()
    {
        base.OnDestroy();
    }

    private void Start()
    {
        // PressPauseButton later sets the time scale to 0, so it starts here at normal speed.
        Time.timeScale = 1;
        // DismissTutorial writes 1 under this key, so any value above 0 counts as completed.
        _alreadyPlayedTutorial =
            PlayerPrefs.GetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 0) > 0;
        _textAdvanceDisabled = false;
        // Hidden for both paths; TutorialAlreadySeen and SkipTutorial show it again.
        MenuLogic2d.Instance.PauseButton.SetActive(false);
        
        if (_alreadyPlayedTutorial)
        {
            PauseMenuEnabled.IsPauseMenuEnabled = false;
            TutorialAlreadySeen();

            return;
        }

        _currentIndex = 0;
        _currentTextFinished = true;
        GameLogic2d.AreFlippersDisabled = true;
        PauseMenuEnabled.IsPauseMenuEnabled = false;
        SkipButton.SetActive(false);
        // The arm callbacks drive the middle of the tutorial: launch start hides the bubble, a
        // full charge advances a step, and the launch itself ends the tutorial. SkipTutorial
        // clears all three.
        RobotArmAnimation.BallLaunchedCallback = BallLaunchCallback;
        RobotArmAnimation.BallChargedCallback = BallChargedCallback;
        RobotArmAnimation.BallLaunchStartedCallback = BallLaunchStartedCallback;
        TutorialIsActive = true;
        BootstrapText();
    }

    public void BootstrapText()
    {
        StartCoroutine(BootstrapDelayed());
    }

    public IEnumerator BootstrapDelayed()
    {
        // Uses a realtime wait, so the first line still appears if the time scale is 0.
        yield return new WaitForSecondsRealtime(.5f);
        
        SetDialogGraphics();

        _currentText.text = string.Empty;
        _currentTextFinished = false;

        _typeTextCoroutine = StartCoroutine(TypeText(_tutorialText[_currentIndex], 0, TextAlignmentOptions.TopLeft));
    }

    public void AdvanceText(bool forceAdvance = false)
    {
        // While locked, repeated input is ignored. For example, a tap and BallChargedCallback
        // arriving in the same frame advance only one step.
        if (_textAdvanceDisabled)
            return;
        _textAdvanceDisabled = true;
        ButtonPlay.SetActive(false);

        if (!_currentTextFinished)
        {
            // Stops only the typewriter, so the first tap completes the line instead of advancing
            // and the pending delayed activations still run.
            StopCoroutine(_typeTextCoroutine);
            _currentText.text = _tutorialText[_currentIndex];
            _currentTextFinished = true;
            
            // With forceAdvance the same call goes on to the next step. For example, on step 2
            // with text still typing, BallChargedCallback stops the typing, writes the full line,
            // moves to step 3 and starts typing it.
            if (!forceAdvance)
            {
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                _textAdvanceDisabled = false;
                return;
            }
        }

        _currentIndex++;

        // Passing the last line ends the tutorial instead of indexing past the array.
        if (_currentIndex >= _tutorialText.Length)
        {
            MusicManager.Instance.PlayRobotAdvanceTextSound();
            SkipTutorial();
            return;
        }

        // Runs after the index increment, because the switch inside reads the new step.
        SetDialogGraphics();
        
        _currentTextFinished = false;
        TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        if (_currentIndex.Equals(2))
        {
            alignment = TextAlignmentOptions.Center;
        }
        _typeTextCoroutine = StartCoroutine(TypeText(_tutorialText[_currentIndex], 0, alignment));
    }
    
    public void ButtonSkipPressed()
    {
        // Stops a second press while the button waits to hide.
        SkipButton.GetComponent<Button>().interactable = false;
        BallGenerator2d.Instance.OnGameStart(.5f);
        SkipTutorial();
        // Started after SkipTutorial, whose StopAllCoroutines would cancel it.
        StartCoroutine(SetGameObjectActiveIn(.5f, SkipButton, false));
    }

    private void TutorialAlreadySeen()
    {
        // This stops only the coroutines started by this component, including the delayed
        // BootstrapDelayed, before the exit delay begins.
        StopAllCoroutines();
        MusicManager.Instance.PlayTutorialActionComplete();
        animator.enabled = true;
        MenuLogic2d.Instance.PauseButton.SetActive(true);
        // Unlike SkipTutorial, this path writes no completion flag, leaves TutorialIsActive alone
        // and reports OnTutorialSeen instead of OnTutorialDismissed.
        StartCoroutine(SeenTutorial());
    }

    /// <summary>
    /// Shared exit for the last line, the ball launch, NoTutorial and the skip button.
    /// </summary>
    private void SkipTutorial()
    {
        // Cleared first, so a later arm event cannot call back into a tutorial that is closing.
        RobotArmAnimation.BallLaunchedCallback = null;
        RobotArmAnimation.BallChargedCallback = null;
        RobotArmAnimation.BallLaunchStartedCallback = null;
        
        StopAllCoroutines();
        MusicManager.Instance.PlayTutorialActionComplete();
        animator.enabled = true;
        MenuLogic2d.Instance.PauseButton.SetActive(true);
        StartCoroutine(DismissTutorial());
    }

    private IEnumerator SeenTutorial()
    {
        yield return new WaitForSecondsRealtime(1f);
        LevelController.OnTutorialSeen();
    }
    
    private IEnumerator DismissTutorial()
    {
        TutorialIsActive = false;
        // The flag is cleared and saved at once, before the one-second realtime wait that precedes
        // the level controller notice.
        PlayerPrefs.SetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 1);
        yield return new WaitForSecondsRealtime(1f);
        LevelController.OnTutorialDismissed();
    }

    public void PressPauseButton()
    {
        // The forced advance leaves the pause-explanation step before time stops. The menu gets
        // PauseButtonCallback, which advances one more step when the menu invokes it.
        AdvanceText(true);
        Time.timeScale = 0;
        MenuLogic2d.Instance.PressPauseButton(PauseButtonCallback);
    }

    public void PauseButtonCallback(string param)
    {
        AdvanceText(true);
    }

    public void BallLaunchStartedCallback(string param)
    {
        TutorialDialogBubble.SetActive(false);
    }

    public void BallLaunchCallback(string param)
    {
        SkipTutorial();
    }

    public void BallChargedCallback(string param)
    {
        AdvanceText(true);
    }

    public void YesTutorial()
    {
        AdvanceText(true);
        MusicManager.Instance.PlayTutorialActionComplete();
    }

    public void NoTutorial()
    {
        MusicManager.Instance.PlayTutorialActionComplete();
        SkipTutorial();
    }

    /// <summary>
    /// Resets every tutorial element to hidden and clears the advance lock, then shows the elements
    /// for the current step.
    /// </summary>
    private void SetDialogGraphics()
    {
        PauseTutorial.SetActive(false);
        PauseMenuEnabled.IsPauseMenuEnabled = false;
        TextBubble.sprite = NormalTextBubble;
        _currentText = NormalText;
        NormalText.gameObject.SetActive(true);
        NextTextArrow.SetActive(false);
        ButtonPlay.SetActive(false);
        ResumeArrow.SetActive(false);
        TutorialDialogBubble.SetActive(false);
        RightFlipperButton.SetActive(false);
        LeftFlipperButton.SetActive(false);
        _textAdvanceDisabled = false;

        var closeMessageAnimator = DialogBubble.GetComponent<Animator>();
        var messageAnimator = TutorialDialogBubble.GetComponent<Animator>();
        
        // This deactivation fires at 0.35 s. On step 4 the 0.5 s activation runs after it, so the
        // resume arrow ends up visible; on other steps it ends up hidden.
        StartCoroutine(SetGameObjectActiveIn(.35f, ResumeArrow, false));
        GameLogic2d.AreFlippersDisabled = true;
        PauseMenuEnabled.IsPauseMenuEnabled = false;

        switch (_currentIndex)
        {
            case 0:
                _currentText = TutorialText;
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                DialogBubble.SetActive(false);
                TutorialDialogBubble.SetActive(true);
                // Step 0 staggers its elements: the skip button appears at 0.5 s and the left
                // flipper button at 1 s.
                StartCoroutine(EnableFlipperTutorialButton(1, LeftFlipperButton));
                messageAnimator.Play(closeMessageAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
                StartCoroutine(SetGameObjectActiveIn(.5f, SkipButton, true));
                break;
            case 1:
                _currentText = TutorialText;
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                TutorialDialogBubble.SetActive(true);
                StartCoroutine(EnableFlipperTutorialButton(.5f, RightFlipperButton));
                BoardStateManager.Instance.PlayLeftFlipperAnimation();
                break;
            case 2:
                _currentText = TutorialText;
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                TutorialDialogBubble.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
                BoardStateManager.Instance.PlayRightFlipperAnimation();
                AnimationsManager.CameraShake(GlobalDeclarations.StoryScareCamShake);
                NextTextArrow.SetActive(true);
                break;
            case 3:
                // Only step 3 enables the pause menu, and step 4 turns it off again.
                PauseMenuEnabled.IsPauseMenuEnabled = true;
                _currentText = NormalText;
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                DialogBubble.SetActive(true);
                TutorialDialogBubble.SetActive(false);
                // Vector3.up gives an x scale of 0 and a y scale of 1. The panel then grows
                // horizontally to full width over one second. SetUpdate(true) runs the tween on
                // unscaled time, so it still plays when the time scale is 0.
                PauseTutorial.transform.localScale = Vector3.up;
                PauseTutorial.SetActive(true);
                PauseTutorial.transform.DOScaleX(1, 1).SetEase(Ease.OutBack).SetUpdate(true);
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                closeMessageAnimator.Play(closeMessageAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
                break;
            case 4:
                PauseMenuEnabled.IsPauseMenuEnabled = false;
                StartCoroutine(SetGameObjectActiveIn(.5f, ResumeArrow, true));
                // This step keeps NormalText, the text reset at the top of the method.
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                break;
            case 5:
                _currentText = TutorialText;
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                _currentText.alignment = TextAlignmentOptions.Center;
                TutorialDialogBubble.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(1f, ButtonPlay, true));
                DialogBubble.SetActive(false);
                BoardStateManager.Instance.PlayRightFlipperAnimation();
                AnimationsManager.CameraShake(GlobalDeclarations.StoryScareCamShake);
                messageAnimator.Play(closeMessageAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
                NextTextArrow.SetActive(true);
                // Step 5 freezes camera movement and step 7 releases it.
                CameraSmoothness.FreezeCameraMovement = true;
                break;
            case 6:
                SkipButton.SetActive(false);
                _currentText = TutorialText;
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                TutorialDialogBubble.SetActive(true);
                DialogBubble.SetActive(false);
                // Step 6 starts ball generation. The tutorial then waits for the arm callbacks
                // rather than the play button.
                BallGenerator2d.Instance.OnGameStart(.5f);
                break;
            case 7:
                SkipButton.SetActive(false);
                _currentText = TutorialText;
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                TutorialDialogBubble.SetActive(true);
                DialogBubble.SetActive(false);
                CameraSmoothness.FreezeCameraMovement = false;
                break;
            case 8:
                SkipButton.SetActive(false);
                _currentText = TutorialText;
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                TutorialDialogBubble.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
                NextTextArrow.SetActive(true);
                break;
            default:
                // This covers any index from 9 up to the last line.
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
                break;
        }
    }

    /// <summary>
    /// Shrinks the first child to zero and turns its animator off before the wait, so nothing shows
    /// until the realtime delay ends. It then activates the object (or deactivates it if state is
    /// false) and scales the child to full size over 0.5 s of unscaled time. The animator is turned
    /// back on only after that same 0.5 s. The local animator variable hides the inherited animator
    /// field.
    /// </summary>
    protected IEnumerator EnableFlipperTutorialButton(float delay, GameObject toActivate, bool state = true)
    {
        var firstChild = toActivate.transform.GetChild(0);
        Animator animator = firstChild.GetComponent<Animator>();
        animator.enabled = false;
        firstChild.localScale = Vector3.zero;
        yield return new WaitForSecondsRealtime(delay);
        toActivate.SetActive(state);
        var tween = firstChild.DOScale(Vector3.one, .5f).SetEase(Ease.Linear).SetUpdate(true);
        
        yield return new WaitForSecondsRealtime(.5f);
        animator.enabled = true;
    }

    /// <summary>
    /// A MovementEffects coroutine: after one second it plays the ball entrance and clears the
    /// advance lock.
    /// </summary>
    private IEnumerator<float> _EnableArm()
    {
        yield return MovementEffects.Timing.WaitForSeconds(1f);
        AnimationsManager.Instance.PlayBallEntrance();
        _textAdvanceDisabled = false;
    }
}
