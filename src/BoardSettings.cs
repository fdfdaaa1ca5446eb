/*
 * Holds the board's extents and camera pan settings for the scene. When Initialize is called, it
 * copies the four boundaries into the main camera's ProCamera2D numeric boundaries so the camera
 * stays within the board.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class BoardSettings : TrickBehaviour2D {
    public static BoardSettings Instance; // The singleton instance of BoardSettings.

    public float BoardHeight = 27f;
    public float BoardLeftBoundary = -7.8f;
    public float BoardRightBoundary = 7.8f;
    public float BoardTopBoundary = 13.7f;
    public float BoardBottomBoundary = -13.7f;
    public bool DoCameraPan;
    public float CameraPanDelay;
    public float CameraPanDuration;
    public float CameraPanReturnDelay;
    public Vector3 CameraPanAmount;

    public Vector3 TopMachineLocation;

    private ProCamera2D _mainCamera;

    private Vector3 _originalCameraPosition;

    public override void Awake() {
        base.Awake();
        Instance = this;
    }

    public void Initialize() {
        _mainCamera = Camera.main.GetComponent<ProCamera2D>();

        // Without ProCamera2D, the message is logged and the camera boundaries are left untouched.
        if (_mainCamera == null) {
            Debug.Log("No Pro Camera 2D");
            return;
        }

        // Assumes the camera object also carries ProCamera2DNumericBoundaries; only the
        // ProCamera2D lookup is null-checked.
        var numericBoundaries = _mainCamera.GetComponent<ProCamera2DNumericBoundaries>();
        numericBoundaries.LeftBoundary = BoardLeftBoundary;
        numericBoundaries.RightBoundary = BoardRightBoundary;
        numericBoundaries.TopBoundary = BoardTopBoundary;
        numericBoundaries.BottomBoundary = BoardBottomBoundary;
    }
}
