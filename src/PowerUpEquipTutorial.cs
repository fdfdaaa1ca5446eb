/*
 * Runs the robot tutorial for equipping a power-up, one step per string in
 * GlobalStrings.PowerUpEquipTutorial. Start fills slots 1 to 3, then SetDialogGraphics shows each
 * step and TypeText types it. AdvanceText completes a half-typed string on the first tap and moves
 * on after that. OpenPowerUpSelection and OnEquipSaverBallPressed are public entry points that
 * also advance. Several steps run timed coroutines that move the dialog bubble and bring in
 * graphics, and finishing records the tutorial as done in PlayerPrefs.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;

public class PowerUpEquipTutorial : BaseTutorial
{
    public GameObject TutorialDialogBubble;
    public GameObject ButtonPlay;
    public TextMeshProUGUI TutorialText;

    public GameObject HelloGraphics;
    public GameObject WorriedGraphics;
    public GameObject PowerUpPopUpArrow;
    public GameObject EquipButtonArrow;
    public GameObject ShopArrow;
    public GameObject SlotArrow;
    public GameObject UIBlockingLayer;
    public GameObject NextToContinue;
    public GameObject PowerUpSelectionPopUp;

    private float _textDelay = 4f;

    public override void Awake()
    {
        base.Awake();
        _tutorialText = GlobalStrings.PowerUpEquipTutorial;
    }

    private void Start()
    {
        _currentIndex = 0;
        _currentTextFinished = true;
        
        // Slots are set before the first step so each run starts from the same equipment: HealBall
        // in slot 1, NormalBall in slots 2 and 3.
        InventoryManager.SetEquipmentForSlot(1, GlobalDeclarations.PowerUps.HealBall);
        InventoryManager.SetEquipmentForSlot(2, GlobalDeclarations.PowerUps.NormalBall);
        InventoryManager.SetEquipmentForSlot(3, GlobalDeclarations.PowerUps.NormalBall);
        
        BootstrapText();
    }

    public void BootstrapText()
    {
        SetDialogGraphics();
        _currentText.text = string.Empty;
        _currentTextFinished = false;
        // SetDialogGraphics runs first because it assigns _currentText; 2.1f is the typing delay
        // for step 0.
        StartCoroutine(TypeText(_tutorialText[_currentIndex], 2.1f, TextAlignmentOptions.TopLeft));
    }

    public void AdvanceText(bool forceAdvance = false)
    {
        // The delay is chosen from the step being left: leaving step 2 types step 3 after 0.9
        // seconds, leaving step 3 types step 4 after 1.6, and other steps start at once.
        var delay = 0f;
        if (_currentIndex == 2) { delay = 0.9f; }
        if (_currentIndex == 3) { delay = 1.6f; }

        if (!_currentTextFinished)
        {
            // StopAllCoroutines also cancels pending timed steps and SetGameObjectActiveIn calls,
            // so a tap during a step's intro stops the rest of that intro.
            this.StopAllCoroutines();
            _currentText.text = _tutorialText[_currentIndex];
            _currentTextFinished = true;
            if (!forceAdvance)
            {
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                return;
            };
        }

        _currentIndex++;
        // Past the last string the tutorial ends instead of typing.
        if (_currentIndex >= _tutorialText.Length)
        {
            MusicManager.Instance.PlayRobotAdvanceTextSound();
            SkipTutorial();
        }
        else
        {
            SetDialogGraphics();
            _currentTextFinished = false;
            StartCoroutine(TypeText(_tutorialText[_currentIndex], delay, TextAlignmentOptions.TopLeft));
        }
    }

    public void OpenPowerUpSelection()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        // With forceAdvance left false, a call while text is still typing only completes the
        // string and does not change step.
        PowerUpSelectionPopUp.SetActive(true);
        AdvanceText();
    }

    public void OnEquipSaverBallPressed()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        AdvanceText();
    }

    public void SkipTutorial()
    {
        ShopArrow.SetActive(false);
        // The PlayerPrefs flag is written as 1 so the finished tutorial is recorded across
        // sessions.
        PlayerPrefs.SetInt(GlobalDeclarations.Tutorial6_PowerUpEquip, 1);
        MusicManager.Instance.PlayTutorialActionComplete();
        animator.enabled = true;
        StartCoroutine(DismissTutorial());
    }

    private IEnumerator DismissTutorial()
    {
        yield return new WaitForSecondsRealtime(.5f);
        this.gameObject.SetActive(false);
    }

    private void SetDialogGraphics()
    {
        // Every step object, including all three arrows and NextToContinue, is hidden first, so
        // each case turns on only what its step needs.
        HelloGraphics.SetActive(false);
        WorriedGraphics.SetActive(false);
        TutorialDialogBubble.SetActive(false);
        PowerUpPopUpArrow.SetActive(false);
        ButtonPlay.SetActive(false);
        NextToContinue.SetActive(false);

        EquipButtonArrow.SetActive(false);
        ShopArrow.SetActive(false);
        SlotArrow.SetActive(false);

        _currentText = TutorialText;
        var robotAnimator = WorriedGraphics.GetComponent<Animator>();

        switch (_currentIndex)
        {
            case 0:
                StartCoroutine(ActivateFirstStepDelayed());
                break;

            case 1:
                TutorialDialogBubble.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay, true));
                WorriedGraphics.SetActive(true);
                NextToContinue.SetActive(true);
                break;

            case 2:
                TutorialDialogBubble.SetActive(true);
                WorriedGraphics.SetActive(true);
                PowerUpPopUpArrow.SetActive(true);
                // Step 2 shows the pop-up arrow but no play button or NextToContinue.
                robotAnimator.Play(robotAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);
                break;
            case 3:
                TutorialDialogBubble.SetActive(true);
                // Blendable moves are relative: down 7 here, back up 7 in step 4, and down 7 again
                // in step 6.
                TutorialDialogBubble.transform.DOBlendableMoveBy(Vector3.down * 7f, 1.5f);
                StartCoroutine(SetGameObjectActiveIn(2f, EquipButtonArrow, true));
                // Hands this instance to ConfigurePowerUpList through its static field.
                ConfigurePowerUpList.PowerUpEquipTutorial = this;
                break;
            case 4:
                StartCoroutine(ActivateFourthStepDelayed());
                break;

            case 5:
                ShopArrow.SetActive(true);
                TutorialDialogBubble.SetActive(true);
                WorriedGraphics.SetActive(true);
                robotAnimator.enabled = false;
                robotAnimator.enabled = true;

                robotAnimator.Play(robotAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);
                NextToContinue.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
                break;

            case 6:
                StartCoroutine(ActivateSixthStepDelayed());
                break;
        }
    }

    /// <summary>
    /// Step 0's intro: the robot appears after one second of real time, the bubble half a second
    /// later, and the blocking layer lifts after another half second.
    /// </summary>
    private IEnumerator ActivateFirstStepDelayed()
    {
        Animator helloAnimator = HelloGraphics.GetComponent<Animator>();
        Animator tutorialDialogBubbleAnimator = TutorialDialogBubble.GetComponent<Animator>();

        yield return new WaitForSecondsRealtime(1f);

        HelloGraphics.SetActive(true);
        helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);

        yield return new WaitForSecondsRealtime(0.5f);

        TutorialDialogBubble.SetActive(true);
        tutorialDialogBubbleAnimator.Play(tutorialDialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);
        yield return new WaitForSecondsRealtime(0.5f);
        
        StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay, true));
        UIBlockingLayer.SetActive(false);
        NextToContinue.SetActive(true);
    }

    /// <summary>
    /// Step 4 brings the bubble back up before the robot reappears and the UI unblocks.
    /// </summary>
    private IEnumerator ActivateFourthStepDelayed()
    {
        TutorialDialogBubble.SetActive(true);
        yield return new WaitForSecondsRealtime(0.7f);

        TutorialDialogBubble.transform.DOBlendableMoveBy(Vector3.up * 7f, duration: 1.3f);

        Animator helloAnimator = HelloGraphics.GetComponent<Animator>();
        yield return new WaitForSecondsRealtime(0.5f);

        HelloGraphics.SetActive(true);
        helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);
        yield return new WaitForSecondsRealtime(0.5f);

        StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay, true));
        UIBlockingLayer.SetActive(false);
        NextToContinue.SetActive(true);
    }

    private IEnumerator ActivateSixthStepDelayed()
    {
        TutorialDialogBubble.SetActive(true);

        Animator robotAnimator = WorriedGraphics.GetComponent<Animator>();
        WorriedGraphics.SetActive(true);

        robotAnimator.Play(robotAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);
        yield return new WaitForSecondsRealtime(0.7f);

        TutorialDialogBubble.transform.DOBlendableMoveBy(Vector3.down * 7f, duration: 1.3f);
        // Waits the full 1.3-second move before hiding the robot.
        yield return new WaitForSecondsRealtime(1.3f);
        WorriedGraphics.SetActive(false);

        StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay, true));
        UIBlockingLayer.SetActive(false);
        NextToContinue.SetActive(true);
        // Only step 6 shows SlotArrow.
        SlotArrow.SetActive(true);
    }
}
