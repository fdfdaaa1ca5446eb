using UnityEngine;

/// <summary>
/// Trigger area over the vector grid: IsBallInArea is true while at least one ball is inside it,
/// and the grid effects (ball, stars, explosions) only push the grid then.
/// </summary>
public class BallInAreaTrigger : TrickBehaviour2D {
    public static bool IsBallInArea;

    /// <summary>
    /// Balls inside, so in multiball one ball leaving does not clear the flag while another is
    /// still in.
    /// </summary>
    private static int _ballsInArea;

    public override void Awake() {
        base.Awake();
        IsBallInArea = false;
        _ballsInArea = 0;
    }

    private void OnTriggerEnter2D(Collider2D collider) {
        if (!collider.CompareTag("BALL"))
            return;

        _ballsInArea++;
        IsBallInArea = true;
    }

    private void OnTriggerExit2D(Collider2D collider) {
        if (!collider.CompareTag("BALL"))
            return;

        _ballsInArea = Mathf.Max(0, _ballsInArea - 1);
        IsBallInArea = _ballsInArea > 0;
    }

    public override void OnDestroy() {
        base.OnDestroy();
        IsBallInArea = false;
        _ballsInArea = 0;
    }
}
