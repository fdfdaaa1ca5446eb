using UnityEngine;

/// <summary>
/// The ball saver on PowerPanelController.SaverBallRoot: turning the root on starts it for
/// Duration seconds of game time, after which it turns the root off again. BallGenerator2d sets
/// Duration to 7 before it turns the root on for every launched ball.
/// </summary>
public class SaverBall : TrickBehaviour2D {
    public static float Duration;

    private float _timeLeft;

    /// <summary>
    /// Every activation restarts the countdown; AnimationsManager switches the root off and on to
    /// restart it.
    /// </summary>
    public override void OnEnable() {
        base.OnEnable();
        _timeLeft = Duration;
    }

    private void Update() {
        // Game time, so a pause (timeScale 0) also stops the saver.
        _timeLeft -= Time.deltaTime;

        if (_timeLeft <= 0)
            gameObject.SetActive(false);
    }
}
