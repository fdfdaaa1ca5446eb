// MissionSystem as LevelController fills it from MissionConfig when the board loads a level: goals, objectives,
// completion and stars for the two victory types the levels use (KillAll and Missions).
using UnityEngine;
using Xunit;

public class MissionTests : GameTest {
    GameLogic2d _logic;

    // The board's part: SceneLevelManager reads LevelNumber and loads the level prefab, whose LevelController
    // fills MissionSystem in its Start. The intro is kept up, so nothing else of the board is needed. Level 1 is
    // loaded as on a first launch, with no LevelNumber stored yet.
    void StartLevel(int level) {
        if (level > 1) PlayerPrefs.SetInt("LevelNumber", level);
        using (Engine.Loading()) {
            var controller = new GameObject("Level").AddComponent<LevelController>();
            controller.ShowIntroUI = true;
            controller.LevelUI = Child("LevelUI", controller);
            controller.LevelElements = Child("LevelElements", controller);
            Resources.Register("LevelResources/Level" + level + "_1", Engine.MakePrefab(controller.gameObject));
            Resources.Register("BoardBaseResources/" + controller.BaseBoardName, Engine.MakePrefab(new GameObject("Base")));
            Resources.Register("BoardResources/" + controller.LevelBoardName, Engine.MakePrefab(new GameObject("Board")));
            _logic = Make<GameLogic2d>(g => g.enabled = false);
            Make<ScoreManager>();
            Make<SceneLevelManager>();
        }
        Engine.Run(0.1f);
    }

    void Kill(int count) {
        for (int i = 0; i < count; i++) _logic.IncreaseKillCount();
    }

    [Fact]
    public void KillAllLevelIsWonByItsLastEnemyWithThreeStars() {
        StartLevel(1);
        Assert.Equal("Defeat all the enemies", MissionSystem.GetCurrentGoal());

        Kill(17);
        Assert.False(MissionSystem.IsMissionAccomplished());
        Assert.Equal(0, MissionSystem.GetStarNumber());
        Assert.Equal(17f / 18f, MissionSystem.ObjectiveCompletion(0), 3);
        Assert.False(MissionSystem.WillCompleteMission(100, true)); // the 17th kill, counted: no kill cam yet
        Assert.False(MissionSystem.WillCompleteMission(100, false));

        Kill(1);
        Assert.True(MissionSystem.WillCompleteMission(100, true)); // the kill cam follows the kill that ends it
        Assert.True(MissionSystem.IsMissionAccomplished());
        Assert.True(MissionSystem.IsObjectiveComplete(0));
        Assert.Equal(3, MissionSystem.GetStarNumber());
        Assert.Equal(GlobalStrings.MissionCompleteText, MissionSystem.GetCurrentGoal());
    }

    [Fact]
    public void OptionalPointsObjectiveAddsStarsToAWonLevel() {
        StartLevel(5);
        Kill(35);
        Assert.False(MissionSystem.IsMissionAccomplished());

        Kill(1);
        Assert.True(MissionSystem.IsMissionAccomplished());
        Assert.False(MissionSystem.IsObjectiveComplete(1));
        Assert.Equal(1, MissionSystem.GetStarNumber());
        Assert.Equal(GlobalStrings.MissionCompleteText, MissionSystem.GetCurrentGoal());

        ScoreManager.Instance.AddScore(40000);
        Assert.True(MissionSystem.IsObjectiveComplete(1));
        Assert.Equal(3, MissionSystem.GetStarNumber());
    }

    [Fact]
    public void EveryRequiredObjectiveIsNeededAndTheGoalMovesOn() {
        StartLevel(9);
        Assert.Equal("Defeat All the Pink Enemies", MissionSystem.GetCurrentGoal());

        Kill(2);
        Assert.False(MissionSystem.IsMissionAccomplished());
        Assert.Equal("Score 80000 points", MissionSystem.GetCurrentGoal());

        ScoreManager.Instance.AddScore(79000);
        Assert.Equal(0.9875f, MissionSystem.ObjectiveCompletion(1), 4);
        Assert.False(MissionSystem.WillCompleteMission(999, false));
        Assert.True(MissionSystem.WillCompleteMission(1000, false));

        ScoreManager.Instance.AddScore(1000);
        Assert.True(MissionSystem.IsMissionAccomplished());
        Assert.Equal(3, MissionSystem.GetStarNumber());
    }
}
