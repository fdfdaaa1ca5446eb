using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The multiball gate. Every switch pressed lights one of its GateLights
/// (PinballCadetMissionManager.ActivateButton); the last one opens it. The next ball through the
/// open gate starts multiball: an extra ball at each ExtraBallSpawnPoints, the wide camera, the
/// multiball board (EnableForMultiball). Multiball ends in BallGenerator2d when only one ball is
/// left, which resets the switches and lights (ResetMultiBall).
/// </summary>
public class MultiBallGate : TrickBehaviour2D {
    [Tooltip("Blocks the gate while it is closed")]
    public GameObject GateBlocker;
    [Tooltip("One light per multiball switch, lit as the switches are pressed")]
    public List<Animator> GateLights;
    [Tooltip("Where the extra balls appear when multiball starts")]
    public Transform[] ExtraBallSpawnPoints;
    [Tooltip("Impulse given to each extra ball")]
    public Vector2 ExtraBallForce;

    private bool _isOpen;

    public override void Awake() {
        base.Awake();
        PinballCadetMissionManager.MultiBallGate = this;
        _isOpen = false;
    }

    private void Start() {
        if (GateBlocker != null)
            GateBlocker.SetActive(true);

        // The manager pairs lights and switches by index and lights them from the last one down.
        for (int i = 0; i < GateLights.Count; i++) {
            GateLights[i].enabled = false;
            PinballCadetMissionManager.Instance.MultiBallGateLights.Add(GateLights[i]);
        }
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if (PinballCadetMissionManager.MultiBallGate == this)
            PinballCadetMissionManager.MultiBallGate = null;
    }

    public void OpenGate() {
        _isOpen = true;

        if (GateBlocker != null)
            GateBlocker.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collider) {
        if (!_isOpen || !collider.CompareTag("BALL"))
            return;

        StartMultiBall();
    }

    /// <summary>
    /// Closes the gate behind the ball, so the next multiball needs all the switches again.
    /// </summary>
    private void StartMultiBall() {
        _isOpen = false;

        if (GateBlocker != null)
            GateBlocker.SetActive(true);

        PinballCadetMissionManager.Instance.CompleteMultiBall();

        BallGenerator2d.Instance.IsMultiBall = true;
        EnableForMultiball.Instance.DisableObjects();

        Camera.main.DOOrthoSize(GlobalDeclarations.MultiBallOrthoSize, 1f).SetEase(Ease.Linear);
        var proCamera = Camera.main.GetComponent<ProCamera2D>();

        for (int i = 0; i < ExtraBallSpawnPoints.Length; i++) {
            var ball = BallGenerator2d.Instance.SpawnBall(ExtraBallSpawnPoints[i].position, GlobalDeclarations.PowerUps.NormalBall);
            ball.rigidbody2D.AddForce(ExtraBallForce, ForceMode2D.Impulse);

            if (proCamera != null)
                proCamera.AddCameraTarget(ball.transform);
        }
    }
}
