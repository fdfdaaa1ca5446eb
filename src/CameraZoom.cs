using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Sits on the main camera and does two camera moves:
/// - the level-start pan: LevelController hands over the board's pan settings; after
///   CameraPanDelay the view glides by CameraPanAmount over CameraPanDuration, waits
///   CameraPanReturnDelay and glides back, then the flippers and the pause menu are unlocked;
/// - the kill cam (SetZooming): the camera zooms in on the killing blow while time runs at
///   KillCameraTimeScale, then eases time and view back and follows the ball(s) again.
/// The component switches itself off when a move is over; GameLogic2d switches it on for a kill
/// cam and LevelController off when the level skips the pan.
/// </summary>
public class CameraZoom : TrickBehaviour2D {
    public static CameraZoom Instance;

    [Tooltip("What the camera follows when no ball is in play; the pan moves it")]
    public GameObject CameraCenter;
    [Tooltip("Orthographic size the kill cam zooms in to")]
    public float KillCamOrthoSize = 10f;

    [HideInInspector] public float CameraPanDelay;
    [HideInInspector] public float CameraPanDuration;
    [HideInInspector] public float CameraPanReturnDelay;
    [HideInInspector] public Vector3 CameraPanAmount;

    private bool _doCameraPan;
    private bool _panRequested;
    private bool _isZooming;
    /// <summary>
    /// Counts kill cams, so a kill cam replaced by a newer one stops at its next step.
    /// </summary>
    private int _zoomNumber;
    private float _orthoSizeBeforeZoom;
    private List<Transform> _targetsBeforeZoom;
    private Camera _camera;
    private ProCamera2D _proCamera;

    /// <summary>
    /// Set by LevelController when the level UI is dismissed, before the other pan settings; the
    /// pan (or, without one, the unlock) happens on the next frame, once they are all in.
    /// </summary>
    public bool DoCameraPan {
        get { return _doCameraPan; }
        set {
            _doCameraPan = value;
            _panRequested = true;
            enabled = true;
        }
    }

    public override void Awake() {
        base.Awake();
        Instance = this;
        _camera = GetComponent<Camera>();
        _proCamera = GetComponent<ProCamera2D>();
        _isZooming = false;
        _panRequested = false;
    }

    private void Update() {
        if (!_panRequested)
            return;

        _panRequested = false;
        StartCoroutine(CameraPan());
    }

    public bool IsActivated() {
        return _isZooming;
    }

    /// <summary>
    /// Starts (or, with zoom false, ends at once) the kill cam on target for duration real
    /// seconds. followAfterImpact, when given, is followed while time eases back, so the dying
    /// enemy stays in view.
    /// </summary>
    public void SetZooming(bool zoom, GameObject target, float duration, CoreEnemy followAfterImpact) {
        _zoomNumber++;

        if (!zoom || target == null) {
            EndZoom();
            return;
        }

        StartCoroutine(KillCam(_zoomNumber, target, duration, followAfterImpact));
    }

    private IEnumerator KillCam(int zoomNumber, GameObject target, float duration, CoreEnemy followAfterImpact) {
        if (!_isZooming) {
            _orthoSizeBeforeZoom = _camera.orthographicSize;
            RememberTargets();
        }
        _isZooming = true;

        Follow(target.transform);
        _camera.DOKill();
        _camera.DOOrthoSize(KillCamOrthoSize, GlobalDeclarations.KillCameraEaseOutDuration).SetUpdate(true);
        Time.timeScale = GlobalDeclarations.KillCameraTimeScale;

        // Real time, as game time runs slowed down meanwhile.
        yield return new WaitForSecondsRealtime(duration);
        if (zoomNumber != _zoomNumber)
            yield break;

        if (followAfterImpact != null)
            Follow(followAfterImpact.transform);

        float easeOut = GlobalDeclarations.KillCameraEaseOutDuration;
        _camera.DOOrthoSize(_orthoSizeBeforeZoom, easeOut).SetUpdate(true);

        float elapsed = 0f;
        while (elapsed < easeOut) {
            elapsed += Time.unscaledDeltaTime;
            Time.timeScale = Mathf.Lerp(GlobalDeclarations.KillCameraTimeScale, 1f, elapsed / easeOut);
            yield return null;
            if (zoomNumber != _zoomNumber)
                yield break;
        }

        EndZoom();
    }

    /// <summary>
    /// Puts time, view and followed targets back as they were before the zoom.
    /// </summary>
    private void EndZoom() {
        if (_isZooming) {
            Time.timeScale = 1f;
            _camera.DOKill();
            _camera.orthographicSize = _orthoSizeBeforeZoom;
            RestoreTargets();
        }

        _isZooming = false;
        enabled = false;
    }

    private void RememberTargets() {
        _targetsBeforeZoom = new List<Transform>();
        if (_proCamera == null)
            return;

        for (int i = 0; i < _proCamera.CameraTargets.Count; i++)
            _targetsBeforeZoom.Add(_proCamera.CameraTargets[i].TargetTransform);
    }

    /// <summary>
    /// A target lost during the zoom (a ball that drained) is left out; with none left the camera
    /// follows the balls in play.
    /// </summary>
    private void RestoreTargets() {
        if (_proCamera == null)
            return;

        _proCamera.RemoveAllCameraTargets();
        if (_targetsBeforeZoom != null) {
            for (int i = 0; i < _targetsBeforeZoom.Count; i++) {
                var target = _targetsBeforeZoom[i];
                if (target != null && target.gameObject.activeInHierarchy)
                    _proCamera.AddCameraTarget(target);
            }
        }

        if (_proCamera.CameraTargets.Count == 0)
            FollowBalls();
    }

    private IEnumerator CameraPan() {
        if (_doCameraPan && CameraCenter != null) {
            Follow(CameraCenter.transform);

            var start = CameraCenter.transform.position;

            yield return new WaitForSeconds(CameraPanDelay);
            CameraCenter.transform.DOMove(start + CameraPanAmount, CameraPanDuration);
            yield return new WaitForSeconds(CameraPanDuration + CameraPanReturnDelay);
            CameraCenter.transform.DOMove(start, CameraPanDuration);
            yield return new WaitForSeconds(CameraPanDuration);
        }

        // LevelController locked these for the pan.
        GameLogic2d.AreFlippersDisabled = false;
        PauseMenuEnabled.IsPauseMenuEnabled = true;

        // A kill cam may have started meanwhile; it switches the component off itself.
        if (!_isZooming)
            enabled = false;
    }

    private void Follow(Transform target) {
        if (_proCamera == null)
            return;

        _proCamera.RemoveAllCameraTargets();
        _proCamera.AddCameraTarget(target);
    }

    /// <summary>
    /// The balls in play, or the board centre when there is none (as BallGenerator2d does when the
    /// last ball is lost).
    /// </summary>
    private void FollowBalls() {
        if (_proCamera == null || BallGenerator2d.Instance == null)
            return;

        var balls = BallGenerator2d.Instance.GetAllActiveBalls();
        if (balls.Length == 0) {
            if (CameraCenter != null)
                Follow(CameraCenter.transform);
            return;
        }

        _proCamera.RemoveAllCameraTargets();
        for (int i = 0; i < balls.Length; i++)
            _proCamera.AddCameraTarget(balls[i].transform);
    }
}
