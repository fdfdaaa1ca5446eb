/*
 * Plays a fixed run of story lines as typed dialog with a changing character pose, then stores a
 * seen flag and returns to the map. Start resets the state shared with BaseTutorial, locks the
 * flippers and the pause menu, and shows SkipButton only if the flag was already set. Each line
 * goes through SetDialogGraphics, which picks the pose, bubble and text component, and then
 * through the inherited TypeText coroutine. The first tap on a line that is still typing completes
 * it, the next tap moves on, and stepping past the last line ends the scene through SkipTutorial.
 */
using System.Collections;
using static GlobalDeclarations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AlienQueenStoryScene : BaseTutorial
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
    public GameObject ButtonPlay;

    public GameObject SkipButton;
    /// <summary>
    /// Handle of the running TypeText coroutine, kept so AdvanceText can stop exactly that one when
    /// a tap completes a line early.
    /// </summary>
    private Coroutine _typeTextCoroutine;

    public override void Awake()
    {
        base.Awake();

        _tutorialText = GlobalStrings.AlienQueenStoryScene;
    }

    // Use this for initialization
    private void Start()
    {
        _currentIndex = 0;
        _currentTextFinished = true;
        GameLogic2d.AreFlippersDisabled = true;
        PauseMenuEnabled.IsPauseMenuEnabled = false;
        // Any stored value above zero counts as already played; DismissTutorial writes 1.
        _alreadyPlayedTutorial = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial_AlienQueen, 0) > 0;
        ButtonPlay.SetActive(false);
        SkipButton.SetActive(_alreadyPlayedTutorial);

        BootstrapText();
    }

    public void BootstrapText()
    {
        // Must run first because it assigns _currentText, which the next line and TypeText write
        // to; reversing the order would write to the previous text component or to none.
        SetDialogGraphics();
        _currentText.text = string.Empty;
        _currentTextFinished = false;
        // Only the first line waits an extra realtime second before fading and typing; AdvanceText
        // starts later lines with no delay.
        _typeTextCoroutine = StartCoroutine(TypeText(_tutorialText[_currentIndex], 1f));
    }

    public void AdvanceText(bool forceAdvance = false)
    {
        // Past the last line the scene is already being dismissed.
        if (_currentIndex >= _tutorialText.Length)
        {
            return;
        }

        //If the text isn't done, finish typing it and pause.
        if (!_currentTextFinished)
        {
            // Stops only the typing, so a pending ButtonPlay reveal or DismissTutorial still runs.
            StopCoroutine(_typeTextCoroutine);
            _currentText.text = _tutorialText[_currentIndex];
            _currentTextFinished = true;

            //Extra condition to update when you early skip while it is typing. 
            if (!forceAdvance)
            {
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                return;
            }
        }

        // Example with a three-line array: at index 2 with the text finished, the index becomes 3,
        // equal to the length, so the scene ends, and any later tap returns at the first check.
        _currentIndex++;

        if (_currentIndex >= _tutorialText.Length)
        {
            MusicManager.Instance.PlayRobotAdvanceTextSound();
            SkipTutorial();
        }
        else
        {
            SetDialogGraphics();
            _currentTextFinished = false;
            _typeTextCoroutine = StartCoroutine(TypeText(_tutorialText[_currentIndex]));
        }
    }

    public void SkipTutorial()
    {
        MusicManager.Instance.PlayTutorialActionComplete();
        animator.enabled = true;
        // Both the skip button path and the end of the last line arrive here, so both store the
        // flag and leave the same way.
        StartCoroutine(DismissTutorial());
    }

    private IEnumerator DismissTutorial()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        PlayerPrefs.SetInt(GlobalDeclarations.Tutorial_AlienQueen, 1);
        MenuLogic2d.Instance.ReturnToMap();
    }

    private void SetDialogGraphics()
    {
        // Everything is reset to the hidden, normal-bubble state first, so each case only turns on
        // what it needs and no pose from the previous line stays visible.
        ScaredGraphics.SetActive(false);
        HelloGraphics.SetActive(false);
        SadGraphics.SetActive(false);
        ApologeticGraphics.SetActive(false);
        PointingGraphics.SetActive(false);
        ButtonPlay.SetActive(false);

        TextBubble.sprite = NormalTextBubble;
        _currentText = NormalText;
        NormalText.gameObject.SetActive(true);
        SpikyText.gameObject.SetActive(false);

        Animator robotAnimator = HelloGraphics.GetComponent<Animator>();
        Animator dialogAnimator = DialogBubble.GetComponent<Animator>();

        // Cases 2 and 5 give the same scared pose with spiky bubble and camera shake, cases 3 and
        // 4 the same sad pose, and the default matches case 1; only case 0 plays no advance sound
        // and restarts the dialog bubble animation.
        switch (_currentIndex) {
            case 0:
                _currentText.fontSize = MediumDialogFontSize;
                HelloGraphics.SetActive(true);
                // Playing on layer 0 from time 0 restarts the clip from its beginning; the clip is
                // chosen by its position in the controller's clip list.
                robotAnimator.Play(robotAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f); //Talking
                dialogAnimator.Play(dialogAnimator.runtimeAnimatorController.animationClips[1].name, 0, 0f);
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay));
                break;
            case 1:
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                _currentText.fontSize = MediumDialogFontSize;
                HelloGraphics.SetActive(true);
                robotAnimator.Play(robotAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0f); //Mouth closed
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay));
                break;
            case 2:
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                ScaredGraphics.SetActive(true);
                TextBubble.sprite = SpikyTextBubble;
                // _currentText is switched before the font size is set, so the large size lands on
                // SpikyText rather than NormalText.
                _currentText = SpikyText;
                _currentText.fontSize = LargeDialogFontSize;
                SpikyText.gameObject.SetActive(true);
                NormalText.gameObject.SetActive(false);
                AnimationsManager.CameraShake(StoryScareCamShake);
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay));
                break;
            case 3:
                _currentText.fontSize = LargeDialogFontSize;
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                SadGraphics.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay));
                break;
            case 4:
                _currentText.fontSize = LargeDialogFontSize;
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                SadGraphics.SetActive(true);
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay));
                break;

            case 5:
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                ScaredGraphics.SetActive(true);
                TextBubble.sprite = SpikyTextBubble;
                _currentText = SpikyText;
                _currentText.fontSize = LargeDialogFontSize;
                SpikyText.gameObject.SetActive(true);
                NormalText.gameObject.SetActive(false);
                AnimationsManager.CameraShake(StoryScareCamShake);
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay));
                break;
            default:
                MusicManager.Instance.PlayRobotAdvanceTextSound();
                _currentText.fontSize = MediumDialogFontSize;
                HelloGraphics.SetActive(true);
                robotAnimator.Play(robotAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0f); //Mouth closed
                StartCoroutine(SetGameObjectActiveIn(0.5f, ButtonPlay));
                break;
        }
    }
}
