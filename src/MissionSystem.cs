using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The running level's mission. LevelController fills it from MissionConfig and calls
/// StartMission; the map's popup fills the same fields only to describe a level, which stops any
/// mission that was running. It answers the goal texts, how far each objective is, and whether the
/// mission is (or is about to be) accomplished, and starts the end of the level when it is.
/// Boards with their own mission controller never start it; their current goal is the practice
/// targets and the worm of PinballCadetMissionManager.
/// </summary>
public static class MissionSystem {
    #region Level data
    /// <summary>
    /// The level's objectives, in the order they are shown. Setting them describes another level,
    /// so a running mission stops until StartMission.
    /// </summary>
    public static GlobalDeclarations.MissionType[] Missions {
        get { return _missions; }
        set {
            _missions = value;
            _isRunning = false;
        }
    }

    /// <summary>
    /// Parallel to Missions: true where the objective must be met to win, false where it is
    /// optional and only adds stars.
    /// </summary>
    public static bool[] RequiredObjectives;
    public static GlobalDeclarations.VictoryType VictoryType;
    public static int TargetScore;
    public static int TotalEnemies;
    public static int KillAllAmmount;

    /// <summary>
    /// When set, meeting the objectives is not enough: the enemies still on the board must be
    /// defeated too before the mission ends.
    /// </summary>
    public static bool DefeatRemainingEnemies;
    #endregion

    #region Running state
    /// <summary>
    /// Only one kill cam is shown per mission.
    /// </summary>
    public static bool KillCamShown;

    /// <summary>
    /// Enemies killed that count towards winning. Each kill re-checks the objectives.
    /// </summary>
    public static int KillCount {
        get { return _killCount; }
        set {
            _killCount = value;
            SetGoalState(false);
        }
    }

    private const int MaxStars = 3;

    private static GlobalDeclarations.MissionType[] _missions;
    private static bool _isRunning;
    private static int _killCount;
    private static bool[] _objectivesDone;
    private static bool _completionStarted;
    private static int _killsAtAccomplishment;
    private static HashSet<Coin2d> _coinsSeen = new HashSet<Coin2d>();
    private static HashSet<PiecedEnemyController> _bossesSeen = new HashSet<PiecedEnemyController>();
    #endregion

    #region Mission life cycle
    /// <summary>
    /// Starts the mission described by the fields: no kills, no objective met, no kill cam yet.
    /// </summary>
    public static void StartMission() {
        _killCount = 0;
        KillCamShown = false;
        _completionStarted = false;
        _killsAtAccomplishment = -1;
        _objectivesDone = new bool[_missions != null ? _missions.Length : 0];
        _coinsSeen.Clear();
        _bossesSeen.Clear();
        _isRunning = true;
    }

    /// <summary>
    /// Re-checks the objectives after the score or the kills changed. Each objective met for the
    /// first time is announced on the HUD (unless silent) with the next goal, and once the mission
    /// is accomplished the level's end sequence starts, once.
    /// </summary>
    public static void SetGoalState(bool silent) {
        if (!_isRunning || _completionStarted || _missions == null) {
            return;
        }

        int score = CurrentScore();
        string completedText = null;

        for (int i = 0; i < _missions.Length; i++) {
            if (!_objectivesDone[i] && IsObjectiveMet(_missions[i], _killCount, score)) {
                _objectivesDone[i] = true;
                completedText = GlobalStrings.ObjectiveCompleteText + FormatMissionText(_missions[i], IsRequired(i));
            }
        }

        bool accomplished = IsAccomplished(_killCount, score);

        if (accomplished && _killsAtAccomplishment < 0) {
            _killsAtAccomplishment = _killCount;
        }

        if (!silent && completedText != null && GameHudController.Instance != null) {
            string nextText = accomplished
                ? GlobalStrings.MissionCompleteText
                : GlobalStrings.NextObjectiveText + GetCurrentGoal();
            GameHudController.Instance.ShowMissionCompleteText(completedText.ToUpper(), nextText.ToUpper());
        }

        // A bonus round is survived, not completed: it ends when its balls are gone.
        if (!accomplished || VictoryType == GlobalDeclarations.VictoryType.BonusTime) {
            return;
        }

        GameLogic2d gameLogic = GameLogic2d.Instance;
        if (gameLogic == null || gameLogic.DestructionStarted() || gameLogic.State != GlobalDeclarations.STATE.Game) {
            return;
        }

        _completionStarted = true;
        gameLogic.StartMissionCompleteProcess();
    }
    #endregion

    #region Mission state
    /// <summary>
    /// True once the level is won: for KillAll and KillAmmount when enough enemies fell, for
    /// Missions when every required objective is met, and in both cases with no enemy left on the
    /// board when DefeatRemainingEnemies is set. A bonus round counts as won whenever it ends.
    /// </summary>
    public static bool IsMissionAccomplished() {
        if (!_isRunning) {
            return false;
        }

        return _completionStarted || IsAccomplished(_killCount, CurrentScore());
    }

    /// <summary>
    /// Whether a kill, counted already (its score not added yet, the enemy already dying), ends the
    /// mission, so the kill cam can follow it: its count may have accomplished the mission.
    /// </summary>
    public static bool WillCompleteMission(int enemyScore, bool countsTowardsWinning) {
        if (!_isRunning || VictoryType == GlobalDeclarations.VictoryType.BonusTime) {
            return false;
        }

        if (IsMissionAccomplished()) {
            return countsTowardsWinning && _killsAtAccomplishment == _killCount;
        }

        return IsAccomplished(_killCount, CurrentScore() + enemyScore);
    }

    /// <summary>
    /// Stars for a won level: the full three when it has no optional objective, otherwise one
    /// plus two shared out over the optional objectives met. A level not won has none.
    /// </summary>
    public static int GetStarNumber() {
        if (!IsMissionAccomplished()) {
            return 0;
        }

        int optional = 0;
        int optionalMet = 0;

        for (int i = 0; i < _missions.Length; i++) {
            if (IsRequired(i)) {
                continue;
            }

            optional++;
            if (IsObjectiveComplete(i)) {
                optionalMet++;
            }
        }

        if (optional == 0) {
            return MaxStars;
        }

        return 1 + Mathf.RoundToInt((MaxStars - 1) * (float)optionalMet / optional);
    }
    #endregion

    #region Objectives
    public static bool IsObjectiveComplete(int index) {
        if (!_isRunning || index >= _objectivesDone.Length) {
            return false;
        }

        return _objectivesDone[index] || IsObjectiveMet(_missions[index], _killCount, CurrentScore());
    }

    /// <summary>
    /// How far the objective is, from 0 to 1.
    /// </summary>
    public static float ObjectiveCompletion(int index) {
        if (!_isRunning || index >= _objectivesDone.Length) {
            return 0f;
        }

        if (_objectivesDone[index]) {
            return 1f;
        }

        return Completion(_missions[index], _killCount, CurrentScore());
    }

    /// <summary>
    /// Share of the level's enemies defeated, from 0 to 1.
    /// </summary>
    public static float PercentageOfEnemiesDefeated() {
        int total = EnemiesToDefeat();

        if (total <= 0) {
            return IsMissionAccomplished() ? 1f : 0f;
        }

        return Mathf.Clamp01((float)_killCount / total);
    }

    /// <summary>
    /// Enemies still to kill out of the level's total (KillAllAmmount for a KillAmmount level).
    /// 0 when the level has no total.
    /// </summary>
    public static int RemaningEnemiesFromLevelTotal() {
        if (!_isRunning) {
            return 0;
        }

        return Mathf.Max(0, EnemiesToDefeat() - _killCount);
    }

    /// <summary>
    /// Invaders on the board now that count towards winning and are not already dying.
    /// </summary>
    public static int RemainingInvadersFromCurrentGroup() {
        int remaining = 0;

        foreach (Object found in Object.FindObjectsOfType(typeof(BaseEnemy))) {
            BaseEnemy enemy = found as BaseEnemy;

            if (enemy != null && enemy.CountsTowardsWinning && !enemy.Dying()) {
                remaining++;
            }
        }

        return remaining;
    }
    #endregion

    #region Texts
    /// <summary>
    /// The objective's description, with the target score filled in and the optional suffix when
    /// it is not required: "Score 70000 points (optional)".
    /// </summary>
    public static string FormatMissionText(GlobalDeclarations.MissionType mission, bool required) {
        string text = string.Format(GlobalStrings.MissionDescription[(int)mission], TargetScore);

        if (!required) {
            text += GlobalStrings.OptionalObjectiveText;
        }

        return text;
    }

    /// <summary>
    /// What the player has to do now: the first required objective not met, then the enemies left
    /// on the board when they must be defeated, then the mission complete text. Without a running
    /// mission, the board's practice targets, or the worm while it is fought.
    /// </summary>
    public static string GetCurrentGoal() {
        if (!_isRunning || _missions == null) {
            if (ShootingTargetGroup.IsFightingBoss) {
                return GlobalStrings.DefeatWormText;
            }

            return string.Format(GlobalStrings.HitTargetsBaseText, TargetsForCurrentLevel());
        }

        int score = CurrentScore();

        for (int i = 0; i < _missions.Length; i++) {
            if (IsRequired(i) && !_objectivesDone[i] && !IsObjectiveMet(_missions[i], _killCount, score)) {
                return FormatMissionText(_missions[i], true);
            }
        }

        if (DefeatRemainingEnemies && RemainingInvadersFromCurrentGroup() > 0) {
            return FormatMissionText(GlobalDeclarations.MissionType.KillRemainingEnemies, true);
        }

        return GlobalStrings.MissionCompleteText;
    }
    #endregion

    #region Evaluation
    private static bool IsRequired(int index) {
        return RequiredObjectives == null || index >= RequiredObjectives.Length || RequiredObjectives[index];
    }

    private static int CurrentScore() {
        return ScoreManager.Instance != null ? ScoreManager.Instance.GetCurrentScore() : 0;
    }

    private static int EnemiesToDefeat() {
        return VictoryType == GlobalDeclarations.VictoryType.KillAmmount ? KillAllAmmount : TotalEnemies;
    }

    private static bool IsAccomplished(int kills, int score) {
        bool goalsMet;

        switch (VictoryType) {
            case GlobalDeclarations.VictoryType.KillAll:
                goalsMet = TotalEnemies > 0 && kills >= TotalEnemies;
                break;
            case GlobalDeclarations.VictoryType.KillAmmount:
                goalsMet = KillAllAmmount > 0 && kills >= KillAllAmmount;
                break;
            case GlobalDeclarations.VictoryType.BonusTime:
                return true;
            default:
                goalsMet = _missions != null;
                for (int i = 0; goalsMet && i < _missions.Length; i++) {
                    if (IsRequired(i) && !_objectivesDone[i] && !IsObjectiveMet(_missions[i], kills, score)) {
                        goalsMet = false;
                    }
                }
                break;
        }

        if (goalsMet && DefeatRemainingEnemies) {
            goalsMet = RemainingInvadersFromCurrentGroup() == 0;
        }

        return goalsMet;
    }

    private static bool IsObjectiveMet(GlobalDeclarations.MissionType mission, int kills, int score) {
        switch (mission) {
            case GlobalDeclarations.MissionType.Default:
            case GlobalDeclarations.MissionType.DefeatPinkEnemies:
                // TotalEnemies counts only the enemies the objective is about.
                return TotalEnemies > 0 && kills >= TotalEnemies;
            case GlobalDeclarations.MissionType.MakeXPoints:
                return TargetScore > 0 && score >= TargetScore;
            case GlobalDeclarations.MissionType.KillRemainingEnemies:
                return RemainingInvadersFromCurrentGroup() == 0;
            default:
                return Completion(mission, kills, score) >= 1f;
        }
    }

    private static float Completion(GlobalDeclarations.MissionType mission, int kills, int score) {
        switch (mission) {
            case GlobalDeclarations.MissionType.Default:
            case GlobalDeclarations.MissionType.DefeatPinkEnemies:
                return TotalEnemies > 0 ? Mathf.Clamp01((float)kills / TotalEnemies) : 0f;
            case GlobalDeclarations.MissionType.MakeXPoints:
                return TargetScore > 0 ? Mathf.Clamp01((float)score / TargetScore) : 0f;
            case GlobalDeclarations.MissionType.CollectAllCoins:
                return CoinsCollectedShare();
            case GlobalDeclarations.MissionType.DefeatBoss:
                return BossDefeatedShare();
            case GlobalDeclarations.MissionType.KillRemainingEnemies:
                return RemainingInvadersFromCurrentGroup() == 0 ? 1f : 0f;
        }

        return 0f;
    }

    /// <summary>
    /// Share of the coins seen on the board during the mission that are collected. A coin that
    /// left the board (collected and despawned) counts as collected; before any coin was seen the
    /// share is 0.
    /// </summary>
    private static float CoinsCollectedShare() {
        foreach (Object found in Object.FindObjectsOfType(typeof(Coin2d))) {
            Coin2d coin = found as Coin2d;
            if (coin != null) {
                _coinsSeen.Add(coin);
            }
        }

        if (_coinsSeen.Count == 0) {
            return 0f;
        }

        int collected = 0;
        foreach (Coin2d coin in _coinsSeen) {
            if (coin == null || coin.isCollected || !coin.gameObject.activeInHierarchy) {
                collected++;
            }
        }

        return (float)collected / _coinsSeen.Count;
    }

    /// <summary>
    /// Share of the pieces of the bosses seen during the mission that are destroyed or out of
    /// life. Before a boss appeared the share is 0.
    /// </summary>
    private static float BossDefeatedShare() {
        foreach (Object found in Object.FindObjectsOfType(typeof(PiecedEnemyController))) {
            PiecedEnemyController boss = found as PiecedEnemyController;
            if (boss != null) {
                _bossesSeen.Add(boss);
            }
        }

        int pieces = 0;
        int defeated = 0;

        foreach (PiecedEnemyController boss in _bossesSeen) {
            foreach (DeformablePiece piece in boss.EnemyPieces) {
                pieces++;
                if (piece == null || piece.Life <= 0) {
                    defeated++;
                }
            }
        }

        return pieces > 0 ? (float)defeated / pieces : 0f;
    }

    /// <summary>
    /// Practice targets raised in the current wave of PinballCadetMissionManager: 12, plus
    /// TargetsPerLevel for each level above the first, at most MaxNumberOfTargets.
    /// </summary>
    private static int TargetsForCurrentLevel() {
        int level = Mathf.Max(1, PinballCadetMissionManager.CurrentTargetsLevel);

        return Mathf.Min(GlobalDeclarations.InitialNumberOfTargets + GlobalDeclarations.TargetsPerLevel * (level - 1), GlobalDeclarations.MaxNumberOfTargets);
    }
    #endregion
}
