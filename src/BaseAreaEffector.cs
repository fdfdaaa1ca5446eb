using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Force area on the base board: every ball inside its trigger is pushed by Force each physics
/// step. BallGenerator2d pauses it together with the balls and resumes it with them, so a paused
/// ball is not pushed.
/// </summary>
public class BaseAreaEffector : TrickBehaviour2D {
    public static BaseAreaEffector Instance;

    [Tooltip("Force applied to each ball inside the area every physics step")]
    public Vector2 Force;

    private List<Rigidbody2D> _ballsInArea;
    private bool _paused;

    public override void Awake() {
        base.Awake();
        Instance = this;
        _ballsInArea = new List<Rigidbody2D>();
        _paused = false;
    }

    public void PauseAreaEffector() {
        _paused = true;
    }

    public void ResumeAreaEffector() {
        _paused = false;
    }

    private void FixedUpdate() {
        if (_paused)
            return;

        for (int i = _ballsInArea.Count - 1; i >= 0; i--) {
            var ball = _ballsInArea[i];

            // Balls recycled while inside never send an exit.
            if (ball == null || !ball.gameObject.activeInHierarchy) {
                _ballsInArea.RemoveAt(i);
                continue;
            }

            if (ball.isKinematic)
                continue;

            ball.AddForce(Force, ForceMode2D.Force);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider) {
        if (!collider.CompareTag("BALL"))
            return;

        var ball = collider.GetComponent<Rigidbody2D>();
        if (ball != null && !_ballsInArea.Contains(ball))
            _ballsInArea.Add(ball);
    }

    private void OnTriggerExit2D(Collider2D collider) {
        if (!collider.CompareTag("BALL"))
            return;

        _ballsInArea.Remove(collider.GetComponent<Rigidbody2D>());
    }
}
