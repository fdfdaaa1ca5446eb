using System;
using UnityEngine;

/// <summary>
/// UI manager of the main menu scene ("MainMenu", which also holds the level map). It owns the
/// menu's popups, each carrying a LevelPanelManager, and starts the board scene. Instance is set in
/// Awake; in the board scene no instance exists, so callers check it against null.
/// </summary>
public class PinballCadetMainMenuManager : TrickBehaviour2D {
    public static PinballCadetMainMenuManager Instance;

    public GameObject LogInPopUp;
    public GameObject OutOfCreditsPopUp;
    public GameObject MiniShopPopUp;
    public GameObject PurchaseStatusPopUp;
    /// <summary>
    /// Inactive object holding LoadNextScene, which loads the board scene once it is switched on.
    /// </summary>
    public GameObject NextSceneLoader;

    public override void Awake() {
        base.Awake();
        Instance = this;
        // The board freezes time for its panels and leaves it frozen when it returns to the menu;
        // the menu runs on normal time.
        Time.timeScale = 1;
    }

    public void CloseLogInPopUp() {
        LogInPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenOutOfCreditsPopUp() {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager levelPanelManager = OutOfCreditsPopUp.GetComponent<LevelPanelManager>();
        OutOfCreditsPopUp.SetActive(true);
        levelPanelManager.OpenPanel();
    }

    /// <summary>
    /// The sound is left out when the close comes with a scene change, as from PlayWithCredit.
    /// </summary>
    public void CloseOutOfCreditsPopUp(bool playSound = true) {
        if (playSound) {
            MusicManager.Instance.PlayButtonPressedSound();
        }

        OutOfCreditsPopUp.GetComponent<LevelPanelManager>().ClosePanel();
    }

    public void OpenMiniShopPopUp() {
        MusicManager.Instance.PlayButtonPressedSound();
        LevelPanelManager levelPanelManager = MiniShopPopUp.GetComponent<LevelPanelManager>();
        MiniShopPopUp.SetActive(true);
        levelPanelManager.OpenPanel();
    }

    /// <summary>
    /// The callback runs when the player closes the popup.
    /// </summary>
    public void OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult result, Action<string> callback = null) {
        LevelPanelManager levelPanelManager = PurchaseStatusPopUp.GetComponent<LevelPanelManager>();
        PurchaseResultDialog purchaseResultDialog = PurchaseStatusPopUp.GetComponent<PurchaseResultDialog>();
        levelPanelManager.CloseDialogCallback = callback;
        purchaseResultDialog.SetStatus(result);

        PurchaseStatusPopUp.SetActive(true);
        levelPanelManager.OpenPanel();
    }

    /// <summary>
    /// Loads the board scene; SceneLevelManager there reads the level from PlayerPrefs
    /// "LevelNumber", which MapLevelUIManager.PlayLevel writes.
    /// </summary>
    public void LoadNextScene() {
        NextSceneLoader.SetActive(true);
    }
}
