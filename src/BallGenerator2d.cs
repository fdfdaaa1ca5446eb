/*
 * Keeps the pinball balls for a game and tracks how many are in play. A spawned ball moves from
 * the free list to the in-game list and raises the active count. A lost ball is removed, counted
 * down and destroyed, and that count ends multiball and triggers game over. Pausing and resuming
 * go through each ball and the base area effector. The _paused flag makes newly spawned balls
 * kinematic and suppresses game over. OnGameStart waits, then shows the intro or the ball
 * entrance; SpawnBallAtPosition launches the ball and enables play.
 */
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

// BallGenerator script basically generates a new ball from pooling and sets all the needed parameters.

public class BallGenerator2d : TrickBehaviour2D {
    public static
        BallGenerator2d Instance; // The singleton instance of BallGenerator2d.

    /// <summary>
    /// Number of balls created in Awake; SpawnBall creates another one when the free list runs out.
    /// </summary>
    public int
        BallPoolSize = 5; // Predefined ball pool size in our game, set accordingly.

    [Tooltip("List Of Balls That Can Spawn In The Pinball")]
    private List<Ball2d> ballFreeList;

    [Tooltip("List Of Balls That Are Inside The Pinball")]
    private List<Ball2d> ballInGameList;

    [Tooltip("List Of Points Where Balls Can Spawn")]
    public Transform[] spawnPoints;

    [Tooltip("Prefab Of The Ball Element")]
    public GameObject ballPrefab;

    public SpriteRenderer BallInHandSprite;
    public GlobalDeclarations.PowerUps SpawnBallType;
    [HideInInspector] public bool IsMultiBall;
    private int _activeBalls;

    private bool _paused;
    private bool _isFirstBall;
    private bool _ballsPanelEnabled;

    private ProCamera2D _mainCamera;

    public override void Awake() {
        base.Awake();
        Instance = this;

        //Set active balls to zero as start
        _activeBalls = 0;
        _isFirstBall = true;

        //Create List Of Free Balls
        ballFreeList = new List<Ball2d>();
        //Create List Of Active Balls In The Game
        ballInGameList = new List<Ball2d>();

        //We Fill The List With The Pool Of Balls
        for (var aux = 0; aux < BallPoolSize; ++aux) {
            // Each created ball is parked off-board and inactive in the free list; the returned
            // object is not needed here.
            var auxBall = InstantiateBall();
        }

        // Requires a main camera carrying ProCamera2D; its targets are reset when multiball ends
        // or the last ball is lost.
        _mainCamera = Camera.main.GetComponent<ProCamera2D>();
        IsMultiBall = false;
    }

    public int GetNumActiveBalls() {
        return _activeBalls;
    }

    public int OnBallLost(Ball2d ball) {
        // A kinematic ball is treated as not in play, so losing it changes nothing and the current
        // count is returned.
        if (ball.rigidbody2D.isKinematic) {
            return _activeBalls;
        }

        var previousActive = _activeBalls;

        //Decrement number of balls inside the game
        _activeBalls--;
        RecycleBall(ball);

        // Saving cadet mission score: no continues used
        if ((GameLogic2d.Instance.GetBallNumber() == 3 && !InventoryManager.IsHolyBallPurchased())
            || (GameLogic2d.Instance.GetBallNumber() == 4 && InventoryManager.IsHolyBallPurchased())) {
            var score = ScoreManager.Instance.GetCurrentScore();
            PinballCadetMissionManager.SaveNewScoreWithoutContinues(score);
        }

        AnimationsManager.CameraShake(GlobalDeclarations.UpShake);

        BoardStateManager.Instance.LowerLaneCovers();

        var wasMultiBall = IsMultiBall;
        // Multiball holds while more than one ball remains; dropping from two to one restores the
        // objects and refocuses the camera on the remaining non-kinematic ball.
        IsMultiBall = _activeBalls > 1;

        if (_activeBalls == 1 && previousActive == 2) {
            EnableForMultiball.Instance.EnableObjects();
            PinballCadetMissionManager.Instance.ResetMultiBall();
            _mainCamera.RemoveAllCameraTargets();
            _mainCamera.AddCameraTarget(GetMainBall().transform);
        }

        // The last ball ends the game only when not paused; while paused, the count just reaches
        // zero and no game over is raised here.
        if (_activeBalls.Equals(0) && !_paused) {
            _mainCamera.RemoveAllCameraTargets();
            _mainCamera.AddCameraTarget(CameraZoom.Instance.CameraCenter.transform);

            PowerPanelController.SaverBallRoot
                .SetActive(false);
            GameLogic2d.Instance.GameOver((int)GameOverReason.GameOverUIClassic);
        }

        return _activeBalls;
    }

    /// <summary>
    /// Returns the first non-kinematic ball in the in-game list, or null if there is none; list
    /// order, not position on the board, decides which ball is the main one.
    /// </summary>
    public GameObject GetMainBall() {
        for (var i = 0; i < ballInGameList.Count; i++) {
            var ball = ballInGameList[i];

            if (ball == null) {
                continue;
            }

            var rb = ball.GetComponent<Rigidbody2D>();

            if (rb != null && !rb.isKinematic) {
                return ball.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same filter as GetMainBall but collects every match, leaving kinematic and
    /// destroyed entries out.
    /// </summary>
    public GameObject[] GetAllActiveBalls() {
        var allBalls = new List<GameObject>();

        for (var i = 0; i < ballInGameList.Count; i++) {
            var ball = ballInGameList[i];

            if (ball == null) {
                continue;
            }

            var rb = ball.GetComponent<Rigidbody2D>();

            if (rb != null && !rb.isKinematic) {
                allBalls.Add(ball.gameObject);
            }
        }

        return allBalls.ToArray();
    }

    public void PauseAllBalls() {
        foreach (var ball in ballInGameList) {
            if (ball == null) {
                continue;
            }

            ball.PauseBall();
        }

        BaseAreaEffector.Instance.PauseAreaEffector();

        _paused = true;
    }

    public void SetBallsNormalTexture() {
        var allBalls = new List<GameObject>();

        foreach (var ball in ballInGameList) {
            if (ball == null) {
                continue;
            }

            ball.SetNormalTexture();
        }
    }

    public void ResumeAllBalls() {
        foreach (var ball in ballInGameList) {
            if (ball == null) {
                continue;
            }

            ball.ResumeBall();
        }

        BaseAreaEffector.Instance.ResumeAreaEffector();

        _paused = false;
    }

    public void SetSlowMotionBalls(bool enabled) {
        // Only non-kinematic balls are affected, since the list comes from GetAllActiveBalls.
        var allBalls = GetAllActiveBalls();
        foreach (var ball in allBalls) {
            if (ball == null) {
                continue;
            }

            ball.GetComponent<Ball2d>().SetSlowMotion(enabled);
        }
    }

    public Ball2d SpawnBall(Vector3 spawnPosition, GlobalDeclarations.PowerUps ballType) {
        // An empty free list grows by one, so spawning does not fail for lack of pooled balls.
        if (ballFreeList.Count == 0) //If the free list is empty whilist we try to spawn, we create one ball.
        {
            InstantiateBall();
        }

        //We retrieve the first element in the list.
        var ball = ballFreeList[0];

        //We remove the element from the Free List.
        ballFreeList.Remove(ball);

        //We activate the ball and we included it in the ball in the Game list.
        ball.transform.gameObject.SetActive(true);

        ballInGameList.Add(ball);

        //We set the first spawn position for this ball attending to thr initial spawn points list.
        ball.transform.position = (spawnPosition.Equals(Vector3.zero))
                                               ? spawnPoints[Random.Range(0, spawnPoints.Length)].position
                                               : spawnPosition;
        ball.gameObject.GetComponent<Ball2d>().SetBallType(ballType, 1, false);

        // A ball spawned while paused starts kinematic, so OnBallLost and the active-ball queries
        // ignore it until it becomes dynamic.
        ball.rigidbody2D.isKinematic = _paused;

        // An explicit position also clears linear and angular velocity.
        if (!spawnPosition.Equals(Vector3.zero)) {
            ball.rigidbody2D.velocity = Vector3.zero;
            ball.rigidbody2D.angularVelocity = 0;
        }

        ++_activeBalls;
        // Holy-ball status is set only for ball number 4 when the holy ball was purchased.
        ball.IsHolyBall =
            InventoryManager.IsHolyBallPurchased() &&
            GameLogic2d.Instance.GetBallNumber() == 4;
        return ball;
    }

    private GameObject InstantiateBall() {
        var newBall = Instantiate(ballPrefab);
        newBall.transform.parent = transform;
        newBall.transform.position = new Vector3(-2000, -2000, 0);
        ballFreeList.Add(newBall.GetComponent<Ball2d>());
        newBall.SetActive(false);
        return newBall;
    }

    private void RecycleBall(Ball2d ball) {
        if (ballInGameList.Contains(ball)) {
            ballInGameList.Remove(ball);
            ball.gameObject.SetActive(false);
        }

        // The in-hand sprite previews the next ball: the holy texture when purchased and the ball
        // number is 3, otherwise the normal texture for the current base state.
        var holyBall = InventoryManager.IsHolyBallPurchased() &&
                       GameLogic2d.Instance.GetBallNumber() == 3;
        // Holy ball regenerated in game
        BallInHandSprite.sprite =
            holyBall ? PrefabManager.Instance.HolyBallTexture
                : PrefabManager.Instance.NormalBallTextures[BoardStateManager.Instance.GetBaseState()];

        // The lost ball object is destroyed here; new balls come from the free list, which
        // SpawnBall tops up by one whenever it is empty.
        Destroy(ball.gameObject);
    }

    public void OnGameStart(float delay) {
        // The pause menu stays blocked until SpawnBallAtPosition enables it again.
        PauseMenuEnabled.IsPauseMenuEnabled = false;
        StartCoroutine(WaitAndShowRobotArm(delay));
    }

    public void SpawnBallAtPosition(Vector3 position, Vector3 force) {
        // The power panel entrance animates only on the first launch; the flag stays set
        // afterwards.
        if (!_ballsPanelEnabled) {
            PowerPanelController.Instance.AnimateMenuEntrance();
        }

        GameLogic2d.AreFlippersDisabled = false;

        PauseMenuEnabled.IsPauseMenuEnabled = true;

        CameraSmoothness.FreezeCameraMovement = false;

        _ballsPanelEnabled = true;
        _isFirstBall = false;

        var ball = SpawnBall(position, GlobalDeclarations.PowerUps.NormalBall);
        ball.gameObject.GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
        ball.FastDisableCollider();

        // A non-normal SpawnBallType is applied through the power panel 0.1 real seconds after
        // spawning, not at spawn.
        if (SpawnBallType != GlobalDeclarations.PowerUps.NormalBall)
        {
            StartCoroutine(ConvertToSpecialBallDelayed());
        }

        SaverBall.Duration = 7;
        PowerPanelController.SaverBallRoot.SetActive(true);
    }

    private IEnumerator WaitAndShowRobotArm(float delay) {
        yield return new WaitForSeconds(delay);

        Ball2d.RollingSurfacesCount = 0;

        // The first ball of a game shows the intro UI instead of the entrance animation; later
        // balls call ShowCurrentGoal(2) and play the ball entrance.
        if (_isFirstBall) {
            DisableAfterIntro.Instance.DisableObjects();
            ActivateIntroUI();
            _isFirstBall = false;
        } else {
            MissionOverlay.Instance.ShowCurrentGoal(2);
            AnimationsManager.Instance.PlayBallEntrance();
        }
    }

    private void ActivateIntroUI() {
        LevelController.Instance.ActivateIntroUI();
    }

    private IEnumerator ConvertToSpecialBallDelayed() {
        yield return new WaitForSecondsRealtime(0.1f);

        PowerPanelController.Instance.ConvertToSpecialBall(SpawnBallType, true);
    }
}
