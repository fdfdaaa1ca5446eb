using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameLogic2d : TrickBehaviour2D {
	public static GameLogic2d Instance;
	public int InitialNumberOfBalls = 3;	// How many main balls initially
	public int MaxNumberOfBalls = 5;		// Limit of balls
	public string output = string.Empty;	// Just to assist with exceptions
	public string stack = string.Empty;		// Just to assist with exceptions

	[HideInInspector]
	public GlobalDeclarations.STATE State;    // The state of the game
	[HideInInspector]
	public SceneLevelManager LevelManager;
	[HideInInspector]
	public bool InfiniteBalls;

	public static bool InvincibilityActivated;
	public int MaxEnergy;				// Max energy reachable
	public bool AutoStart;				// If true, will start to play without pressing start

	private int _currentNumberOfBalls;	// Current number of remaining balls
	private int _currentEnergy;			// Current energy
	private bool _destructionInitialized; // Destruction started by player or time trial?
	private bool _predictCollision;     // Predict killcam for collision
	private CameraZoom _cameraZoom;		// Camera zoom component
	private bool _firstSetup;			// Indicates the first time the game setups the start menu after opening the app

	public static bool AreFlippersDisabled;
	public static bool CanSleepThread;
	public static bool IsShootingEnabled;

	/// <summary>
	/// Store the instance when awaken
	/// </summary>
	public override void Awake() {
		base.Awake();
		Instance = this;

		GlobalDeclarations.InitOffsetMatrix();
		HelperMethods.SetTargetFramerate();

		// Stop game until play has pressed the start button
		Time.timeScale = 0.0f;

		_firstSetup = true;
		CanSleepThread = true;
	}

	/// <summary>
	/// Subscribe to log events to display on the interface
	/// </summary>
	void OnEnable() {
		// Keeps the last error message and stack trace in the public fields output and stack.
		Application.logMessageReceived += HandleLog;
	}

	/// <summary>
	/// Unsubscribe to log events
	/// </summary>
	void OnDisable() {
		Application.logMessageReceived -= HandleLog;
	}

	/// <summary>
	/// Handle exceptions and show error panel with exceptions
	/// </summary>
	/// <param name="logString"></param>
	/// <param name="stackTrace"></param>
	/// <param name="type"></param>
	private void HandleLog(string logString, string stackTrace, LogType type) {
		if (type == LogType.Exception || type == LogType.Error) {
			output = logString;
			stack = stackTrace;
			Debug.Log(output + " " + stackTrace);
		}
	}

	void Error() {
		int a = 0;
		int wat = 5 / a;
	}

	/// <summary>
	/// Start the main menu, setup camera, lives
	/// </summary>
	void Start() {
		State = GlobalDeclarations.STATE.Menu;
		_currentEnergy = 0;
		_cameraZoom = Camera.main.transform.GetComponent<CameraZoom>();

		// Balls
		this._currentNumberOfBalls = InitialNumberOfBalls;
		// A purchase adds one ball, and InitialNumberOfBalls is overwritten so later ball counts
		// include it.
		this._currentNumberOfBalls = InventoryManager.IsHolyBallPurchased() ? this._currentNumberOfBalls + 1 : this._currentNumberOfBalls;
		InitialNumberOfBalls = _currentNumberOfBalls;

		if (AutoStart) {
			MenuLogic2d.Instance.PressMenuButtonPlay();
		}

		LevelManager = SceneLevelManager.Instance;

		// Reset combos
		Ball2d.GlobalScoreMultiplier = 1;
		Ball2d.GlobalNumberOfEnemiesInChain = 0;

		VerifyTutorialsComplete(false);

		// Initialize shooting permission based on current level
		IsShootingEnabled = LevelManager.GetCurrentLevel() >= GlobalDeclarations.FirstShootingLevel;
	}

	#region Threads and sleeping
	/// <summary>
	/// Sleep the thread the given milliseconds
	/// </summary>
	/// <param name="milliseconds"></param>
	public void SleepThread(int milliseconds) {
	}

	private void RestoreCanSleepThread() {
		CanSleepThread = true;
	}
	#endregion

	/// <summary>
	/// Starts the game logics
	/// </summary>
	public void GameStart(bool showOpenScene) {
		MenuLogic2d.Instance.GameShow(showOpenScene);
		// The ball about to be spawned is taken from the pot here, so _currentNumberOfBalls counts
		// balls still waiting, not balls in play.
		this._currentNumberOfBalls--;
		MenuLogic2d.Instance.ShowBalls(_currentNumberOfBalls, _firstSetup);

		float spawnDelay = GlobalDeclarations.BallSpawnDelay;

		if (showOpenScene) {
			spawnDelay = GlobalDeclarations.FirstBallSpawnDelay;
		}

		BallGenerator2d.Instance.OnGameStart(spawnDelay);
		_firstSetup = false;
		State = GlobalDeclarations.STATE.Game;
	}

	/// <summary>
	/// Restarts the level
	/// </summary>
	public void GameRestart() {
		GameStart(true);
	}

	/// <summary>
	/// Check if destruction has been initialised
	/// </summary>
	/// <returns></returns>
	public bool DestructionStarted() {
		return _destructionInitialized;
	}

	/// <summary>
	/// Gets the main ball for collateral lasers
	/// </summary>
	/// <returns></returns>
	public GameObject GetMainBall() {
		return BallGenerator2d.Instance.GetMainBall();
	}

	/// <summary>
	/// Set the current number of balls
	/// </summary>
	/// <param name="numberOfBalls"></param>
	public void SetNumberOfBalls(int numberOfBalls) {
		_currentNumberOfBalls = numberOfBalls;
	}

	/// <summary>
	/// Return the current number of balls remaining
	/// </summary>
	/// <returns>By how many balls</returns>
	public int GetRemainingBalls() {
		return _currentNumberOfBalls;
	}

	/// <summary>
	/// Gets the current ball the user is at
	/// </summary>
	/// <returns></returns>
	public int GetBallNumber() {
		// With 4 initial balls and 3 remaining this gives 1, the number of balls used so far.
		return this.InitialNumberOfBalls - this._currentNumberOfBalls;
	}

	/// <summary>
	/// Starts the StartEndGame() coroutine
	/// </summary>
	public void StartMissionCompleteProcess() {
		StartCoroutine(StartEndGame());
	}

	/// <summary>
	/// First it explodes aliens, then it shows the bonus
	/// </summary>
	/// <returns></returns>
	private IEnumerator StartEndGame() {
		// If kill cam is active, wait for it to finish to inforce it
		if (_cameraZoom.enabled) {
			// Waits out a running kill cam so the end-of-level sequence does not cut across its
			// zoom.
			yield return new WaitForSeconds(GlobalDeclarations.KillCameraDuration * 2);
		}

		BoardStateManager.Instance.BringFlippersDown();
		AreFlippersDisabled = true;
		PauseMenuEnabled.IsPauseMenuEnabled = false;

		// Gather targets other than enemies
		List<GameObject> OtherTargets = ExplodeAllBombs();
		// Bombs are gathered first so they explode along with every enemy.
		CollateralDamageManager.Instance.ExplodeAllEnemies(OtherTargets);

		yield return new WaitForSeconds(0.25f);
		BallGenerator2d.Instance.PauseAllBalls();

		yield return new WaitForSeconds(0.5f);
		PowerPanelController.SaverBallRoot.SetActive(true);

		yield return new WaitForSeconds(1f);
		BallGenerator2d.Instance.ResumeAllBalls();
		AreFlippersDisabled = false;

		yield return new WaitForSeconds(0.5f);
		AnimationsManager.CameraShake(GlobalDeclarations.UpShake);

		// Wait for other effects before ending level
		yield return new WaitForSeconds(3f);
		VerifyTutorialsComplete(true);
		MenuLogic2d.Instance.WinShow();
	}

	/// <summary>
	/// Gather all enemy bombs on the board
	/// </summary>
	public List<GameObject> ExplodeAllBombs() {
		List<GameObject> otherTargets = GameObject.FindGameObjectsWithTag("ENEMYPROJECTILE").ToList();
		List<GameObject> returnList = new List<GameObject>();

		foreach (GameObject item in otherTargets) {
			if (item != null) {
				EnemyProjectile projectile = item.GetComponent<EnemyProjectile>();
				// Only bombs are returned; other enemy projectile types stay on the board.
				if (projectile != null && projectile.ProjectileType.Equals(GlobalDeclarations.EnemyProjectileType.Bomb)) {
					returnList.Add(item);
					continue;
				}
			}
		}
		return returnList;
	}

	/// <summary>
	/// Lets invaders fall and not threat balls as obstacles
	/// </summary>
	public void InitDestructionProcess() {
		// Guards against running twice, which would make enemies fall again and start a second
		// game-over screen.
		if (_destructionInitialized) {
			return;
		}
		_destructionInitialized = true;

		GameObject[] aliens = GameObject.FindGameObjectsWithTag("TARGET");
		foreach (GameObject item in aliens) {
			if (item != null && item.GetComponent<BaseEnemy>() != null) {
				item.GetComponent<BaseEnemy>().Fall();
			}
		}

		StartCoroutine(ShowGameOverByDestruction());
	}

	/// <summary>
	/// Set tutorials as complete or incomplete on their respective levels
	/// </summary>
	/// <param name="isLevelFinished">Has the level been finished?</param>
	private void VerifyTutorialsComplete(bool isLevelFinished) {
		int level = SceneLevelManager.Instance.GetCurrentLevel();

		// Tutorial 1 is completed only by winning level 1; any other level marks tutorial 2
		// complete whenever this runs, win or not.
		if (level.Equals(GlobalDeclarations.ControlsTutorialLevel)) {
			// If mission was successful, complete the tutorial 1
			// Note* Only complete when the level is 1, complete when player has finished it
			if (isLevelFinished) {
				PlayerPrefs.SetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 1);
			}
		} else {
			PlayerPrefs.SetInt(GlobalDeclarations.Tutorial2_MissionSelectionComplete, 1);
		}
	}

	/// <summary>
	/// Mission Failed screen after a few seconds by destruction
	/// </summary>
	private IEnumerator ShowGameOverByDestruction() {
		yield return new WaitForSeconds(2);
		MenuLogic2d.Instance.GameOverShow(0, 0f);
		State = GlobalDeclarations.STATE.GameOver;
	}

	/// <summary>
	/// Returns if kill camera is available or not
	/// </summary>
	/// <returns></returns>
	public bool IsKillCamEnabled() {
		return _cameraZoom.IsActivated();
	}

	/// <summary>
	/// Activate kill camera
	/// </summary>
	/// <param name="target">Target to follow</param>
	/// <param name="FollowAfterImpact">Follow after impact or not?</param>
	public void ShowKillCam(GameObject target, CoreEnemy FollowAfterImpact) {
		// Only one kill cam per mission; the flag is set before zooming so repeated calls return
		// early.
		if (MissionSystem.KillCamShown) {
			return;
		}
		MissionSystem.KillCamShown = true;

		_cameraZoom.enabled = true;
		Camera.main.gameObject.GetComponent<CameraZoom>().SetZooming(true, target, GlobalDeclarations.KillCameraDuration + GlobalDeclarations.KillCameraTimeScale, FollowAfterImpact);
	}

	/// <summary>
	/// Checkf if the player has full energy or not
	/// </summary>
	/// <returns></returns>
	public bool CanGrabMissile() {
		// Integer division gives 1 only at full energy, e.g. 99/100 is 0; MaxEnergy must not be
		// zero.
		return (_currentEnergy / MaxEnergy).Equals(1);
	}

	/// <summary>
	/// Grab a missile and explode an enemy
	/// </summary>
	/// <param name="reduceEnergy">Should we reduce energy or not</param>
	public void GrabMissile(int quantity, bool reduceEnergy, Vector3 explosionPosition) {
		List<GameObject> otherTargets = ExplodeAllBombs();
		GlobalDeclarations.DeathType deathType = GlobalDeclarations.DeathType.StarParticle;

		if (reduceEnergy) {
			_currentEnergy = 0;
			MenuLogic2d.Instance.SetEnergy(0f);
		}

		// Each bomb uses up one unit of quantity, e.g. quantity 3 with 1 bomb targets 2 random
		// enemies.
		CollateralDamageManager.Instance.ExplodeRandomEnemies(quantity - otherTargets.Count, deathType, explosionPosition, otherTargets);
	}

	/// <summary>
	/// Sets the combo multiplier and decrements it over time
	/// </summary>
	/// <param name="multiplier">Multiplier factor in ints</param>
	public void SetMultiplier(bool multiplierIncreased = false) {
		float duration = GlobalDeclarations.ScoreMultiplierDuration;
		int multiplier = Ball2d.GlobalScoreMultiplier;

		if (multiplier > 1) {
			MenuLogic2d.Instance.SetMultiplier($"{Ball2d.GlobalScoreMultiplier}X", duration);
		} else {
			MenuLogic2d.Instance.SetMultiplier($"{Ball2d.GlobalScoreMultiplier}X", 0f);
		}
	}

	/// <summary>
	/// Convert back to multiplier after some time
	/// -- Used for killcams and animations which stops time
	/// </summary>
	/// <param name="delay">Waiting time in seconds</param>
	public IEnumerator DecrementMultiplierIn(float delay) {
		yield return new WaitForSeconds(delay);
		// Steps down one level; the enemy count is looked up only above 1x and is 0 otherwise.
		int multiplier = Ball2d.GlobalScoreMultiplier - 1;
		int numberOfEnemies = 0;

		if (multiplier > 1) {
			numberOfEnemies = HelperMethods.GetEnemiesForMultiplier(multiplier);
		}

		Ball2d.ForceScoreMultiplier(multiplier, numberOfEnemies, Vector3.zero);
	}

	#region Convert Ball
	/// <summary>
	/// Converts all balls to multiplier for a given amount of time or until they disappear
	/// </summary>
	/// <param name="ballType">The type of ball to convert</param>
	/// <param name="InfiniteTime">Is the ball limitted by time or not?</param>
	public void ConvertToSpecialBall(GlobalDeclarations.PowerUps ballType, bool InfiniteTime = false) {
		GameObject[] balls = GameObject.FindGameObjectsWithTag("BALL");

		foreach (GameObject obj in balls) {
			Rigidbody2D rigidBody = obj.GetComponent<Rigidbody2D>();

			// This is to evite bug of possessed ball being affected
			if (rigidBody != null && !rigidBody.isKinematic) {
				obj.GetComponent<Ball2d>().SetBallType(ballType, 0f, InfiniteTime);
			}
		}
	}
	#endregion

	#region Kill Camera
	/// <summary>
	/// Increases the kill count, it's used for kill camera prediction
	/// </summary>
	public void IncreaseKillCount() {
		MissionSystem.KillCount++;
		SetPredictCollision(ShouldPredictCollision());
	}

	/// <summary>
	/// Checks if we are going to kill an enemy to trigger predictions
	/// </summary>
	/// <returns>True if only one enemy is left</returns>
	public bool ShouldPredictCollision() {
		int remaining = MissionSystem.RemaningEnemiesFromLevelTotal();

		// True when one enemy is left in the level, or when the level total is exhausted and one
		// is left in the current group.
		if (remaining.Equals(1) || (remaining.Equals(0) && MissionSystem.RemainingInvadersFromCurrentGroup().Equals(1))) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Set weather it's predicting kill cam or not
	/// </summary>
	/// <param name="value">Value to set</param>
	public void SetPredictCollision(bool value) {
		// Only ever switches the zoom component on; passing false clears the flag but leaves the
		// camera as it is.
		if (_cameraZoom != null && value.Equals(true)) {
			_cameraZoom.enabled = value;
		}
		_predictCollision = value;
	}

	/// <summary>
	/// Gets the prediction mode for kill cam
	/// </summary>
	/// <returns></returns>
	public bool PredictCollision() {
		return _predictCollision;
	}
	#endregion

	#region Game Over / Add Extra Balls
	/// <summary>
	/// End Time Trial mode
	/// </summary>
	public void GameOver(int restarts = 1) {

		// A game over by destruction already shows its own screen, so this path does nothing.
		if (_destructionInitialized) {
			return;
		}

		// Handle score process
		ScoreManager.Instance.DoScoreMaintenance();

		if (!MissionSystem.IsMissionAccomplished()) {
			int ballNumber = GetBallNumber() + 1;
			// GetBallNumber returns the actual ball pot (augmented with extra balls, we don't want that to show entirely on the UI)
			if (ballNumber > InitialNumberOfBalls) {
				// This is the actual ball pot count (old ball pot count is then returned, we don't want it to restart)
				ballNumber--;
			}

			string ballText = string.Format(GlobalStrings.BallCountText, ballNumber, InitialNumberOfBalls);
			GameHudController.Instance.ShowCustomText(ballText, true);
			MenuLogic2d.Instance.GameOverShow(InfiniteBalls ? 1 : _currentNumberOfBalls, GlobalDeclarations.CameraBlinkDuration);
		} else {
			MenuLogic2d.Instance.WinShow();
		}
	}

	/// <summary>
	/// Add more balls to the current level after ad watching
	/// </summary>
	/// <param name="extraBalls">How many extra balls to add</param>
	public void ContinueWithExtraBalls(int extraBalls) {
		// Both totals are raised together so GetBallNumber stays the same after adding balls.
		this.InitialNumberOfBalls += extraBalls;
		this._currentNumberOfBalls += extraBalls;

		string ballText = string.Format(GlobalStrings.BallCountText, GetBallNumber(), InitialNumberOfBalls);
		GameHudController.Instance.ShowCustomText(ballText, true);

		MenuLogic2d.Instance.CloseGameOverPanel();
		GameOver(1);
		Invoke("RestoreSoundsPostAd", 1.0f);
	}

	public void RestoreSoundsPostAd() {
		MusicManager.Instance.SetPause(false);
		MusicManager.Instance.PlayLevelMusic();
		MusicManager.Instance.RestoreLevelMusic();
		AreFlippersDisabled = false;
	}
	#endregion

	/// <summary>
	/// Grabs energy for a switch and adjusts on GUI too
	/// </summary>
	/// <param name="ammount">Ammount of energy to grant</param>
	public void GrantEnergy(int ammount) {
		_currentEnergy += ammount;

		// Clamped so the energy bar fraction never goes above 1.
		if (_currentEnergy > MaxEnergy) {
			_currentEnergy = MaxEnergy;
		}

		float amt = (float)_currentEnergy / MaxEnergy;
		MenuLogic2d.Instance.SetEnergy(amt);
	}
}
