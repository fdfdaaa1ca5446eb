/*
 * Stops game time and walks through the objectives-explanation lines from
 * GlobalStrings.ExplainObjectivesTutorial, showing robot graphics, the mission arrow and the play
 * button for each step. Every wait is realtime because the time scale stays 0 throughout. Going
 * past the last line saves completion, restores time, plays the ball entrance, and after one
 * second turns the pause menu back on and tells the level controller to dismiss the UI.
 */
using System.Collections;
using DG.Tweening;
using MovementEffects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExplainObjectivesTutorial : BaseTutorial
{
    public GameObject TutorialDialogBubble;
    public GameObject ButtonPlay;
    public GameObject MissionArrow;
    public TextMeshProUGUI TutorialText;
    public GameObject HelloGraphics;
    public GameObject WorriedGraphics;
    public GameObject RobotPointing;
    public GameObject SkipButton;
    private Coroutine _typeTextCoroutine;

    public override void Awake()
    {
        base.Awake();
        _tutorialText = GlobalStrings.ExplainObjectivesTutorial;
    }

    private void Start()
    {
        _currentIndex = 0;
        _currentTextFinished = true;
        // Time stays stopped until DismissTutorial sets it back to 1.
        Time.timeScale = 0;
        GameLogic2d.AreFlippersDisabled = true;
        PauseMenuEnabled.IsPauseMenuEnabled = false;
        MissionArrow.SetActive(false);
        _alreadyPlayedTutorial =
            PlayerPrefs.GetInt(GlobalDeclarations.Tutorial4_MissionExplainComplete, 0) > 0;
        SkipButton.SetActive(false);
        if (_alreadyPlayedTutorial)
        {
            // The skip button appears, after one second, only for players who have already
            // completed this tutorial.
            StartCoroutine(SetGameObjectActiveIn(1f, SkipButton, true));
        }
        BootstrapText();
    }

    public void BootstrapText()
    {
        // Called once from Start, with no delay, so the graphics for step 0 are set up on the
        // first frame.
        SetDialogGraphics();

        _currentText.text = string.Empty;
        _currentTextFinished = false;

        _typeTextCoroutine = StartCoroutine(TypeText(_tutorialText[_currentIndex], 0, TextAlignmentOptions.TopLeft));
    }

    /// <summary>
    /// This class has no re-entry lock; the guard below is what makes extra taps harmless. A tap
    /// during typing completes the line, and the next tap moves on. From the last line, that tap
    /// makes the index equal to the length and starts the exit.
    /// </summary>
    public void AdvanceText(bool forceAdvance = false)
    {
        // Past the last line the tutorial is already being dismissed.
        if (_currentIndex >= _tutorialText.Length)
        {
            return;
        }

        if (!_currentTextFinished)
        {
            StopCoroutine(_typeTextCoroutine);
            _currentText.text = _tutorialText[_currentIndex];
            _currentTextFinished = true;
            
            if (!forceAdvance)
            {
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                return;
            }
        }

        _currentIndex++;

        // The index is left at the length, which keeps the guard above closed from now on.
        if (_currentIndex >= _tutorialText.Length)
        {
            MusicManager.Instance.PlayRobotAdvanceTextSound();
            SkipTutorial();
            return;
        }

        SetDialogGraphics();
        
        _currentTextFinished = false;

        _typeTextCoroutine = StartCoroutine(TypeText(_tutorialText[_currentIndex], _currentIndex == 0 ? 2 : 0, TextAlignmentOptions.TopLeft));
    }

    public void SkipTutorial()
    {
        MusicManager.Instance.PlayTutorialActionComplete();
        animator.enabled = true;
        StartCoroutine(DismissTutorial());
    }

    private IEnumerator DismissTutorial()
    {
        // Completion is saved and time restored before the one-second wait, and the pause menu is
        // enabled after it.
        PlayerPrefs.SetInt(GlobalDeclarations.Tutorial4_MissionExplainComplete, 1);
        Time.timeScale = 1;
        AnimationsManager.Instance.PlayBallEntrance();
        yield return new WaitForSecondsRealtime(1f);
        PauseMenuEnabled.IsPauseMenuEnabled = true;
        LevelController.OnLevelUIDismiss(true);
    }

    /// <summary>
    /// Hides the robot poses, bubble and play button, then shows the ones for the current step. The
    /// mission arrow is not in this reset, so once step 1 shows it, it stays visible.
    /// </summary>
    private void SetDialogGraphics()
    {
        HelloGraphics.SetActive(false);
        WorriedGraphics.SetActive(false);
        RobotPointing.SetActive(false);
        TutorialDialogBubble.SetActive(false);
        ButtonPlay.SetActive(false);
        _currentText = TutorialText;
        var helloAnimator = HelloGraphics.GetComponent<Animator>();
        
        switch (_currentIndex)
        {
            // Step 0 hands its staged entrance to a coroutine instead of showing elements at once.
            case 0:
                StartCoroutine(ActivateFirstStepDelayed());
                break;
            case 1:
                TutorialDialogBubble.SetActive(true);
                RobotPointing.SetActive(true);
                Animator pointingAnimator = RobotPointing.GetComponent<Animator>();
                pointingAnimator.Play(pointingAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0f);
                // The mission arrow shows at 0.5 s, before the play button at 1 s.
                StartCoroutine(SetGameObjectActiveIn(1f, ButtonPlay, true));
                StartCoroutine(SetGameObjectActiveIn(.5f, MissionArrow, true));
                break;
            case 2:
                TutorialDialogBubble.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
                HelloGraphics.SetActive(true);
                helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0f);
                break;
            
            // Same content as step 2; the hello animation restarts from frame 0.
            case 3:
                TutorialDialogBubble.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
                HelloGraphics.SetActive(true);
                helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0f);
                break;
        }
    }

    /// <summary>
    /// Runs the first step on a realtime timeline. The hello animation starts on an inactive object
    /// with its Image off. The object appears at 0.1 s and the bubble at 0.5 s, where it plays its
    /// second clip. The play button follows at 1.5 s, because the 0.5 s wait here and the 0.5 s
    /// delay of SetGameObjectActiveIn add up.
    /// </summary>
    private IEnumerator ActivateFirstStepDelayed()
    {
        var helloAnimator = HelloGraphics.GetComponent<Animator>();
        var tutorialDialogBubbleAnimator = TutorialDialogBubble.GetComponent<Animator>();
        HelloGraphics.GetComponent<Image>().enabled = false;
        helloAnimator.Play(helloAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
        yield return new WaitForSecondsRealtime(.1f);
        HelloGraphics.SetActive(true);
        yield return new WaitForSecondsRealtime(.4f);
        TutorialDialogBubble.SetActive(true);
        tutorialDialogBubbleAnimator.Play(tutorialDialogBubbleAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
        yield return new WaitForSecondsRealtime(.5f);
        StartCoroutine(SetGameObjectActiveIn(.5f, ButtonPlay, true));
    }
}
