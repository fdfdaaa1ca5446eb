/*
 * Sets up a level scene from inspector options: whether an intro UI shows with time frozen,
 * infinite balls, removal of extra flippers, and mission settings from the shared level
 * configuration unless an external controller handles missions. OnLevelUIDismiss is the shared
 * path that starts play. It shows the level elements, starts music and applies board settings. It
 * then either gives the camera its pan settings with flippers and pause menu locked, or turns the
 * camera component off, and finally initialises the HUD. The tutorial handlers and the intro
 * toggles switch the intro UI and the flipper lock.
 */
using UnityEngine;

public class LevelController : TrickBehaviour2D {
	//------------------------------------------Fields
	public static LevelController Instance;
	public GameObject LevelUI;
	public GameObject LevelElements;
	public bool ShowIntroUI;
	public int KillAmmount;
	public bool InfiniteBalls;
	public bool DisableExtraFlippers;
	public bool DisablePowerUps;

	[Tooltip("For complex mission where the missions shouldn't be controlled with the default Mission System")]
	public bool ExternalMissionController;

	[Tooltip("After Missions have been completed, defeat enemies on the screen? Or end Mission right away?")]
	public bool DefeatRemainingEnemies;
	public GlobalDeclarations.BaseBoardNames BaseBoardName;
	public GlobalDeclarations.LevelBoardNames LevelBoardName;

	private int _currentLevel;

	//------------------------------------------Mono Methods
	public override void Awake() {
		base.Awake();
		Instance = this;
	}

	private void Start() {
		LevelUI.SetActive(ShowIntroUI);
		// A time scale of 0 freezes time-scaled updates and physics while the intro UI is up.
		Time.timeScale = ShowIntroUI ? 0.0f : 1.0f;
		if(!ShowIntroUI) {
			OnLevelUIDismiss();
		}

		GameLogic2d.Instance.InfiniteBalls = InfiniteBalls;

		//Please disableExtraFlippers as soon as possible
		if(DisableExtraFlippers) {
			BoardStateManager.Instance.DisableExtraFlippers();
		}

		_currentLevel = SceneLevelManager.Instance.GetCurrentLevel();

		if(!ExternalMissionController) {
			// The configuration list is zero-based while level numbers start at 1, so level 3
			// reads entry 2.
			LevelConfig config = MissionConfig.LevelConfiguration[_currentLevel - 1];

			MissionSystem.Missions = config.LevelObjectives;
			MissionSystem.DefeatRemainingEnemies = DefeatRemainingEnemies;
			MissionSystem.VictoryType = config.VictoryCondition;
			MissionSystem.KillAllAmmount = KillAmmount;
			MissionSystem.TotalEnemies = config.TotalEnemies;
			MissionSystem.TargetScore = config.ScoreTarget;
			MissionSystem.RequiredObjectives = config.ObjectiveRequired;

			MissionSystem.StartMission();
		}
	}

	//------------------------------------------Public Methods
	public void OnTutorialDismissed() {
		GameLogic2d.AreFlippersDisabled = false;
		LevelUI.SetActive(false);
		LevelElements.SetActive(true);
	}

	public void OnTutorialSeen() {
		MissionOverlay.Instance.ShowCurrentGoal(2.0f);

		GameLogic2d.AreFlippersDisabled = false;

		// Destroys the intro UI, unlike OnTutorialDismissed, which only hides it.
		Destroy(LevelUI);
		LevelElements.SetActive(true);

		AnimationsManager.Instance.PlayBallEntrance();
	}

	//To communicate that the level can start
	public void OnLevelUIDismiss(bool skipCameraEntrance = false) {
		GameLogic2d.AreFlippersDisabled = false;
		LevelElements.SetActive(true);

		MusicManager.Instance.PlayLevelMusic();

		//Apply board settings
		BoardSettings.Instance.Initialize();

		//Do camera animation so the player can look around the playfield for a while

		if(!skipCameraEntrance) {
			PauseMenuEnabled.IsPauseMenuEnabled = false;
			// Flippers and the pause menu are locked while the camera pans around the board.
			GameLogic2d.AreFlippersDisabled = true;

			CameraZoom.Instance.DoCameraPan = BoardSettings.Instance.DoCameraPan;
			CameraZoom.Instance.CameraPanDelay = BoardSettings.Instance.CameraPanDelay;
			CameraZoom.Instance.CameraPanDuration = BoardSettings.Instance.CameraPanDuration;
			CameraZoom.Instance.CameraPanReturnDelay = BoardSettings.Instance.CameraPanReturnDelay;
			CameraZoom.Instance.CameraPanAmount = BoardSettings.Instance.CameraPanAmount;
		} else {
			// Turning the component off skips the pan entirely.
			CameraZoom.Instance.enabled = false;
		}

		//Last, set level
		if(GameHudController.Instance != null && SceneLevelManager.Instance != null) {
			GameHudController.Instance.Initialize(SceneLevelManager.Instance.GetCurrentLevel());
		}
	}

	public void ActivateIntroUI() {
		LevelUI.SetActive(true);
		GameLogic2d.AreFlippersDisabled = true;
	}

	public void DeactivateIntroUI() {
		LevelUI.SetActive(false);
		GameLogic2d.AreFlippersDisabled = false;
	}
}
