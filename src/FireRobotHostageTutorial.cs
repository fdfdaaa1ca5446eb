/*
 * Plays the caged-robot story from GlobalStrings.FireRobotHostageTutorial. Flippers, the pause
 * menu and the ball entrance stay off, but game time is not stopped. Each step restyles the bubble
 * between spiky and normal, swaps the robot pose, may shake the camera, and brings back the play
 * button after a delay. Going past the last line freezes camera movement, then after half a second
 * saves completion, enables the pause menu and tells the level controller to dismiss the UI.
 */
using System.Collections;
using DG.Tweening;
using MovementEffects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FireRobotHostageTutorial : BaseTutorial
{
    public TextMeshProUGUI SpikyText;
    public TextMeshProUGUI NormalText;
    public Image TextBubble;
    public Sprite NormalTextBubble;
    public Sprite SpikyTextBubble;
    public GameObject DialogBubble;
    public GameObject HelloGraphics;
    public GameObject PointingGraphics;
    public GameObject ScaredGraphics;
    public GameObject SadGraphics;
    public GameObject ApologeticGraphics;
    public GameObject CagedRobotGraphics;
    public GameObject ButtonPlay;
    public GameObject SkipButton;
    private Coroutine _typeTextCoroutine;

    public override void Awake()
    {
        base.Awake();
        // BootstrapText and AdvanceText read GlobalStrings.FireRobotHostageTutorial directly
        // rather than this field.
        _tutorialText = GlobalStrings.FireRobotHostageTutorial;
    }

    private void Start()
    {
        _currentIndex = 0;
        _currentTextFinished = true;
        GameLogic2d.AreFlippersDisabled = true;
        PauseMenuEnabled.IsPauseMenuEnabled = false;
        // Stops the ball entrance for the story. Nothing in this class restarts it.
        AnimationsManager.Instance.StopBallEntrance();
        _alreadyPlayedTutorial = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial_FireRobotHostage, 0) > 0;
        ButtonPlay.SetActive(false);
        // Repeat viewers get the skip button immediately; first-time viewers never see it.
        SkipButton.SetActive(_alreadyPlayedTutorial);
        BootstrapText();
    }

    public void BootstrapText()
    {
        SetDialogGraphics();

        _currentText.text = string.Empty;
        _currentTextFinished = false;

        // The first line passes 1f as the second argument to TypeText; later lines in AdvanceText
        // pass 0.
        _typeTextCoroutine = StartCoroutine(TypeText(GlobalStrings.FireRobotHostageTutorial[_currentIndex], 1f, TextAlignmentOptions.TopLeft));
    }

    public void AdvanceText(bool forceAdvance = false)
    {
        // Past the last line the story is already being dismissed.
        if (_currentIndex >= GlobalStrings.FireRobotHostageTutorial.Length)
        {
            return;
        }

        if (!_currentTextFinished)
        {
            StopCoroutine(_typeTextCoroutine);
            _currentText.text = GlobalStrings.FireRobotHostageTutorial[_currentIndex];
            _currentTextFinished = true;
            // A plain tap only completes the typing, and the play sound confirms it. A forced call
            // goes on to the next step.
            if (!forceAdvance)
            {
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                return;
            }
        }

        _currentIndex++;

        if (_currentIndex >= GlobalStrings.FireRobotHostageTutorial.Length)
        {
            MusicManager.Instance.PlayRobotAdvanceTextSound();
            SkipTutorial();
            return;
        }

        SetDialogGraphics();
        
        _currentTextFinished = false;

        _typeTextCoroutine = StartCoroutine(TypeText(GlobalStrings.FireRobotHostageTutorial[_currentIndex], 0, TextAlignmentOptions.TopLeft));
    }

    public void SkipTutorial()
    {
        MusicManager.Instance.PlayTutorialActionComplete();
        animator.enabled = true;
        // Camera movement is frozen at once, before the half-second exit wait, and DismissTutorial
        // does not release it.
        CameraSmoothness.FreezeCameraMovement = true;
        StartCoroutine(DismissTutorial());
    }

    private IEnumerator DismissTutorial()
    {
        yield return new WaitForSecondsRealtime(.5f);
        // Unlike the objectives tutorial, completion is saved only after the wait.
        PlayerPrefs.SetInt(GlobalDeclarations.Tutorial_FireRobotHostage, 1);
        PauseMenuEnabled.IsPauseMenuEnabled = true;
        LevelController.OnLevelUIDismiss(true);
    }

    /// <summary>
    /// First resets everything to the normal bubble and normal text with all poses hidden, then
    /// each step overrides the parts it needs. Steps 3 and above use NormalText at medium size, and
    /// steps 0 to 2 switch to the spiky bubble at large size.
    /// </summary>
    private void SetDialogGraphics()
    {
        ScaredGraphics.SetActive(false);
        HelloGraphics.SetActive(false);
        SadGraphics.SetActive(false);
        ApologeticGraphics.SetActive(false);
        PointingGraphics.SetActive(false);
        CagedRobotGraphics.SetActive(false);
        ButtonPlay.SetActive(false);
        TextBubble.sprite = NormalTextBubble;
        _currentText = NormalText;
        NormalText.gameObject.SetActive(true);
        SpikyText.gameObject.SetActive(false);

        var scaredAnimator = ScaredGraphics.GetComponent<Animator>();
        var cagedRobotAnimator = CagedRobotGraphics.GetComponent<Animator>();
        var dialogBubbleAnimator = DialogBubble.GetComponent<Animator>();

        switch (_currentIndex)
        {
            case 0:
                TextBubble.sprite = SpikyTextBubble;
                _currentText = SpikyText;
                _currentText.fontSize = GlobalDeclarations.LargeDialogFontSize;
                // The entrance coroutine starts within this call and runs up to its first wait at
                // once, so the bubble and spiky text hidden here become active again before this
                // method returns.
                DialogBubble.SetActive(false);
                SpikyText.gameObject.SetActive(false);
                NormalText.gameObject.SetActive(false);
                // This and the entrance coroutine each activate the play button: this one at 1 s,
                // the entrance chain at 1.5 s.
                StartCoroutine(SetGameObjectActiveIn(1, ButtonPlay, true));
                StartCoroutine(EnableFireRobotEntrance());
                break;
            case 1:
                CagedRobotGraphics.SetActive(true);
                cagedRobotAnimator.Play(dialogBubbleAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0f);
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                TextBubble.sprite = SpikyTextBubble;
                _currentText = SpikyText;
                _currentText.fontSize = GlobalDeclarations.LargeDialogFontSize;
                SpikyText.gameObject.SetActive(true);
                NormalText.gameObject.SetActive(false);
                AnimationsManager.CameraShake(GlobalDeclarations.StoryScareCamShake);
                StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
                break;
            case 2:
                ScaredGraphics.SetActive(true);
                // The Image is turned off before the second clip plays on this object's animator.
                ScaredGraphics.GetComponent<Image>().enabled = false;
                TextBubble.sprite = SpikyTextBubble;
                _currentText = SpikyText;
                _currentText.fontSize = GlobalDeclarations.LargeDialogFontSize;
                SpikyText.gameObject.SetActive(true);
                NormalText.gameObject.SetActive(false);
                AnimationsManager.CameraShake(GlobalDeclarations.StoryScareCamShake);
                scaredAnimator.Play(scaredAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
                dialogBubbleAnimator.Play(dialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
                StartCoroutine(SetGameObjectActiveIn(1, ButtonPlay, true));
                break;
            case 3:
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                // Step 3 and the default case show the scared pose; step 4 shows the sad one.
                ScaredGraphics.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
                break;
            case 4:
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                SadGraphics.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
                break;
            default:
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                _currentText.fontSize = GlobalDeclarations.MediumDialogFontSize;
                ScaredGraphics.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
                break;
        }
    }

    /// <summary>
    /// Realtime timeline for step 0. The bubble and spiky text appear at once and the bubble plays
    /// its second clip. At 0.5 s the caged robot appears with its animator re-enabled on the second
    /// clip. At 1 s come the sound and camera shake, and the play button follows at 1.5 s.
    /// </summary>
    private IEnumerator EnableFireRobotEntrance()
    {
        var cagedAnimator = CagedRobotGraphics.GetComponent<Animator>();
        var dialogBubbleAnimator = DialogBubble.GetComponent<Animator>();
        cagedAnimator.enabled = false;
        DialogBubble.SetActive(true);
        SpikyText.gameObject.SetActive(true);
        dialogBubbleAnimator.Play(dialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
        yield return new WaitForSecondsRealtime(.5f);
        CagedRobotGraphics.SetActive(true);
        cagedAnimator.enabled = true;
        cagedAnimator.Play(cagedAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
        yield return new WaitForSecondsRealtime(.5f);
        StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
        MusicManager.Instance.PlayRobotAdvanceTextSound();
        AnimationsManager.CameraShake(GlobalDeclarations.StoryScareCamShake);
    }
}
