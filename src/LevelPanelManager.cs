using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup panel (win, lose, pause, level start, shop and message popups). OpenPanel shows it and
/// plays clip 0 of its animator; ClosePanel plays clip 1, the closing clip, and hides the panel once
/// that clip has run. The labels are optional, as not every panel shows a title, stars, score or
/// coins.
/// </summary>
public class LevelPanelManager : TrickBehaviour2D {
    /// <summary>
    /// The 1-based level the level-start popup stands for; MapLevelUIManager sets it before the
    /// popup is shown, so the panel's OnEnable readers already see it.
    /// </summary>
    [HideInInspector]
    public int LevelNumber;

    /// <summary>
    /// Called once when the panel starts to close, then cleared, so a callback set for one opening
    /// never fires on a later one.
    /// </summary>
    [HideInInspector]
    public Action<string> CloseDialogCallback;

    public Text Title;
    public Text Score;
    public Text Coins;
    /// <summary>
    /// Star images, lit from the first one up to the number of stars earned.
    /// </summary>
    public GameObject[] Stars;

    private Coroutine _closing;

    public void OpenPanel() {
        // A close still running would hide the panel just opened again.
        if (_closing != null) {
            StopCoroutine(_closing);
            _closing = null;
        }

        gameObject.SetActive(true);
        PlayClip(0);

        PopUpAnimationBase popUpAnimation = GetComponent<PopUpAnimationBase>();
        if (popUpAnimation != null) {
            popUpAnimation.EnterMenu();
        }
    }

    public void ClosePanel() {
        // A panel that is hidden or already closing has nothing left to close.
        if (!gameObject.activeInHierarchy || _closing != null) {
            return;
        }

        float closeDuration = PlayClip(1);

        PopUpAnimationBase popUpAnimation = GetComponent<PopUpAnimationBase>();
        if (popUpAnimation != null) {
            popUpAnimation.ExitMenu();
        }

        Action<string> callback = CloseDialogCallback;
        CloseDialogCallback = null;
        if (callback != null) {
            callback(string.Empty);
        }

        // The callback may have closed or left the scene already.
        if (this != null && gameObject.activeInHierarchy) {
            _closing = StartCoroutine(HidePanelIn(closeDuration));
        }
    }

    /// <summary>
    /// Something else hiding the panel ends its close as well.
    /// </summary>
    private void OnDisable() {
        _closing = null;
    }

    public void UpdateLevel(string title, int stars, int score) {
        if (Title != null) {
            Title.text = title;
        }

        if (Score != null) {
            Score.text = score.ToString();
        }

        if (Stars != null) {
            for (int i = 0; i < Stars.Length; i++) {
                Stars[i].SetActive(i < stars);
            }
        }
    }

    public void UpdateLevel(string title, int stars, int score, int coins) {
        UpdateLevel(title, stars, score);

        if (Coins != null) {
            Coins.text = coins.ToString();
        }
    }

    public void DuplicateCoinReward(string coins) {
        if (Coins != null) {
            Coins.text = coins;
        }
    }

    /// <summary>
    /// Plays the clip at the given index from its start and answers its length, or 0 when the
    /// panel has no such clip.
    /// </summary>
    private float PlayClip(int index) {
        if (animator == null || animator.runtimeAnimatorController == null) {
            return 0f;
        }

        AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
        if (clips == null || clips.Length <= index) {
            return 0f;
        }

        animator.Play(clips[index].name, 0, 0);
        return clips[index].length;
    }

    /// <summary>
    /// Realtime wait: panels mostly close while timeScale is 0.
    /// </summary>
    private IEnumerator HidePanelIn(float delay) {
        yield return new WaitForSecondsRealtime(delay);
        _closing = null;
        gameObject.SetActive(false);
    }
}
