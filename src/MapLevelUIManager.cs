using System;
using UnityEngine;

/// <summary>
/// UI manager of the level map. Selecting a level opens the level-start popup with its missions,
/// stars and best score; its play button stores the level in PlayerPrefs "LevelNumber", where
/// SceneLevelManager reads it, spends a credit and loads the board. The shared popups (out of
/// credits, purchase status) belong to PinballCadetMainMenuManager, which sits in the same scene.
/// Instance is set in Awake; outside the map no instance exists.
/// </summary>
public class MapLevelUIManager : TrickBehaviour2D {
    public static MapLevelUIManager Instance;

    /// <summary>
    /// The level-start popup: a LevelPanelManager, with MissionExplainTutorialEnabler and
    /// PowerUpEquipTutorialEnabler beside it.
    /// </summary>
    public GameObject LevelStartPopUp;
    public MapPopUpMissions LevelMissions;

    private static IMapProgressManager _mapProgressManager = new PlayerPrefsMapProgressManager();

    public override void Awake() {
        base.Awake();
        Instance = this;
    }

    /// <summary>
    /// Opens the level-start popup for a 1-based level; levels beyond the highest unlocked one
    /// can't be selected.
    /// </summary>
    public void SelectLevel(int levelNumber) {
        if (levelNumber < 1 || levelNumber > LevelsMap.GetMaxUnlockedLevel()) {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return;
        }

        MusicManager.Instance.PlayButtonPressedSound();

        LevelPanelManager levelPanelManager = LevelStartPopUp.GetComponent<LevelPanelManager>();
        // Both are read from OnEnable handlers, so they are set before the popup is switched on.
        levelPanelManager.LevelNumber = levelNumber;
        LevelMissions.CurrentLevel = levelNumber;
        levelPanelManager.UpdateLevel(GlobalStrings.LevelPrefix + " " + levelNumber,
                                      _mapProgressManager.LoadLevelStarsCount(levelNumber),
                                      _mapProgressManager.LoadLevelScore(levelNumber));

        LevelStartPopUp.SetActive(true);
        levelPanelManager.OpenPanel();
    }

    /// <summary>
    /// The level-start popup's play button. A play costs one credit unless credits are infinite;
    /// with none left the out-of-credits popup opens, whose PlayWithCredit button can still start
    /// the stored level with a credit token.
    /// </summary>
    public void PlayLevel() {
        int levelNumber = LevelStartPopUp.GetComponent<LevelPanelManager>().LevelNumber;
        PlayerPrefs.SetInt("LevelNumber", levelNumber);

        if (!InventoryManager.IsInfiniteCredits()) {
            if (InventoryManager.GetCredits() < 1) {
                PinballCadetMainMenuManager.Instance.OpenOutOfCreditsPopUp();
                return;
            }

            InventoryManager.DecrementCredits();
        }

        MusicManager.Instance.PlayStartSound();
        LevelStartPopUp.GetComponent<LevelPanelManager>().ClosePanel();
        PinballCadetMainMenuManager.Instance.LoadNextScene();
    }

    public void CloseOutOfCreditsPopUp() {
        PinballCadetMainMenuManager.Instance.CloseOutOfCreditsPopUp();
    }

    public void OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult result, Action<string> callback = null) {
        PinballCadetMainMenuManager.Instance.OpenPurchaseStatusPopUp(result, callback);
    }
}
