/// <summary>
/// Each frame, disables the Button while the pause menu is disabled, or while on level 1 with the
/// mission-selection tutorial flag still 0; otherwise it enables the Button.
/// </summary>
public class MapButtonStatus : TrickBehaviour2D {
    private void Update() {
        int currentLevel = SceneLevelManager.Instance.GetCurrentLevel();
        if (currentLevel == 1 && UnityEngine.PlayerPrefs.GetInt(GlobalDeclarations.Tutorial2_MissionSelectionComplete, 0) == 0
            || !PauseMenuEnabled.IsPauseMenuEnabled) {
            gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
        else {
            gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
    }
}
