/*
 * Defines each level's settings as static LevelConfig objects and exposes them in play order
 * through the public LevelConfiguration array, whose index 0 holds the first level. Each
 * LevelConfig pairs an objective list with a same-length array of flags, plus an enemy count, a
 * score target, a victory rule and a free-text description. Static field initializers run in
 * textual order when MissionConfig is first used, so the named level fields are built before the
 * array that collects them. LevelConfig is a class, so the array and the named fields refer to the
 * same objects, and a change made through one is seen through the other.
 */
using UnityEngine;

using System;

/// <summary>
/// Marked static, so it cannot be instantiated and serves only as a holder for the level data
/// below.
/// </summary>
public static class MissionConfig
{
    /// <summary>
    /// The private level fields must stay above LevelConfiguration, because static initializers run
    /// top to bottom and an array declared before them would capture null references. This entry
    /// has the shape every KillAll entry here shares: one Default objective, a true flag and a
    /// score target of 0.
    /// </summary>
    private static LevelConfig Level1 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default },
        ObjectiveRequired = new[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 18,
        LevelDescription = "First Level With Controls Tutorial"
    };

    private static LevelConfig Level2 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default },
        ObjectiveRequired = new[]  { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 24,
        LevelDescription = "Simple formation"
    };

    private static LevelConfig Level3 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default },
        ObjectiveRequired = new[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 24,
        LevelDescription = "Regular Level"

    };

    private static LevelConfig Level4 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default },
        ObjectiveRequired = new[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 30,
        LevelDescription = "Fourth Level and Saver Ball Usage Tutorial"
    };

    /// <summary>
    /// From here a Default plus MakeXPoints pair appears with flags { true, false }, so the score
    /// objective at index 1 carries the false flag. VictoryCondition is Missions, as in every entry
    /// whose objectives are more than a lone Default.
    /// </summary>
    private static LevelConfig Level5 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default, GlobalDeclarations.MissionType.MakeXPoints },
        ObjectiveRequired = new[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 40000,
        TotalEnemies = 36,
        LevelDescription = "Regular Level"
    };

    private static LevelConfig Level6 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default, GlobalDeclarations.MissionType.MakeXPoints },
        ObjectiveRequired = new[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 70000,
        TotalEnemies = 36,
        LevelDescription = "Regular Level"
    };

    /// <summary>
    /// Across all configurations, ScoreTarget is nonzero exactly when MakeXPoints is among the
    /// objectives. Here MakeXPoints is the only objective, with a target of 70000 and no enemies.
    /// </summary>
    private static LevelConfig Level7 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.MakeXPoints },
        ObjectiveRequired = new[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 70000,
        TotalEnemies = 0,
        LevelDescription = "First Level with Missions"
    };

    private static LevelConfig Level8 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default, GlobalDeclarations.MissionType.MakeXPoints },
        ObjectiveRequired = new[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 110000,
        TotalEnemies = 40,
        LevelDescription = "Regular Level"
    };

    /// <summary>
    /// Both flags are true here, unlike the Default plus MakeXPoints entries, and TotalEnemies is
    /// 2.
    /// </summary>
    private static LevelConfig Level9 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.DefeatPinkEnemies, GlobalDeclarations.MissionType.MakeXPoints },
        ObjectiveRequired = new[] { true, true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 80000,
        TotalEnemies = 2,
        LevelDescription = "Defeat Pink Enemies"
    };

    private static LevelConfig Level10 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default },
        ObjectiveRequired = new[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 36,
        LevelDescription = "Tenth Level and Spit/Heal Ball Usage Tutorial"
    };

    private static LevelConfig Level11 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default, GlobalDeclarations.MissionType.MakeXPoints },
        ObjectiveRequired = new[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 75000,
        TotalEnemies = 43,
        LevelDescription = "Regular Level - Rainbow Road"
    };

    /// <summary>
    /// Both flags are true and TotalEnemies is 0, with CollectAllCoins paired with a 100000 score
    /// target.
    /// </summary>
    private static LevelConfig Level12 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.CollectAllCoins, GlobalDeclarations.MissionType.MakeXPoints },
        ObjectiveRequired = new[] { true, true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 100000,
        TotalEnemies = 0,
        LevelDescription = "Double Arches Level"
    };

    private static LevelConfig Level13 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default, GlobalDeclarations.MissionType.MakeXPoints },
        ObjectiveRequired = new[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 70000,
        TotalEnemies = 42,
        LevelDescription = "Space Cadet"
    };

    private static LevelConfig Level14 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default, GlobalDeclarations.MissionType.MakeXPoints },
        ObjectiveRequired = new[] { true, false },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 50000,
        TotalEnemies = 28,
        LevelDescription = "Regular Level"
    };

    /// <summary>
    /// DefeatBoss entries use Missions victory and leave both ScoreTarget and TotalEnemies at 0.
    /// </summary>
    private static LevelConfig Level15 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.DefeatBoss },
        ObjectiveRequired = new[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 0,
        TotalEnemies = 0,
        LevelDescription = "Worm Boss Level"
    };

    private static LevelConfig Level16 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.MakeXPoints },
        ObjectiveRequired = new[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 400000,
        TotalEnemies = 0,
        LevelDescription = "Fire Ball Tutorial"
    };

    private static LevelConfig Level17 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.Default },
        ObjectiveRequired = new[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.KillAll,
        ScoreTarget = 0,
        TotalEnemies = 32,
        LevelDescription = "Regular Level"
    };

    private static LevelConfig Level20 = new LevelConfig()
    {
        LevelObjectives = new[] { GlobalDeclarations.MissionType.DefeatBoss },
        ObjectiveRequired = new[] { true },
        VictoryCondition = GlobalDeclarations.VictoryType.Missions,
        ScoreTarget = 0,
        TotalEnemies = 0,
        LevelDescription = "Alien Queen Level"
    };

    /// <summary>
    /// Position defines level numbering: index 0 is Level1 and index 15 is Level16, so
    /// LevelConfiguration[n - 1] gives level n, and any index above 15 throws
    /// IndexOutOfRangeException. Elements are references, so editing an element's fields edits the
    /// same object its private field points to.
    /// </summary>
    public static LevelConfig[] LevelConfiguration = { Level1, Level2, Level3, Level4, Level5, Level6,
        Level7, Level8, Level9, Level10, Level11, Level12, Level13, Level14, Level15, Level16};
}


/// <summary>
/// Container class for level configuration
/// </summary>
public class LevelConfig
{
    /// <summary>
    /// Paired by position with ObjectiveRequired; every configuration gives both arrays the same
    /// length, so objective i goes with flag i.
    /// </summary>
    public GlobalDeclarations.MissionType[] LevelObjectives;
    /// <summary>
    /// One flag per objective at the matching index, for example { true, false } beside { Default,
    /// MakeXPoints }.
    /// </summary>
    public bool[] ObjectiveRequired;
    /// <summary>
    /// Set to 0 in the score-only, coin, and boss configurations.
    /// </summary>
    public int TotalEnemies;
    /// <summary>
    /// Left at 0 wherever no MakeXPoints objective appears.
    /// </summary>
    public int ScoreTarget;
    /// <summary>
    /// Only KillAll or Missions appear in the configurations shown, with KillAll matching the lone
    /// Default objective.
    /// </summary>
    public GlobalDeclarations.VictoryType VictoryCondition;
    /// <summary>
    /// Free text kept with the data; none of it is taken from GlobalStrings.
    /// </summary>
    public string LevelDescription;
}
