using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The ball launcher: a robot arm holding the next ball, shown by AnimationsManager.PlayBallEntrance
/// (it sits on the BallEntrance object). TOUCH and HOLD to CHARGE (OnHold), RELEASE to LAUNCH
/// (OnRelease): the longer the hold, up to ChargeDuration, the stronger the throw, from
/// GlobalDeclarations.MinBallForceScale to full GlobalDeclarations.MaxBallLauncherForce. The ball
/// is put in play by BallGenerator2d.SpawnBallAtPosition, then the arm leaves.
/// The static callbacks let a tutorial follow along: BallChargedCallback when the charge is full,
/// BallLaunchStartedCallback when the throw starts, BallLaunchedCallback once the ball is in play.
/// </summary>
public class RobotArmAnimation : TrickBehaviour2D {
    public static Action<string> BallChargedCallback;
    public static Action<string> BallLaunchStartedCallback;
    public static Action<string> BallLaunchedCallback;

    [Tooltip("Where the ball leaves the hand; empty uses BallGenerator2d's spawn points")]
    public Transform LaunchPoint;
    [Tooltip("Direction of the throw")]
    public Vector2 LaunchDirection = Vector2.up;
    [Tooltip("Seconds of holding for a full charge")]
    public float ChargeDuration = 1f;
    [Tooltip("Seconds from the release to the ball leaving the hand")]
    public float LaunchDelay = .2f;

    private enum ArmState {
        Waiting,
        Charging,
        Launching
    }

    private ArmState _state;
    private float _charge;
    private bool _chargedReported;

    /// <summary>
    /// Each entrance starts with an empty charge, waiting for the player.
    /// </summary>
    public override void OnEnable() {
        base.OnEnable();
        _state = ArmState.Waiting;
        _charge = 0f;
        _chargedReported = false;

        animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0);
    }

    /// <summary>
    /// The player touches and holds: charging starts. Does nothing while the game is paused or
    /// the arm is already throwing.
    /// </summary>
    public void OnHold() {
        if (_state != ArmState.Waiting || Time.timeScale.Equals(0))
            return;

        _state = ArmState.Charging;
        _charge = 0f;
        _chargedReported = false;
    }

    /// <summary>
    /// The player lets go: the ball is thrown with the charge reached.
    /// </summary>
    public void OnRelease() {
        if (_state != ArmState.Charging)
            return;

        _state = ArmState.Launching;
        BallLaunchStartedCallback?.Invoke(string.Empty);
        StartCoroutine(Launch(_charge));
    }

    private void Update() {
        if (_state != ArmState.Charging)
            return;

        // Game time, so a pause stops the charge too.
        _charge = Mathf.Min(1f, _charge + Time.deltaTime / ChargeDuration);

        if (_charge >= 1f && !_chargedReported) {
            _chargedReported = true;
            BallChargedCallback?.Invoke(string.Empty);
        }
    }

    private IEnumerator Launch(float charge) {
        yield return new WaitForSeconds(LaunchDelay);

        var forceScale = Mathf.Lerp(GlobalDeclarations.MinBallForceScale, 1f, charge);
        Vector3 force = LaunchDirection.normalized * (GlobalDeclarations.MaxBallLauncherForce * forceScale);
        // Vector3.zero asks SpawnBall for one of BallGenerator2d's spawn points.
        var position = LaunchPoint != null ? LaunchPoint.position : Vector3.zero;

        MusicManager.Instance.PlayBallSpawn();
        BallGenerator2d.Instance.SpawnBallAtPosition(position, force);

        BallLaunchedCallback?.Invoke(string.Empty);

        // Last, as it switches this object off.
        AnimationsManager.Instance.StopBallEntrance();
    }
}
