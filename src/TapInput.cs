using UnityEngine;

/// <summary>
/// Reads the player's input for the flippers: a touch on the left half of the screen holds the
/// left flippers up, the right half the right ones. While GameLogic2d.AreFlippersDisabled is set
/// nothing counts as pressed. BoardStateManager moves the flippers from
/// IsLeftScreenPressed/IsRightScreenPressed.
/// </summary>
public class TapInput : TrickBehaviour2D {
    public static TapInput Instance;

    [HideInInspector] public bool IsLeftScreenPressed;
    [HideInInspector] public bool IsRightScreenPressed;

    public override void Awake() {
        base.Awake();
        Instance = this;
        IsLeftScreenPressed = false;
        IsRightScreenPressed = false;
    }

    private void Update() {
        bool left = false;
        bool right = false;

        if (!GameLogic2d.AreFlippersDisabled) {
            ReadTouches(ref left, ref right);
        }

        bool changed = left != IsLeftScreenPressed || right != IsRightScreenPressed;

        IsLeftScreenPressed = left;
        IsRightScreenPressed = right;

        // The board is told on every change, and every frame while a side is held: a flipper
        // inside a vicinity zone only goes up once a ball is in the zone, which can happen
        // while the side is already held. The flippers ignore repeated calls otherwise.
        if (changed || left || right)
            BoardStateManager.Instance.MoveFlippers();
    }

    private void ReadTouches(ref bool left, ref bool right) {
        float half = Screen.width / 2f;

        for (int i = 0; i < Input.touchCount; i++) {
            var touch = Input.GetTouch(i);

            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                continue;

            if (touch.position.x < half)
                left = true;
            else
                right = true;
        }
    }
}
