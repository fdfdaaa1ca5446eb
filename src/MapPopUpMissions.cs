/// <summary>
/// Fills the map pop-up for the 1-based CurrentLevel, and leaves the labels untouched when that is
/// below 1. It hides all rows and copies the level's victory type, objectives, score target and
/// required counts into MissionSystem. For a Missions victory it shows one row per objective, with
/// its required count and a cleared tick, and needs at least that many labels. Other victory types
/// show only the second row, with the generic goal text.
/// </summary>
public class MapPopUpMissions : BasePopUpMissions {
    public override void SetMissionText() {
        int currentLevelIndex = CurrentLevel - 1;
        if (currentLevelIndex < 0) {
            return;
        }

        DisableAllMissions();
        LevelConfig thisLevelConfig = MissionConfig.LevelConfiguration[currentLevelIndex];
        var levelObjectives = thisLevelConfig.LevelObjectives;
        MissionSystem.VictoryType = thisLevelConfig.VictoryCondition;
        MissionSystem.Missions = levelObjectives;
        MissionSystem.TargetScore = thisLevelConfig.ScoreTarget;
        MissionSystem.RequiredObjectives = thisLevelConfig.ObjectiveRequired;
        switch (MissionSystem.VictoryType) {
            case GlobalDeclarations.VictoryType.Missions: {
                    for (int i = 0; i < MissionSystem.Missions.Length; i++) {
                        _missionLabels[i].transform.parent.gameObject.SetActive(true);
                        _missionLabels[i].text = MissionSystem.FormatMissionText(MissionSystem.Missions[i], MissionSystem.RequiredObjectives[i]);
                        _missionTicks[i].SetActive(false);
                    }
                    break;
                }
            default:
                _missionLabels[1].transform.parent.gameObject.SetActive(true);
                _missionLabels[1].text = GlobalStrings.GenericGoalText;
                _missionTicks[1].SetActive(false);
                break;
        }
    }
}
