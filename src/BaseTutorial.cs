/*
 * Base for tutorial and story scenes: holds the line array, index, current text component and
 * typing flag that subclasses drive, and supplies coroutines that type a line word by word and
 * show an object after a delay.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class BaseTutorial : TrickBehaviour2D
{
    public LevelController LevelController; //If you need to pause/unpause the board 

    protected TextMeshProUGUI _currentText;
    protected int _currentIndex;
    protected bool _currentTextFinished;
    protected bool _alreadyPlayedTutorial;

    protected string[] _tutorialText;

    protected IEnumerator TypeText(string toType, float delay = 0f, TextAlignmentOptions _newTextAlignment = TextAlignmentOptions.TopLeft)
    {
        if (delay > 0f)
        {
            yield return new WaitForSecondsRealtime(delay);
        }
        
        float from = 1f;
        float to = 0f;

        // The fade is an unscaled DOTween tween writing alpha through UpdateTextAlpha; the 0.35
        // second wait below outlasts its 0.25 seconds, so the old line is gone before it is
        // cleared.
        DG.Tweening.DOTween.To(() => from, x => from = x, to, 0.25f).OnUpdate(() => { UpdateTextAlpha(from); }).SetUpdate(true); ;

        yield return new WaitForSecondsRealtime(0.35f);

        _currentText.text = string.Empty;
        _currentText.alignment = _newTextAlignment;

        UpdateTextAlpha(1f);
        MusicManager.Instance.PlayRobotTalkSound();

        string[] splitted = toType.Split(' ');
        // Each word is appended with a trailing space, so "Hi there" shows "Hi " then "Hi there ";
        // repeated spaces give empty words that still add a space and a delay.
        foreach (string word in splitted)
        {
            _currentText.text += word + " ";
            MusicManager.Instance.PlayRobotTalkSound();
            yield return new WaitForSecondsRealtime(GlobalDeclarations.WordDelay);
        }

        _currentTextFinished = true;
    }

    private void UpdateTextAlpha(float newAlpha)
    {
        {
            Color color = _currentText.color;
            color.a = newAlpha;
            _currentText.color = color;
        }
    }

    protected IEnumerator SetGameObjectActiveIn(float delay, GameObject toActivate, bool state = true)
    {
        yield return new WaitForSecondsRealtime(delay);
        toActivate.SetActive(state);
    }
}
