// The board's commands: what the touch screen and the physics engine deliver to the board scene
// (`touch`, `hold`, `release`, `hit`, `enter`, `leave`); each answers with what changed on the board.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class BoardCommands {
    // Screen touches read by TapInput: a finger on the left and/or right half of the screen.
    public static string Touch(string where) {
        var before = Snapshot();
        Input.Touches.Clear();
        bool left = where == "left" || where == "both", right = where == "right" || where == "both";
        if (!left && !right && where != "none") throw new ArgumentException("touch left|right|both|none");
        if (left) Input.Touches.Add(new Touch(new Vector2(Screen.width * 0.25f, Screen.height * 0.3f), TouchPhase.Began));
        if (right) Input.Touches.Add(new Touch(new Vector2(Screen.width * 0.75f, Screen.height * 0.3f), TouchPhase.Began));
        Engine.Step(0.02f);
        for (int i = 0; i < Input.Touches.Count; i++) Input.Touches[i] = new Touch(Input.Touches[i].position, TouchPhase.Stationary);
        Engine.Run(0.1f);
        var board = BoardStateManager.Instance;
        string flippers = board == null ? "" : "flippers: left " + (board.FlipperLeft.IsUp() ? "up" : "down") + ", right " + (board.FlipperRight.IsUp() ? "up" : "down");
        if (GameLogic2d.AreFlippersDisabled) flippers += " (flippers disabled now)";
        return Join("touch " + where + "; " + flippers, Changes(before, Snapshot()));
    }

    // The launcher: the robot arm holding the ball charges while held and throws it on release.
    public static string Hold() {
        var arm = Arm();
        if (arm == null) return "the launcher is not out (no ball waiting)";
        var before = Snapshot();
        arm.OnHold();
        Engine.Step(0.02f);
        return Join("holding the launcher (charges in " + arm.ChargeDuration.ToString("0.#", CultureInfo.InvariantCulture) + " s)", Changes(before, Snapshot()));
    }

    public static string Release() {
        var arm = Arm();
        if (arm == null) return "the launcher is not out (no ball waiting)";
        var before = Snapshot();
        arm.OnRelease();
        Engine.Run(arm.LaunchDelay + 0.1f);
        var ball = BallGenerator2d.Instance != null ? BallGenerator2d.Instance.GetMainBall() : null;
        string launched = ball != null ? "ball launched, velocity " + Vec(ball.GetComponent<Rigidbody2D>().velocity) : "released";
        return Join(launched, Changes(before, Snapshot()));
    }

    // The physics engine reports the ball's collision with NAME: both sides' OnCollisionEnter2D, the contact point
    // on NAME's side facing the ball (half a unit out, the board's round pieces' radius) and the ball's velocity
    // towards NAME.
    public static string Hit(string name, string byName) {
        var target = Collider(name);
        var mover = byName != null ? Collider(byName) : BallCollider();
        var before = Snapshot();
        Vector2 a = mover.transform.position, b = target.transform.position;
        var direction = (b - a).sqrMagnitude > 0.0001f ? (b - a).normalized : Vector2.up;
        Engine.Collide(mover, target, b - direction * 0.5f, direction * 15f);
        Engine.Run(0.3f);
        return Join((byName ?? "ball") + " hit " + name, Changes(before, Snapshot()));
    }

    // A trigger overlap between the ball (or BY) and NAME: OnTriggerEnter2D / OnTriggerExit2D on both sides.
    public static string Trigger(string name, string byName, bool enter) {
        var target = Collider(name);
        var mover = byName != null ? Collider(byName) : BallCollider();
        var before = Snapshot();
        Engine.Trigger(mover, target, enter ? "OnTriggerEnter2D" : "OnTriggerExit2D");
        Engine.Run(0.1f);
        return Join((byName ?? "ball") + (enter ? " entered " : " left ") + name, Changes(before, Snapshot()));
    }

    static RobotArmAnimation Arm() => UnityEngine.Object.FindObjectOfType<RobotArmAnimation>();

    static Collider2D BallCollider() {
        var ball = BallGenerator2d.Instance != null ? BallGenerator2d.Instance.GetMainBall() : null;
        if (ball == null) throw new ArgumentException("no ball in play");
        return ball.GetComponent<Collider2D>();
    }

    static Collider2D Collider(string name) {
        var go = Commands.Find(name);
        return go.GetComponent<Collider2D>() ?? go.GetComponentInChildren<Collider2D>(true) ?? throw new ArgumentException(name + " has no collider");
    }

    // What a command may change, to tell the player.
    public static Dictionary<string, string> Snapshot() {
        var s = new Dictionary<string, string>();
        if (ScoreManager.Instance != null) s["score"] = ScoreManager.Instance.GetCurrentScore().ToString();
        if (GameLogic2d.Instance != null) s["balls left"] = GameLogic2d.Instance.GetRemainingBalls().ToString();
        if (BallGenerator2d.Instance != null) s["balls in play"] = BallGenerator2d.Instance.GetNumActiveBalls().ToString();
        if (GameHudController.Instance != null) s["coins this round"] = GameHudController.CoinsThisRound.ToString();
        s["kills"] = MissionSystem.KillCount.ToString();
        s["multiplier"] = Ball2d.GlobalScoreMultiplier + "x";
        if (BoardStateManager.Instance != null) s["board stage"] = BoardStateManager.Instance.GetBaseState().ToString();
        s["open"] = string.Join(", ", State.OpenBoardPanels());
        s["scene"] = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        return s;
    }

    public static string Changes(Dictionary<string, string> before, Dictionary<string, string> after) {
        var changes = after.Where(p => !before.TryGetValue(p.Key, out var v) || v != p.Value)
                           .Select(p => p.Key + ": " + (before.TryGetValue(p.Key, out var v) && v != "" ? v : "-") + " -> " + (p.Value == "" ? "-" : p.Value));
        return string.Join("; ", changes);
    }

    public static string Join(string what, string changes) => changes.Length == 0 ? what : what + "\n  " + changes;

    static string Vec(Vector2 v) => "(" + v.x.ToString("0.#", CultureInfo.InvariantCulture) + ", " + v.y.ToString("0.#", CultureInfo.InvariantCulture) + ")";
}
