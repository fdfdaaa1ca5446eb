/*
 * Singleton that drives scene animations: the ball entrance, the radar, camera shake, the
 * saver-ball robot sequence and batched coin scoring. Coin pickups are debounced, so a burst of
 * coins close together is scored as one total. The saver-ball sequence freezes time and fires the
 * one-shot PowerUpUsageCallBack, then clears it. It restores time after one real-time second.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System;
using System.Collections;
using UnityEngine;

public class AnimationsManager : TrickBehaviour2D {
    public static AnimationsManager
        Instance; // The singleton instance of AnimationsManager.

    [Header("Animation Game Objects in Scene:")]
    public GameObject BallEntrance;

    [Header("UI Animations:")]
    public GameObject RadarAnimation;

    [Header("Robot Animations:")]
    public GameObject SaverBallAnimation;
    public static bool IsWaitingForSaverBall;
    public static Action<string> PowerUpUsageCallBack;

    private bool _coinsAnimationPlaying;
    private Vector3 _lastCoinPosition;

    private AnimationClip _coinsAnimation;

    private int _coinsGrabbed;

    public override void Awake() {
        base.Awake();
        Instance = this;
    }

    public void PlayRadarAnimation() {
        RadarAnimation.SetActive(true);
    }

    public void PlayBallEntrance() {
        // Flippers stay disabled from here until BallGenerator2d.SpawnBallAtPosition re-enables
        // them.
        GameLogic2d.AreFlippersDisabled = true;
        BallEntrance.SetActive(true);
    }

    public void StopBallEntrance() {
        BallEntrance.SetActive(false);
    }

    public bool IsEntranceAnimationPlaying() {
        return BallEntrance.activeSelf;
    }

    /// <summary>
    /// Each call counts one coin and restarts a 0.2 s timer, so ResetCoinsGrabbed runs only after a
    /// 0.2 s gap; three coins 0.1 s apart are scored together as CoinScore × GlobalScoreMultiplier
    /// × 3.
    /// </summary>
    public void AnimateCoinsIcon(float delay, Vector3 coinPosition) {
        _coinsGrabbed++;
        _lastCoinPosition = coinPosition;

        CancelInvoke(nameof(ResetCoinsGrabbed));
        Invoke(nameof(ResetCoinsGrabbed), 0.2f);

        // While the flag is set, further calls only count coins; it clears after 0.1 s plus the
        // given delay.
        if (_coinsAnimationPlaying) return;

        _coinsAnimationPlaying = true;
        Invoke(nameof(ReenableCoinsAnimation), 0.1f + delay);
    }

    private void ReenableCoinsAnimation() {
        _coinsAnimationPlaying = false;
    }

    private void ResetCoinsGrabbed() {
        if (_coinsGrabbed > 0) {
            ScoreManager.Instance.AddScore(GlobalDeclarations.CoinScore
                                           * Ball2d.GlobalScoreMultiplier * _coinsGrabbed);
            ScoreManager.Instance.ShowScore(GlobalDeclarations.CoinScore
                                            * Ball2d.GlobalScoreMultiplier * _coinsGrabbed, _lastCoinPosition);
        }

        _coinsGrabbed = 0;
    }

    private void PlayRobotEntranceAnimation(GameObject robotAnimationRoot) {
        var animatorController = robotAnimationRoot.GetComponent<Animator>();
        // Plays the first clip on layer 0 from normalized time 0, restarting it even if it is
        // already running.
        animatorController.Play(animatorController.runtimeAnimatorController.animationClips[0].name, 0, 0);
    }

    public static void CameraShake(string cameraShakePreset) {
        if (MenuLogic2d.CamShakeEnabled) {
            ProCamera2DShake.Instance.ShakeUsingPreset(cameraShakePreset);
        }
    }
    public void PlaySaverBallAnimation(float delay) {
        StartCoroutine(EnableSaverBallDelayed(delay));
    }

    private IEnumerator EnableSaverBallDelayed(float delay) {
        // A real-time wait lets the delay elapse even when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(delay);
        PowerPanelController.SaverBallRoot.SetActive(false);
        PlaySaverBallAnimationInternal();
        PowerPanelController.SaverBallRoot.SetActive(true);
    }

    private void PlaySaverBallAnimationInternal() {
        IsWaitingForSaverBall = false;
        SaverBallAnimation.SetActive(true);
        PlayRobotEntranceAnimation(SaverBallAnimation);

        StartCoroutine(RestoreTimeIn(1, SaverBallAnimation));
    }

    /// <summary>
    /// Time stops and the callback is cleared after one call, so it fires once per saver ball; the
    /// wait must be real-time because a scaled wait never finishes at timeScale 0.
    /// </summary>
    private IEnumerator RestoreTimeIn(float duration, GameObject toDisable) {
        Time.timeScale = 0f;
        PowerUpUsageCallBack?.Invoke(string.Empty);
        PowerUpUsageCallBack = null;

        yield return new WaitForSecondsRealtime(duration);

        Time.timeScale = 1f;
        toDisable.SetActive(false);
    }
}
