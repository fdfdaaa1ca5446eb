/*
 * Decides whether each tutorial shows by comparing the current level from GameLogic2d's
 * LevelManager with a fixed tutorial level in GlobalDeclarations. Awake reads two completion flags
 * from PlayerPrefs, where any stored value above zero counts as complete. Only the power-up flag
 * is read back, through CanSkipPowerUpUsage.
 */
using UnityEngine;

public class InGameTutorialsManager: TrickBehaviour2D
{
    public static InGameTutorialsManager Instance;
    /// <summary>
    /// These flags are static, so they outlive this instance and each Awake reloads them.
    /// </summary>
    private static bool _tutorial2MissionSelectComplete;
    private static bool _tutorial3PowerUpsComplete;
    
    public override void Awake()
    {
        base.Awake();
        _tutorial2MissionSelectComplete =
            PlayerPrefs.GetInt(GlobalDeclarations.Tutorial2_MissionSelectionComplete, 0) > 0;
        _tutorial3PowerUpsComplete = PlayerPrefs.GetInt(GlobalDeclarations.Tutorial3_PowerUpUsage, 0) > 0;
        Instance = this;
    }

    public bool ShouldShowPowerUpUsageTutorial()
    {
        return GameLogic2d.Instance.LevelManager.GetCurrentLevel() ==
               GlobalDeclarations.PowerUpTutoriallevel;
    }

    public bool ShouldShowControlsTutorial()
    {
        return GameLogic2d.Instance.LevelManager.GetCurrentLevel() ==
               GlobalDeclarations.ControlsTutorialLevel;
    }

    public bool ShouldShowMissionsTutorial()
    {
        return GameLogic2d.Instance.LevelManager.GetCurrentLevel() ==
               GlobalDeclarations.MissionExplainTutorialLevel;
    }
    
    public bool ShouldShowHealBallTutorial()
    {
        return GameLogic2d.Instance.LevelManager.GetCurrentLevel() ==
               GlobalDeclarations.HealBallTutorialLevel;
    }

    public bool CanSkipPowerUpUsage()
    {
        return _tutorial3PowerUpsComplete;
    }
}
