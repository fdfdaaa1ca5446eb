using UnityEngine;

/// <summary>
/// A breakout-style paddle driven by the flipper input: holding the left side slides it left,
/// holding the right side slides it right, both or neither keep it still. It moves along its local
/// x axis between MinX and MaxX. BoardStateManager tells it through MoveLeft/ReleaseLeft and
/// MoveRight/ReleaseRight.
/// </summary>
public class BreakoutBumper : TrickBehaviour2D {
    [Tooltip("Sliding speed in units per second")]
    public float Speed = 10f;
    [Tooltip("Leftmost local x the bumper may reach")]
    public float MinX = -3f;
    [Tooltip("Rightmost local x the bumper may reach")]
    public float MaxX = 3f;

    private bool _movingLeft;
    private bool _movingRight;

    public override void Awake() {
        base.Awake();
        _movingLeft = false;
        _movingRight = false;
    }

    private void Start() {
        BoardStateManager.Instance.BreakoutBumpers.Add(this);
    }

    public void MoveLeft() {
        _movingLeft = true;
    }

    public void MoveRight() {
        _movingRight = true;
    }

    public void ReleaseLeft() {
        _movingLeft = false;
    }

    public void ReleaseRight() {
        _movingRight = false;
    }

    private void Update() {
        float direction = (_movingRight ? 1f : 0f) - (_movingLeft ? 1f : 0f);
        if (direction.Equals(0f))
            return;

        var position = transform.localPosition;
        position.x = Mathf.Clamp(position.x + direction * Speed * Time.deltaTime, MinX, MaxX);
        transform.localPosition = position;
    }
}
