/*
 * Drives the 2D pinball HUD and its dialogs. It mirrors score, energy, enemy count, goals and
 * multipliers onto UI elements, and it opens and closes the pause, win, game-over, confirm, shop
 * and purchase panels. A panel opens through its LevelPanelManager and the game freezes with
 * Time.timeScale 0. DeactivateAllPanels plays each panel's second animation clip and hands off to
 * SetPanelEnabledIn, which waits in real time, hides the panel, may run a three-second resume
 * countdown and then restores timeScale. _isPaused, _isFinished and _closingScene steer the button
 * handlers, and every exit from the scene goes through CloseScene and the SceneTransition screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class MenuLogic2d : TrickBehaviour2D
{
	/// <summary>
	/// Set in Awake so other components, such as MultiplierDisplay, can reach the HUD; the instance
	/// that awakes last is the one kept.
	/// </summary>
	public static MenuLogic2d Instance;
	/// <summary>
	/// Mirrors the CameraShakeState preference, where 1 means on; it is read in Awake and flipped
	/// by ChangeCameraShakeState.
	/// </summary>
	public static bool        CamShakeEnabled;

	[Header("MENU UI Elements:")]
	public SceneTransition SceneTransitionScreen;


	[Header("GAME HUD UI Elements:")]
	public GameObject gamePanel;

	public Text       gameCurrentScore;
	/// <summary>
	/// Ball icons by slot. ActivateNewBalls destroys the first five, and Start copies the last
	/// three as refill templates. Entries can become null after Destroy, so the loops check for
	/// that.
	/// </summary>
	public GameObject[] BallSprites;
	public Text Life;

	public Color HealthBarWarning;
	public Color HealthBarDanger;

	public GameObject      KillCam;
	public Image           EnergyBar;
	public GameObject      EnergyBarGlow;
	public GoalLabelDisplay GoalLabel;
	public Text            TotalRemainingEnemiesLabel;
	public GameObject      PauseButton;
	public Text            EnergyFillPercentage;

	public GameObject BallHolderFront;

	[Header("Score Multiplier Elements:")]
	public List<MultiplierDisplay> Multipliers;

	[Header("DIALOGS & POPUPs:")] 
	public GameObject gameOverNoRestartsPanel;
	public GameObject winPanel;
	public GameObject pausePanel;
	public GameObject CancelConfirmPanel;
	public GameObject OutOfCreditsPopUp;
	public GameObject MiniShopPopUp;
	public GameObject BlockingLayer;
	public GameObject PurchaseStatusPopUp;
	public GameObject ResumeCountdown;

	public Text DialogText;

	[HideInInspector]
	public SceneLevelManager LevelManager;

	/// <summary>
	/// Set by PressPauseButton and cleared by GameShow; PressMenuButtonPlay reads it to choose
	/// between resuming and launching a ball.
	/// </summary>
	private bool _isPaused;
	/// <summary>
	/// Set once the mission is won or lost. After that the menu and restart buttons act at once
	/// instead of opening the confirm dialog.
	/// </summary>
	private bool _isFinished;
	/// <summary>
	/// Guards ReturnToMap so the closing transition starts only once per scene.
	/// </summary>
	private bool _closingScene;

	[HideInInspector]
	public bool IsPauseMenuEnabled;

	/// <summary>
	/// Debounce flag for PressMenuButtonPlay. It is cleared there, and a delayed
	/// ReenablePauseButton or PressPauseButton sets it again.
	/// </summary>
	private bool _pauseButtonEnabled;
	/// <summary>
	/// Hidden clones of the last three BallSprites, built in Start; ActivateNewBalls copies them
	/// into empty slots.
	/// </summary>
	private List<GameObject> _refillBallSet;

	/// <summary>
	/// Records which action the shared confirm dialog is asking about, so PressConfirmButton knows
	/// whether to reload or leave.
	/// </summary>
	private GlobalDeclarations.CancelConfirmType _cancelConfirmType;

	public override void Awake()
	{
		base.Awake();
		Instance                  = this;
		// The scene starts frozen; time only runs again once a panel closes through
		// SetPanelEnabledIn.
		Time.timeScale            = 0;
		// Any list assigned in the Inspector is replaced here; each MultiplierDisplay adds itself
		// in its own Start.
		Multipliers               = new List<MultiplierDisplay>();
		_refillBallSet            = new List<GameObject>();
		_pauseButtonEnabled       = true;
		// Any stored value other than 1, including a missing key that falls back to 0, leaves
		// shake off.
		CamShakeEnabled           = PlayerPrefs.GetInt(GlobalDeclarations.CameraShakeState, 0).Equals(1);

		BlockingLayer.SetActive(false);
	}

	// Use this for initialization
	private void Start()
	{
		LevelManager = SceneLevelManager.Instance;

		ResumeCountdown.SetActive(false);

		// We take the 3 new-ball replacement sprites and store them in a list responsible for managing new additions
		for (int i = BallSprites.Length - 3; i < BallSprites.Length; i++)
		{
			GameObject ballClone = Instantiate(BallSprites[i]);
			// Copying the local transform under the same parent places each hidden clone exactly
			// over its source icon.
			ballClone.transform.SetParent(BallSprites[i].transform.parent);
			ballClone.transform.localScale    = Vector3.one;
			ballClone.transform.localPosition = BallSprites[i].transform.localPosition;
			ballClone.transform.localRotation = BallSprites[i].transform.localRotation;
			ballClone.SetActive(false);
			_refillBallSet.Add(ballClone);
		}
	}

	/// <summary>
	/// The pause flag is cleared before the panels close, so the resume countdown started by
	/// DeactivateAllPanels runs to its end and re-enables the flippers.
	/// </summary>
	public void GameShow(bool showOpenScene)
	{
		if (showOpenScene)
			OpenScene();

		_isPaused = false;

		DeactivateAllPanels();

		gamePanel.SetActive(true);

		GameUpdate();
	}

	public void GameUpdate()
	{
		gameCurrentScore.text = ScoreManager.Instance.GetCurrentScore().ToString();
	}

	/// <summary>
	/// With restarts left, the next ball starts at once. With none, the failure music plays and
	/// LoseShow opens the game-over panel after GlobalDeclarations.GameOverDuration.
	/// </summary>
	public void GameOverShow(int restarts = 1, float delay = .0f)
	{
		if (restarts > 0)
		{
			PressNextBallButton();
		}
		else
		{
			MusicManager.Instance.PlayMissionFailed();
			DeactivateAllPanels();
			_isFinished = true;
			StartCoroutine(LoseShow(GlobalDeclarations.GameOverDuration));
		}

		GameOverUpdate();
	}

	/// <summary>
	/// Saves the final score before the panel shows it, then disables the flippers and freezes
	/// time. CloseGameOverPanel only turns the flippers back on.
	/// </summary>
	public IEnumerator LoseShow(float delay)
	{
		yield return new WaitForSeconds(delay);

		int score = ScoreManager.Instance.GetCurrentScore();
		PinballCadetMissionManager.SaveNewScore(score);

		LevelPanelManager levelPanelManager = gameOverNoRestartsPanel.GetComponent<LevelPanelManager>();

		gameOverNoRestartsPanel.SetActive(true);
		
		levelPanelManager.UpdateLevel(GlobalStrings.MissionFailedPanelTitle, 0, score);
		levelPanelManager.OpenPanel();

		GameLogic2d.AreFlippersDisabled = true;
		Time.timeScale = 0;
	}

	public void CloseGameOverPanel()
	{
		LevelPanelManager levelPanelManager = gameOverNoRestartsPanel.GetComponent<LevelPanelManager>();
		levelPanelManager.ClosePanel();
		GameLogic2d.AreFlippersDisabled = false;
	}

	/// <summary>
	/// Stops the balls, stores the round's coins and records the level with its star count before
	/// the win panel appears, so progress is saved whatever the player does on the panel.
	/// </summary>
	public void WinShow()
	{
		DeactivateAllPanels();
		_isFinished = true;
		BallGenerator2d.Instance.PauseAllBalls();
		GameHudController.Instance.StoreEarnedCoins();

		int score = ScoreManager.Instance.GetCurrentScore();
		SceneLevelManager.Instance.CompleteLevel(MissionSystem.GetStarNumber(), score);
		LevelPanelManager levelPanelManager = winPanel.GetComponent<LevelPanelManager>();
		winPanel.SetActive(true);
		winPanel.GetComponent<LevelPanelManager>().UpdateLevel(GlobalStrings.MissionCompletePanelTitle, 
		                                      MissionSystem.GetStarNumber(), 
		                                      score, 
		                                      GameHudController.CoinsThisRound);
		
		levelPanelManager.OpenPanel();

		Time.timeScale = 0;
	}

	/// <summary>
	/// WinShow has already stored CoinsThisRound once. Here the label shows twice that amount, and
	/// the same amount is added again, so 30 coins reads as 60 with 30 more stored.
	/// </summary>
	public void DuplicateCoinReward()
	{
		LevelPanelManager levelPanelManager = winPanel.GetComponent<LevelPanelManager>();
		levelPanelManager.DuplicateCoinReward((GameHudController.CoinsThisRound *2).ToString());
		GameHudController.Instance.AddCoinAmmount(GameHudController.CoinsThisRound);
		GameHudController.Instance.StoreEarnedCoins();
		MusicManager.Instance.SetPause(false);
		MusicManager.Instance.PlayLevelMusic();
	}

	public void PressDoubleCoinsButton()
	{
		// Only the reward callback is given, so the doubled coins and the status popup appear only
		// after the rewarded ad reports a reward.
		AdManager.Instance.ShowAdMobRewardedVideoAd(null, (sender, reward) =>
		{
			DuplicateCoinReward();
			OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult.RewardDuplicated, null);
		}, null, null, null);
	}

	public void PauseShow(Action<string> ClosePauseCallback)
	{
		// A second pause request while the panel is open is ignored, so the first close callback
		// is kept.
		if (pausePanel.activeSelf.Equals(true))
			return;

		DeactivateAllPanels();

		int score = ScoreManager.Instance.GetCurrentScore();
		LevelPanelManager levelPanelManager = pausePanel.GetComponent<LevelPanelManager>();
		pausePanel.SetActive(true);
		levelPanelManager.UpdateLevel(GlobalStrings.MissionCompletePanelTitle, 0, score);
		// The callback stays on the panel manager, which calls it when the dialog closes.
		levelPanelManager.CloseDialogCallback = ClosePauseCallback;

		levelPanelManager.OpenPanel();
		Time.timeScale = 0;
	}

	public void ShowBalls(int number, bool deactivateGO)
	{
		StartCoroutine(ShowBallsInternal(number, deactivateGO));
	}

	/// <summary>
	/// Destroys the first five icons, then walks the slots from index 5. Each slot either
	/// reactivates its icon or, if empty, gets a clone of refill template j, until number slots are
	/// done. For number 2, slots 5 and 6 are shown using templates 0 and 1.
	/// </summary>
	public void ActivateNewBalls(int number)
	{
		var j = 0;
		// We remove the first 5 balls according to the prefab
		for (int i = 0; i < 5; i++)
		{
			if (BallSprites[i] != null)
				Destroy(BallSprites[i]);
		}

		if (number > BallSprites.Length)
			number = BallSprites.Length;

		for (int i = 5; i < BallSprites.Length; i++)
		{
			if (BallSprites[i] != null)
			{
				BallSprites[i].SetActive(true);
			}
			else
			{
				GameObject ballClone = Instantiate(_refillBallSet[j]);
				ballClone.transform.SetParent(_refillBallSet[j].transform.parent);
				ballClone.transform.localScale    = Vector3.one;
				ballClone.transform.localPosition = _refillBallSet[j].transform.localPosition;
				ballClone.transform.localRotation = _refillBallSet[j].transform.localRotation;
				ballClone.SetActive(true);
				BallSprites[i] = ballClone;
			}

			j++;
			if (j == number)
				break;
		}
	}

	/// <summary>
	/// With deactivateGO, slot i is shown only when i is below number, with 0.2 seconds between
	/// slots. Otherwise the first active icon falls away spinning, is destroyed after two seconds,
	/// and the loop stops, so one ball is removed per call.
	/// </summary>
	private IEnumerator ShowBallsInternal(int number, bool deactivateGO)
	{
		for (var i = 0; i < BallSprites.Length; i++)
		{
			if (deactivateGO)
			{
				BallSprites[i].SetActive(number > i);
				yield return new WaitForSeconds(0.2f);
			}
			else if (BallSprites[i] != null && BallSprites[i].activeSelf)
			{
				Transform ballRoot = BallSprites[i].transform.Find("Ball");
				Transform ballTransform = ballRoot.Find("Sphere");
				// Passing true keeps the icon's world position while it moves under the front
				// holder.
				BallSprites[i].transform.SetParent(BallHolderFront.transform, true);
				ballRoot.DOMoveZ(-1, 0.2f);
				ballRoot.DOMoveY(-20, 1);
				ballTransform.DORotate(Vector3.right * -1200, 1);
				ballRoot.DOScale(ballRoot.localScale * 1.15f, 0.2f);
				// The falling icon's collider is switched off so it no longer takes part in 2D
				// collisions.
				ballRoot.GetComponent<Collider2D>().enabled = false;
				yield return new WaitForSeconds(2f);
				BallSprites[i].SetActive(false);
				Destroy(BallSprites[i]);
				
				break;
			}
		}
	}

	private void GameOverUpdate()
	{
	}

	public void PressNextBallButton()
	{
		GameLogic2d.Instance.GameStart(false);
	}

	/// <summary>
	/// Serves as both resume and start. When paused it closes the panels through GameShow and locks
	/// the button for four seconds; otherwise it launches a ball and locks it for one second.
	/// </summary>
	public void PressMenuButtonPlay()
	{
		if (!_pauseButtonEnabled)
			return;

		_pauseButtonEnabled = false;
		if (_isPaused)
		{
			MusicManager.Instance.PlayButtonPressedSound();
			GameShow(false);
			Invoke(nameof(ReenablePauseButton), 4f);
		}
		else
		{
			GameLogic2d.Instance.GameStart(true);
			Invoke(nameof(ReenablePauseButton), 1f);
		}
	}

	private void ReenablePauseButton()
	{
		_pauseButtonEnabled = true;
	}

	public void PressMenuButton()
	{
		MusicManager.Instance.PlayButtonPressedSound();

		if (!_isFinished && CancelConfirmPanel != null)
		{
			_cancelConfirmType = GlobalDeclarations.CancelConfirmType.LoadMenu;
			DialogText.text    = GlobalStrings.BackToMenuText;
			StartCoroutine(SetPanelEnabledIn(CancelConfirmPanel, 0, true));	
		}
		else
		{
			ReturnToMap();
		}
	}

	public void OpenOutOfCreditsPopUp()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		LevelPanelManager levelPanelManager = OutOfCreditsPopUp.GetComponent<LevelPanelManager>();
		OutOfCreditsPopUp.SetActive(true);
		levelPanelManager.OpenPanel();
	}

	public void CloseOutOfCreditsPopUp()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		OutOfCreditsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
	}

	public void OpenMiniShopPopUp()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		LevelPanelManager levelPanelManager = MiniShopPopUp.GetComponent<LevelPanelManager>();
		MiniShopPopUp.SetActive(true);
		levelPanelManager.OpenPanel();
	}

	public void CloseMiniShopPopUp()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		MiniShopPopUp.GetComponent<LevelPanelManager>().ClosePanel();
	}

	public void OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult result, Action<string> callback)
	{
		LevelPanelManager levelPanelManager = PurchaseStatusPopUp.GetComponent<LevelPanelManager>();
		PurchaseResultDialog purchaseResultDialog = PurchaseStatusPopUp.GetComponent<PurchaseResultDialog>();
		levelPanelManager.CloseDialogCallback = callback;
		purchaseResultDialog.SetStatus(result);
		
		PurchaseStatusPopUp.SetActive(true);
		levelPanelManager.OpenPanel();
	}

	/// <summary>
	/// A restart needs at least one credit unless credits are infinite. Only the confirmed reload
	/// in PressConfirmButton spends a credit; the direct reload taken when the game is finished
	/// does not.
	/// </summary>
	public void PressRefreshButton()
	{
		int credits = InventoryManager.GetCredits();
		if (credits < 1 && !InventoryManager.IsInfiniteCredits())
		{
			MusicManager.Instance.PlayButtonPressedSound();
			OpenOutOfCreditsPopUp();
			return;
		}

		MusicManager.Instance.PlayButtonPressedSound();
		if (!_isFinished && CancelConfirmPanel != null)
		{
			_cancelConfirmType = GlobalDeclarations.CancelConfirmType.ReloadScene;
			DialogText.text    = GlobalStrings.RestartMissionText;
			StartCoroutine(SetPanelEnabledIn(CancelConfirmPanel, 0, true));
		}
		else
		{
			StartCoroutine(SmoothReloadScene(0.7f));
		}
	}

	public void PressConfirmButton()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		switch (_cancelConfirmType)
		{
			case GlobalDeclarations.CancelConfirmType.ReloadScene:
				InventoryManager.DecrementCredits();
				StartCoroutine(SmoothReloadScene(0.7f));
				break;

			case GlobalDeclarations.CancelConfirmType.LoadMenu:
				ReturnToMap();
				break;
		}
	}

	public void ForceReload()
	{
		PowerPanelController.Instance.AnimateMenuExit();

		StartCoroutine(SmoothReloadScene(0.7f));
	}

	/// <summary>
	/// Waits in real time because timeScale is often 0 at this point. Reloading by the active
	/// scene's name restarts the same level.
	/// </summary>
	IEnumerator SmoothReloadScene(float delay)
	{
		BlockingLayer.SetActive(true);

		PowerPanelController.Instance.AnimateMenuExit();
		yield return new WaitForSecondsRealtime(delay);
		CloseScene(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Cancel on the confirm dialog reuses the play button, so it resumes when paused and is
	/// subject to the same debounce.
	/// </summary>
	public void PressCancelButton()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		PressMenuButtonPlay();
	}

	/// <summary>
	/// The tilt is TiltForce scaled axis by axis by the direction, so a direction of (-1, 0, 0)
	/// keeps only the x force, reversed. The shake and the use of the tilt happen even when there
	/// is no main ball.
	/// </summary>
	public void PressInvadersTiltButton(Vector3 tiltDirection)
	{
		var  ball       = GameLogic2d.Instance.GetMainBall();
		Vector3 tiltVector = Vector3.Scale(GlobalDeclarations.TiltForce, tiltDirection);

		if (TiltBar.Instance.IsTiltReady())
		{
			AnimationsManager.CameraShake(GlobalDeclarations.UpShake);
			if (ball != null)
				ball.GetComponent<Rigidbody2D>().AddForce(tiltVector, ForceMode2D.Impulse);
			TiltBar.Instance.UseTilt();
		}
	}

	public void PressNextButton()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		LevelsMap.CompleteLevel(SceneLevelManager.Instance.GetCurrentLevel());
		ReturnToMap();
	}

	/// <summary>
	/// The exit animation and BlockingLayer are applied on every call; the _closingScene check only
	/// stops the transition from starting twice.
	/// </summary>
	public void ReturnToMap()
	{
		PowerPanelController.Instance.AnimateMenuExit();
		BlockingLayer.SetActive(true);

		if (_closingScene)
			return;
		
		_closingScene = true;
		Time.timeScale = 0; 
		BallGenerator2d.Instance.PauseAllBalls();
		CloseScene();
	}

	public void PressGameOverButtonRestart()
	{
		MusicManager.Instance.PlayButtonPressedSound();
		GameLogic2d.Instance.GameRestart();
	}

	public bool IsGamePaused()
	{
		return _isPaused;
	}

	public void PressPauseButton()
	{
		PressPauseButton(null);
	}

	/// <summary>
	/// Ignored while the kill cam runs. Setting _pauseButtonEnabled here lets the resume button
	/// work at once, even if an earlier lock is still pending.
	/// </summary>
	public void PressPauseButton(Action<string> ClosePauseCallback)
	{
		if (GameLogic2d.Instance.IsKillCamEnabled())
			return;

		MusicManager.Instance.PauseAllGameSounds();
		MusicManager.Instance.PlayButtonPressedSound();
	
		_pauseButtonEnabled = true;
		_isPaused           = true;
		MusicManager.Instance.PauseRolling();
		GameLogic2d.AreFlippersDisabled = true;
		Time.timeScale      = 0;
		
		PauseShow(ClosePauseCallback);
	}

	public void PressLeftFinger()
	{
		Debug.Log("Left Finger Invoked");
	}

	public void PressRightFinger()
	{
		Debug.Log("Right Finger Invoked");
	}

	/// <summary>
	/// Fills the button image from 0 to 1 over the given seconds of scaled time, so the fill stalls
	/// while timeScale is 0. With 2 seconds the fill reaches 0.5 after one second; with 0 or less
	/// it goes straight to 1.
	/// </summary>
	public IEnumerator ReenableTiltButtonIn(float seconds, Button button)
	{
		var    buttonImage = button.gameObject.GetComponent<Image>();
		buttonImage.fillAmount = 0.0f;
		var    t           = 0.0f;
		while (t < seconds)
		{
			buttonImage.fillAmount = t / seconds;
			yield return null;
			t += Time.deltaTime;
		}

		buttonImage.fillAmount = 1.0f;
	}

	/// <summary>
	/// Waits in scaled time, so the button stays disabled while the game is frozen.
	/// </summary>
	public IEnumerator ReenableButtonIn(float seconds, Button button)
	{
		yield return new WaitForSeconds(seconds);
		button.enabled = true;
	}

	public void SetKillCamEnabled(bool enabled)
	{
		KillCam.SetActive(enabled);
	}

	public void OpenScene()
	{
		System.GC.Collect();
		SceneTransitionScreen.transform.DOKill();
		SceneTransitionScreen.gameObject.SetActive(true);
		// DOKill stops any transition tween still running on the screen, and CloseScene false
		// makes it play the opening direction.
		SceneTransitionScreen.CloseScene = false;
		SceneTransitionScreen.DoTransition();
	}

	/// <summary>
	/// Without a scene name the transition loads MainMenu. Panels close with hideCountdown set, so
	/// no resume countdown starts during the exit.
	/// </summary>
	public void CloseScene(string nextSceneToLoad = null)
	{
		System.GC.Collect();
		DeactivateAllPanels(true);
		
		SceneTransitionScreen.transform.DOKill();
		SceneTransitionScreen.gameObject.SetActive(true);
		SceneTransitionScreen.CloseScene = true;
		SceneTransitionScreen.NextSceneToLoad = nextSceneToLoad != null ? nextSceneToLoad : "MainMenu";
		SceneTransitionScreen.DoTransition();
	}

	public void SetEnergy(float fillPercentage)
	{
		EnergyBar.fillAmount = fillPercentage;
		// P2 formats 0.5f as something like "50.00 %", and cutting at the "." keeps "50".
		var percentage = fillPercentage.ToString("P2", System.Globalization.CultureInfo.InvariantCulture);
		percentage             = percentage.Substring(0, percentage.IndexOf("."));
		EnergyFillPercentage.text = $"{percentage}";
		// The glow and the missile-ready sound need exactly 1.0, and the sound plays again on
		// every call that passes 1.0.
		var fillHit = fillPercentage.Equals(1.0f);
		if (fillHit)
		{
			MusicManager.Instance.PlayMissileReady();
		}
		EnergyBarGlow.SetActive(fillHit);
	}

	/// <summary>
	/// The missile-ready glow's button: at full energy, a missile uses it up and explodes
	/// MissileStrength enemies.
	/// </summary>
	public void PressMissileButton()
	{
		if (GameLogic2d.Instance.CanGrabMissile())
		{
			GameLogic2d.Instance.GrabMissile(GlobalDeclarations.MissileStrength, true, EnergyBarGlow.transform.position);
		}
	}


	public void SetTotalRemainingEnemies(string totalRemainingEnemies)
	{
		TotalRemainingEnemiesLabel.text = totalRemainingEnemies;
	}

	public void SetGoal(int goalState, bool enabled)
	{
		if (GoalLabel != null)
		{
			GoalLabel.SetGoalLabel(goalState, enabled);
		}
	}

	public void SetMultiplier(string multiplierText, float multiplierDuration)
	{
		// MultiplierColors is indexed by the current GlobalScoreMultiplier, and every registered
		// display gets the same text, duration and colour.
		var colorToSet = BoardStateManager.Instance.MultiplierColors[Ball2d.GlobalScoreMultiplier];
		for (var i = 0; i < Multipliers.Count; i++)
		{
			Multipliers[i].SetMultiplier(multiplierText, multiplierDuration, colorToSet);
		}
	}

	/// <summary>
	/// Each open panel closes with its second animator clip and is disabled after that clip's
	/// length. The pause and confirm panels then get a resume countdown unless hideCountdown is
	/// set; the game-over panel never does.
	/// </summary>
	private void DeactivateAllPanels(bool hideCountdown = false)
	{
		if (pausePanel.activeSelf)
		{
			LevelPanelManager levelPanelManager = pausePanel.GetComponent<LevelPanelManager>();
			
			// For the pause panel, ClosePanel plays the closing clip; the other panels play clip
			// index 1 directly.
			levelPanelManager.ClosePanel();
			var animator = levelPanelManager.GetComponent<Animator>();
			var clip = animator.runtimeAnimatorController.animationClips[1];
			
			StartCoroutine(SetPanelEnabledIn(pausePanel, 
			                                 clip.length, 
			                                 false, 
			                                 !hideCountdown));
		}

		if (CancelConfirmPanel.activeSelf)
		{
			var animator = CancelConfirmPanel.GetComponent<Animator>();
			var clip     = animator.runtimeAnimatorController.animationClips[1];
			animator.Play(clip.name, 0, 0);
			StartCoroutine(SetPanelEnabledIn(CancelConfirmPanel, 
			                                 clip.length, 
			                                 false, 
			                                 !hideCountdown));
		}

		if (gameOverNoRestartsPanel.activeSelf)
		{
			Animator animator = gameOverNoRestartsPanel.GetComponent<Animator>();
			AnimationClip clip = animator.runtimeAnimatorController.animationClips[1];
			animator.Play(clip.name, 0, 0);
			StartCoroutine(SetPanelEnabledIn(gameOverNoRestartsPanel, clip.length, false));
		}

	}

	/// <summary>
	/// Waits in real time because timeScale is usually 0 while panels are open. An opened panel
	/// leaves timeScale at 0; a closed one sets it to 1 and unpauses game sounds. Outside the
	/// controls tutorial, the countdown plays ResumeCountdown's first clip for three real seconds
	/// before the flippers are re-enabled.
	/// </summary>
	private IEnumerator SetPanelEnabledIn(GameObject panel, float delay, bool enabled, bool showCountdown = false)
	{
		yield return new WaitForSecondsRealtime(delay);
		panel.SetActive(enabled);

		if (showCountdown && !ControlsTutorial.TutorialIsActive)
		{
			Animator animator  = ResumeCountdown.GetComponent<Animator>();
			ResumeCountdown.SetActive(true);
			animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0);
			yield return new WaitForSecondsRealtime(3);
			// A pause pressed during the countdown keeps the game paused.
			if (_isPaused)
			{
				ResumeCountdown.SetActive(false);
				yield break;
			}
			GameLogic2d.AreFlippersDisabled = false;
			ResumeCountdown.SetActive(false);
		}
		
		Time.timeScale = enabled ? 0 : 1;

		if (!enabled)
		{
			MusicManager.Instance.UnpauseAllGameSounds();
		}
	}

	/// <summary>
	/// Stores the opposite of the current state, flips the flag, then shakes the camera once.
	/// </summary>
	public void ChangeCameraShakeState()
	{
		if (CamShakeEnabled)
		{
			PlayerPrefs.SetInt(GlobalDeclarations.CameraShakeState, 0);
		}
		else
		{
			PlayerPrefs.SetInt(GlobalDeclarations.CameraShakeState, 1);
		}

		CamShakeEnabled = !CamShakeEnabled;
		
		AnimationsManager.CameraShake(GlobalDeclarations.StoryScareCamShake);
	}
}
