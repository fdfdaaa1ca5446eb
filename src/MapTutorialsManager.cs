/*
 * Runs map-scene tutorials. Awake caches completion flags from PlayerPrefs into statics and hides
 * the tutorial objects. Start then shows the mission-select tutorial only when controls are done
 * and mission select is not, centring the camera on level 2 and locking scrolling. The fire robot
 * dialog is shown based on the highest unlocked level and its own stored flag.
 */
using UnityEngine;

public class MapTutorialsManager : TrickBehaviour2D {
	//------------------------------------------Static Fields
	public static MapTutorialsManager Instance;
	private static bool _tutorial1ControlsComplete;
	private static bool _tutorial2MissionSelectComplete;
	private static bool _tutorial5HealBallComplete;
	private static bool _tutorial6PowerUpEquipComplete;

	//------------------------------------------Fields
	public GameObject MissionSelectTutorial;
	public GameObject PowerUpEquipTutorial;
	public GameObject FireRobotThanksStoryDialog;

	//------------------------------------------Mono Methods
	public override void Awake() {
		base.Awake();
		// Any stored value above 0 counts as complete, and a missing key reads as 0.
		_tutorial1ControlsComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 0) > 0;
		_tutorial2MissionSelectComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial2_MissionSelectionComplete, 0) > 0;
		_tutorial5HealBallComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial5_HealBallUsage, 0) > 0;
		_tutorial6PowerUpEquipComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial6_PowerUpEquip, 0) > 0;
		MissionSelectTutorial.SetActive(false);
		PowerUpEquipTutorial.SetActive(false);
		Instance = this;
	}

	private void Start() {
		// Show Tutorial 2
		if(_tutorial1ControlsComplete && !_tutorial2MissionSelectComplete) {
			LevelsMap.Instance.CenterCameraOnLevel(2);
			LevelsMap.Instance.MapCamera.IsScrollEnabled = false;
			MissionSelectTutorial.SetActive(true);
		}
		FireRobotThanksStoryDialog.SetActive(ShouldEnableFireRobotThanks());
	}

	//------------------------------------------Public Methods
	public bool IsTutorial2MissionSelectEnabled() {
		// Reports whether the tutorial object is currently active, not the stored flag.
		return MissionSelectTutorial.activeSelf;
	}

	// Disable the tutorial after the nagivators have spoken
	public bool ShouldEnableMissionExplainTutorial() {
		// Return false if the nagivators have already spoken
		return PlayerPrefs.GetInt(GlobalDeclarations.Tutorial4_MissionExplainComplete, 0) == 0;
	}

	// Show power up tutorial 
	public bool ShouldEnablePowerUpEquipTutorial() {
		// The heal-ball flag is cached at Awake, but the power-up flag is read live, so marking it
		// within the session takes effect at once.
		if(_tutorial5HealBallComplete && PlayerPrefs.GetInt(GlobalDeclarations.Tutorial6_PowerUpEquip, 0) == 0) {
			return true;
		}
		return false;
	}

	public bool ShouldEnableFireRobotThanks() {
		int unlockLevel = LevelsMap.GetMaxUnlockedLevel();
		// True only when the highest unlocked level equals that level exactly and the story flag
		// is still 0.
		if(unlockLevel == GlobalDeclarations.FireRobotThanksLevel && 
			PlayerPrefs.GetInt(GlobalDeclarations.Story_FireRobotThanks, 0) == 0) {
			return true;
		}

		return false;
	}
}
