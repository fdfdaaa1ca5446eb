using UnityEngine;

/// <summary>
/// Sits on the main camera next to ProCamera2D. While FreezeCameraMovement is set the camera holds
/// the position it had when the freeze began, whatever it follows; the tutorials freeze it while
/// the ball is introduced and BallGenerator2d releases it when a ball is launched.
/// </summary>
public class CameraSmoothness : TrickBehaviour2D {
    public static bool FreezeCameraMovement;

    private Vector3 _frozenPosition;
    private bool _wasFrozen;

    public override void Awake() {
        base.Awake();
        // A freeze left over from the previous scene must not hold the new camera.
        FreezeCameraMovement = false;
        _wasFrozen = false;
    }

    /// <summary>
    /// Runs after the camera has been moved this frame, so a frozen camera is put back before it
    /// renders.
    /// </summary>
    private void LateUpdate() {
        if (!FreezeCameraMovement) {
            _wasFrozen = false;
            return;
        }

        if (!_wasFrozen) {
            _wasFrozen = true;
            _frozenPosition = transform.position;
        }

        transform.position = _frozenPosition;
    }
}
