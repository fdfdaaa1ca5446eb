/*
 * Runs a step-by-step robot tutorial on the mission select screen, one step per string in
 * GlobalStrings.MissionSelectTutorial. For each step, SetDialogGraphics shows the robot, bubble
 * and buttons, and TypeText types the string into TutorialText. AdvanceText first completes a
 * half-typed string, then moves to the next step. After the last string it plays the dismiss
 * animation and deactivates the object. _currentIndex and _currentTextFinished track progress
 * between calls.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;

public class MissionSelectTutorial : BaseTutorial
{
    public GameObject TutorialDialogBubble;
    public GameObject ButtonPlay;
    public TextMeshProUGUI TutorialText;

    public GameObject HelloGraphics;
    public GameObject WorriedGraphics;
    public GameObject MissionWindowGraphics;
    public GameObject UIBlockingLayer;
    public GameObject ShopButton;
    public GameObject CoinsLabel;
    public GameObject NextToContinue;

    private float _textDelay = 4f;
    private Coroutine _typeTextCoroutine;

    public override void Awake()
    {
        base.Awake();
        // Steps come from the shared string list, and its length sets the number of steps.
        _tutorialText = GlobalStrings.MissionSelectTutorial;
    }

    private void Start()
    {
        _currentIndex = 0;
        _currentTextFinished = true;
        // Shop button and coins label are hidden at start; nothing in this class shows them again.
        ShopButton.SetActive(false);
        CoinsLabel.SetActive(false);
        BootstrapText();
    }

    public void BootstrapText()
    {
        // SetDialogGraphics must run first because it assigns _currentText, which the next line
        // writes to.
        SetDialogGraphics();
        _currentText.text = string.Empty;
        _currentTextFinished = false;
        // The handle is kept so AdvanceText can stop just this coroutine.
        _typeTextCoroutine = StartCoroutine(TypeText(_tutorialText[_currentIndex], 2f, TextAlignmentOptions.TopLeft));
    }

    public void AdvanceText(bool forceAdvance = false)
    {
        // A tap while typing only completes the current string; forceAdvance makes the same tap
        // also move on.
        if (!_currentTextFinished)
        {
            // Stops only the typing, so pending SetGameObjectActiveIn, ActivateFirstStepDelayed and
            // DismissTutorial calls still run.
            this.StopCoroutine(_typeTextCoroutine);
            _currentText.text = _tutorialText[_currentIndex];
            _currentTextFinished = true;
            if (!forceAdvance)
            {
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                return;
            };
        }

        _currentIndex++;
        // Past the last string the tutorial ends: with five strings, index 5 triggers
        // SkipTutorial.
        if (_currentIndex >= _tutorialText.Length)
        {
            MusicManager.Instance.PlayRobotAdvanceTextSound();
            SkipTutorial();
        }
        else
        {
            SetDialogGraphics();
            _currentTextFinished = false;
            _typeTextCoroutine = StartCoroutine(TypeText(_tutorialText[_currentIndex], _currentIndex == 0 ? 15 : 0, TextAlignmentOptions.TopLeft));
        }
    }

    public void SkipTutorial()
    {
        MusicManager.Instance.PlayTutorialActionComplete();
        // The animator is enabled here, and DismissTutorial then waits half a second of real time,
        // unaffected by Time.timeScale, before deactivating the object.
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
        // Everything is hidden first, so each case turns on only what its step needs.
        HelloGraphics.SetActive(false);
        WorriedGraphics.SetActive(false);
        TutorialDialogBubble.SetActive(false);
        MissionWindowGraphics.SetActive(false);
        ButtonPlay.SetActive(false);
        
        _currentText = TutorialText;
        var robotAnimator = HelloGraphics.GetComponent<Animator>();

        switch (_currentIndex)
        {
            // Step 0 brings its graphics in over time rather than all at once.
            case 0:
                StartCoroutine(ActivateFirstStepDelayed());
                break;

            case 1:
                TutorialDialogBubble.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay, true));
                HelloGraphics.SetActive(true);
                robotAnimator.Play(robotAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);
                break;

            case 2:
                TutorialDialogBubble.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay, true));
                WorriedGraphics.SetActive(true);
                break;
            case 3:
                TutorialDialogBubble.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay, true));
                HelloGraphics.SetActive(true);
                robotAnimator.Play(robotAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);
                break;
            case 4:
                TutorialDialogBubble.SetActive(true);
                HelloGraphics.SetActive(true);
                robotAnimator.Play(robotAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);

                MissionWindowGraphics.SetActive(true);

                NextToContinue.SetActive(false);
                // Unlike the earlier steps, the last one passes false for ButtonPlay and hides
                // NextToContinue.
                StartCoroutine(SetGameObjectActiveIn(1.5f, ButtonPlay, false));
                break;
        }
    }

    private IEnumerator ActivateFirstStepDelayed()
    {
        Animator helloAnimator = HelloGraphics.GetComponent<Animator>();
        Animator tutorialDialogBubbleAnimator = TutorialDialogBubble.GetComponent<Animator>();

        yield return new WaitForSecondsRealtime(1f);

        HelloGraphics.SetActive(true);
        helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);

        // The map camera is moved to the bottom while the robot appears.
        MapCamera.Instance.RepositionAtBottom();

        yield return new WaitForSecondsRealtime(0.5f);

        TutorialDialogBubble.SetActive(true);
        tutorialDialogBubbleAnimator.Play(tutorialDialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0);

        // The blocking layer is lifted only once the bubble is shown.
        UIBlockingLayer.SetActive(false);
        yield return new WaitForSecondsRealtime(0.5f);

        StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay, true));
        NextToContinue.SetActive(true);
    }
}
