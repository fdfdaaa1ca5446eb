/*
 * Tracks the board's mission progress and keeps persistent player statistics. Board objects
 * register themselves through the Add methods, each raising both a remaining and a total counter.
 * Gameplay events then count the remaining value down: letters and energy balls trigger a delayed
 * reset via Invoke, and switches open the multiball gate. Each mission completion bumps a stored
 * counter, plays a sound, shows the overlay goal and may send an analytics event. The static half
 * reads and writes integer statistics and high scores through HelperMethods, keyed by
 * GlobalDeclarations constants.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PinballCadetMissionManager : TrickBehaviour2D
{
    /// <summary>
    /// Singleton reference assigned in Awake; GetTargetsIcon and other callers reach the instance
    /// through it.
    /// </summary>
    public static PinballCadetMissionManager Instance;
    /// <summary>
    /// Starts at 1 and rises by one on each energy reset, before the respawned balls are
    /// initialized with it.
    /// </summary>
    public static int CurrentBallLevel;
    public static int CurrentTargetsLevel;
    /// <summary>
    /// Energy progress from 0 to 1; it reaches 1 when the energy reset condition is met and returns
    /// to 0 after the reset.
    /// </summary>
    public static float CurrentEnergyPercentage;

    public static MultiBallGate MultiBallGate;

    [HideInInspector] public List<Dropper> Droppers;

    /// <summary>
    /// Remaining letters before the letter mission completes; _totalLetters is the value it is
    /// restored to.
    /// </summary>
    private int _currentLetters;
    private int _totalLetters;

    /// <summary>
    /// Set while a delayed letter reset is pending, so that further drops in the 0.5 s window
    /// cannot schedule a second reset.
    /// </summary>
    private bool _isResettingLetters;

    [HideInInspector] public List<EnergyBall> EnergyBalls;

    
    public Color[] EnergyBallColors;

    /// <summary>
    /// Counted up by AddEnergyBall; it bounds the loop in ResetEnergyBalls and is the denominator
    /// of the energy rate.
    /// </summary>
    private int _totalEnergyBalls;
    private int _currentEnergyBalls;

    private bool _isResettingBalls;

    [HideInInspector] public List<Switch> Switches;
    
    
    //buttons stuff
    private int _currentButtons;
    /// <summary>
    /// Set by AddSwitch; ResetMultiBall restores _currentButtons from Switches.Count instead.
    /// </summary>
    private int _totalButtons;

    private bool _isResettingButtons;

    [Header("Missions icons:")] public Sprite[] MissionIcons;

    [Header("MultiBall Stuff:")] [HideInInspector]
    public List<Animator> MultiBallGateLights;

    /// <summary>
    /// Static fields keep their values across scene loads in Unity, so every counter and level is
    /// reset here before any object registers through the Add methods.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Instance = this;

        _totalEnergyBalls = 0;
        _totalButtons = 0;
        _totalLetters = 0;

        _currentEnergyBalls = 0;
        _currentLetters = 0;
        _currentButtons = 0;
        
        CurrentBallLevel = 1;
        CurrentTargetsLevel = 1;
        CurrentEnergyPercentage = 0;

        _isResettingBalls = false;
        _isResettingLetters = false;
        _isResettingButtons = false;

        EnergyBalls = new List<EnergyBall>();
        Droppers = new List<Dropper>();
        Switches = new List<Switch>();
        MultiBallGateLights = new List<Animator>();
    }

    /// <summary>
    /// Each registration raises the remaining and the total count together, so right after setup
    /// the remaining count equals the total.
    /// </summary>
    public void AddSwitch(Switch newSwitch)
    {
        Switches.Add(newSwitch);
        _currentButtons++;
        _totalButtons++;
    }

    public void AddDropper(Dropper newDropper)
    {
        Droppers.Add(newDropper);
        _currentLetters++;
        _totalLetters++;
    }

    public void AddEnergyBall(EnergyBall newEnergyBall)
    {
        EnergyBalls.Add(newEnergyBall);
        _currentEnergyBalls++;
        _totalEnergyBalls++;
    }

    /// <summary>
    /// The counter is lowered before it is used as an index, so lights turn on from the highest
    /// index down; with 3 switches, the presses light indices 2, 1 and 0, and the third press also
    /// opens the gate.
    /// </summary>
    public void ActivateButton()
    {
        _currentButtons--;
        MultiBallGateLights[_currentButtons].enabled = true;
        if (_currentButtons.Equals(0))
        {
            MultiBallGate.OpenGate();
            MusicManager.Instance.PlayRainbowRoadActivationSound();
            MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.MultiballGateOpen, GetMultiballIcon());
        }
    }

    /// <summary>
    /// Only bumps the persistent multiball statistic and gives feedback; the switch and gate state
    /// is reset separately by ResetMultiBall.
    /// </summary>
    public void CompleteMultiBall()
    {
        IncreaseActivateMultiball();
        MusicManager.Instance.PlayRainbowRoadActivationSound();
        MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.ActivateMultiBallText, GetMultiballIcon());
    }

    /// <summary>
    /// Tweens the camera back to the bottom-floor zoom over 1 second. MultiBallGateLights must hold
    /// at least as many entries as Switches, because the loop indexes both by the same i.
    /// </summary>
    public void ResetMultiBall()
    {
        Camera.main.DOOrthoSize(GlobalDeclarations.BottomFloorOrthoSize, 1f).SetEase(Ease.Linear);
        for (int i = 0; i < Switches.Count; i++)
        {
            MultiBallGateLights[i].enabled = false;
            Switches[i].Reset();
        }

        // Restoring the count from the list length re-arms ActivateButton for the next round.
        _currentButtons = Switches.Count;
    }

    public void CollectEnergyBall()
    {
        _currentEnergyBalls--;
        // Fraction of balls still uncollected; with 10 balls and 4 collected it is 6/10 = 0.6.
        float energyRate = _currentEnergyBalls / (float)_totalEnergyBalls;

        // Rescales progress so it reaches 1 when the rate falls to the completion threshold C: (1
        // - rate) / (1 - C). With rate 0.6 the result is 0.4 / (1 - C), clamped below.
        CurrentEnergyPercentage = (1f - energyRate) / (1f - GlobalDeclarations.EnergyBallCompletionPercentage);
        CurrentEnergyPercentage = CurrentEnergyPercentage > 1f ? 1f : CurrentEnergyPercentage;

        // The rate falling below C is the same point where the unclamped percentage passes 1. The
        // flag keeps later collections during the 0.5 s delay from queuing another reset.
        if (!_isResettingBalls && energyRate < GlobalDeclarations.EnergyBallCompletionPercentage)
        {
            _isResettingBalls = true;
            // Invoke looks the method up by its string name, so renaming ResetEnergyBallsDelayed
            // would silently stop the reset.
            Invoke("ResetEnergyBallsDelayed", 0.5f);
        }
    }

    public void DropLetter()
    {
        _currentLetters--;
        // The reset fires only on the drop that makes the count exactly 0.
        if (!_isResettingLetters && _currentLetters.Equals(0))
        {
            _isResettingLetters = true;
            Invoke("ResetLettersDelayed", 0.5f);
        }
    }

    /// <summary>
    /// Called by name from DropLetter. The flag is cleared last, after the counter has been
    /// restored, so a new completion can be scheduled.
    /// </summary>
    private void ResetLettersDelayed()
    {
        IncreaseActivateLetters();
        ResetLetters();
        _isResettingLetters = false;
    }

    /// <summary>
    /// Counts the energy mission, reactivates balls at the next level, then zeroes the progress and
    /// the HUD coin amount before allowing another reset.
    /// </summary>
    private void ResetEnergyBallsDelayed()
    {
        IncreaseCollectEnergy();
        ResetEnergyBalls();
        CurrentEnergyPercentage = 0;
        GameHudController.Instance.SetCoinAmmount(0);
        _isResettingBalls = false;
    }

    /// <summary>
    /// CurrentTargetsLevel starts at 1, so the first completion sets it to 2 and passes base state
    /// 1 to the board and to analytics.
    /// </summary>
    public void TargetsComplete()
    {
        CurrentTargetsLevel++;
        MusicManager.Instance.PlayRainbowRoadActivationSound();
        BoardStateManager.Instance.SetBaseState(CurrentTargetsLevel - 1);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_targets",
            new Dictionary<string, object>() {{"targetsLevel", CurrentTargetsLevel - 1}});
    }

    /// <summary>
    /// The level is raised first so that the respawned balls are initialized at the new level. The
    /// loop assumes EnergyBalls holds _totalEnergyBalls entries, which holds as long as only
    /// AddEnergyBall adds to the list.
    /// </summary>
    private void ResetEnergyBalls()
    {
        CurrentBallLevel++;
        _currentEnergyBalls = _totalEnergyBalls;

        for (int i = 0; i < _totalEnergyBalls; i++)
        {
            EnergyBall energyBall = EnergyBalls[i];
            // Only collected balls are reactivated; balls still on the board keep their current
            // state.
            if (energyBall.isCollected)
            {
                energyBall.gameObject.SetActive(true);
                energyBall.Initialize(0.5f, CurrentBallLevel);
            }
        }

        MusicManager.Instance.PlayRainbowRoadActivationSound();
        MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.CollectEnergyText, GetEnergyIcon());
    }

    /// <summary>
    /// Every dropper is deactivated and the remaining count is restored to the total, starting a
    /// new round of the letter mission.
    /// </summary>
    private void ResetLetters()
    {
        for (int i = 0; i < _totalLetters; i++)
        {
            Dropper dropper = Droppers[i];
            dropper.Deactivate();
        }

        _currentLetters = _totalLetters;
        MusicManager.Instance.PlayRainbowRoadActivationSound();
        MissionOverlay.Instance.ShowCurrentGoal(0.5f, GlobalStrings.ActivateLettersText, GetLettersIcon());
    }


    // -------------------------------------------------------
    //	Informe estadisticas static con el KEY de referencia
    // -------------------------------------------------------
    private static int GetAmount(string key)
    {
        // Absent keys read as 0, so every counter starts from zero.
        return HelperMethods.GetInt(key, 0);
    }

    /// <summary>
    /// Read-modify-write on the stored value: a current value of 5 with amount 3 stores 8.
    /// </summary>
    private static void IncreaseAmount(string key, int amount = 1)
    {
        HelperMethods.SetInt(key, GetAmount(key) + amount);
    }

    // -------------------------------------------------------
    //  RAINBOW ROAD estadisticas.
    // -------------------------------------------------------
    public static void IncreaseCollectEnergy()
    {
        IncreaseAmount(GlobalDeclarations.CollectEnergy);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_energy", new Dictionary<string, object>());
    }

    public static int GetCollectEnergy()
    {
        return GetAmount(GlobalDeclarations.CollectEnergy);
    }

    /// <summary>
    /// Unlike most mission counters, this one and IncreaseGetPoints send no analytics event.
    /// </summary>
    public static void IncreaseHitTargets()
    {
        IncreaseAmount(GlobalDeclarations.HitTargets);
    }

    public static int GetHitTargets()
    {
        return GetAmount(GlobalDeclarations.HitTargets);
    }

    public static void IncreaseActivateMultiball()
    {
        IncreaseAmount(GlobalDeclarations.ActivateMultiball);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_multiball", new Dictionary<string, object>());
    }

    public static int GetActivateMultiball()
    {
        return GetAmount(GlobalDeclarations.ActivateMultiball);
    }

    public static void IncreaseCollectStars()
    {
        IncreaseAmount(GlobalDeclarations.CollectStars);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_stars", new Dictionary<string, object>());
    }

    public static int GetCollectStars()
    {
        return GetAmount(GlobalDeclarations.CollectStars);
    }

    public static void IncreaseGetPoints()
    {
        IncreaseAmount(GlobalDeclarations.GetPoints);
    }

    public static int GetPoints()
    {
        return GetAmount(GlobalDeclarations.GetPoints);
    }

    public static void IncreaseActivateLetters()
    {
        IncreaseAmount(GlobalDeclarations.ActivateLetters);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_letters", new Dictionary<string, object>());
    }

    public static int GetActivateLetters()
    {
        return GetAmount(GlobalDeclarations.ActivateLetters);
    }

    public static void IncreaseDefeatWorm()
    {
        IncreaseAmount(GlobalDeclarations.DefeatWorm);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_worm", new Dictionary<string, object>());
    }

    public static int GetDefeatWorm()
    {
        return GetAmount(GlobalDeclarations.DefeatWorm);
    }

    public static void IncreaseClearTheater()
    {
        IncreaseAmount(GlobalDeclarations.ClearTheater);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_theater", new Dictionary<string, object>());
    }

    public static int GetClearTheater()
    {
        return GetAmount(GlobalDeclarations.ClearTheater);
    }

    public static void IncreaseSecretMission()
    {
        IncreaseAmount(GlobalDeclarations.SecretMission);
        AnalyticsManager.SendAnalyticsCustomEvent("mission_secret", new Dictionary<string, object>());
    }

    public static int GetSecretMission()
    {
        return GetAmount(GlobalDeclarations.SecretMission);
    }

    // -------------------------------------------------------
    //  ALL-TIME estadisticas.
    // -------------------------------------------------------
    public static void IncreaseTotalStars(int amount)
    {
        IncreaseAmount(GlobalDeclarations.TotalStars, amount);
    }

    public static int GetTotalStars()
    {
        return GetAmount(GlobalDeclarations.TotalStars);
    }

    public static void IncreaseTotalTargets(int amount)
    {
        IncreaseAmount(GlobalDeclarations.TotalTargets, amount);
    }

    public static int GetTotalTargets()
    {
        return GetAmount(GlobalDeclarations.TotalTargets);
    }

    public static void IncreaseTotalPoints(int amount)
    {
        IncreaseAmount(GlobalDeclarations.TotalPoints, amount);
    }

    public static int GetTotalPoints()
    {
        return GetAmount(GlobalDeclarations.TotalPoints);
    }

    public static void IncreaseTotalSeats(int amount)
    {
        IncreaseAmount(GlobalDeclarations.TotalSeats, amount);
    }

    public static int GetTotalSeats()
    {
        return GetAmount(GlobalDeclarations.TotalSeats);
    }
    
    public static void IncreaseTotalBoxes(int amount)
    {
        IncreaseAmount(GlobalDeclarations.TotalBoxes, amount);
    }

    public static int GetTotalBoxes()
    {
        return GetAmount(GlobalDeclarations.TotalBoxes);
    }

    public static void IncreaseTotalEnergy(int amount)
    {
        IncreaseAmount(GlobalDeclarations.TotalEnergy, amount);
    }
    
    public static int GetTotalEnergy()
    {
        return GetAmount(GlobalDeclarations.TotalEnergy);
    }

    /// <summary>
    /// Keeps the maximum: the stored value is overwritten only by a strictly higher score.
    /// </summary>
    public static void SaveNewScore(int score)
    {
        int highScore = GetAmount(GlobalDeclarations.MaxScore);
        if (highScore < score)
        {
            HelperMethods.SetInt(GlobalDeclarations.MaxScore, score);
        }
    }


    public static int GetHighScore()
    {
        return GetAmount(GlobalDeclarations.MaxScore);
    }
    


    /// <summary>
    /// Scores of 0 or below are ignored entirely. A positive score updates the best score and may
    /// also become the pending score waiting to be synced.
    /// </summary>
    public static void SaveNewScoreWithoutContinues(int score)
    {
        if (score <= 0)
        {
            return;
        }

        int maxScoreWithoutContinues = GetAmount(GlobalDeclarations.MaxScoreWithoutContinues);
        
        if (maxScoreWithoutContinues < score)
        {
            HelperMethods.SetInt(GlobalDeclarations.MaxScoreWithoutContinues, score);
        }

        //We check if we have a pending score to save and if the score is actually higher than it
        int currentPendingScore = HelperMethods.GetInt(GlobalDeclarations.PendingScoreKey, 0);
        // A score becomes pending and marks the dirty flag only if it beats the current pending
        // value; after SetHighScoreSynced resets the pending value to 0, any positive score
        // qualifies again.
        if (score > currentPendingScore)
        {
            HelperMethods.SetInt(GlobalDeclarations.MaxScoreWithoutContinuesIsDirty, 1);
            HelperMethods.SetInt(GlobalDeclarations.PendingScoreKey, score);
        }
    }

    /// <summary>
    /// Clears the pending score and the dirty flag together; MustSyncHighScore then returns false
    /// until SaveNewScoreWithoutContinues marks a new score.
    /// </summary>
    public static void SetHighScoreSynced()
    {
        HelperMethods.SetInt(GlobalDeclarations.PendingScoreKey, 0);
        HelperMethods.SetInt(GlobalDeclarations.MaxScoreWithoutContinuesIsDirty, 0);
    }
    
    public static bool MustSyncHighScore()
    {
        // The default is 1, so when the key has never been written a sync is reported as needed.
        int mustSyncHighScore = HelperMethods.GetInt(GlobalDeclarations.MaxScoreWithoutContinuesIsDirty, 1);
        return mustSyncHighScore.Equals(1);
    }

    public static int GetPendingScore()
    {
        return GetAmount(GlobalDeclarations.PendingScoreKey);
    }

    public static int GetHighScoreWithoutContinues()
    {
        return GetAmount(GlobalDeclarations.MaxScoreWithoutContinues);
    }

    /// <summary>
    /// A boss fight overrides the board level and returns the worm icon. Otherwise the board base
    /// state selects the icon by casting the BoardLevels values to array indices, and any unmatched
    /// state falls back to Green.
    /// </summary>
    public Sprite GetTargetsIcon()
    {
        Sprite icon = MissionIcons[(int)GlobalDeclarations.BoardLevels.Green];

        if (ShootingTargetGroup.IsFightingBoss)
        {
            icon = Instance.GetWormIcon();
            return icon;
        }

        switch (BoardStateManager.Instance.GetBaseState())
        {
            case (int)GlobalDeclarations.BoardLevels.Green:
                icon = MissionIcons[(int)GlobalDeclarations.BoardLevels.Green];
                break;
            case (int)GlobalDeclarations.BoardLevels.Yellow:
                icon = MissionIcons[(int)GlobalDeclarations.BoardLevels.Yellow];
                break;
            case (int)GlobalDeclarations.BoardLevels.Red:
                icon = MissionIcons[(int)GlobalDeclarations.BoardLevels.Red];
                break;
            case (int)GlobalDeclarations.BoardLevels.Blue:
                icon = MissionIcons[(int)GlobalDeclarations.BoardLevels.Blue];
                break;
            default:
                icon = MissionIcons[(int)GlobalDeclarations.BoardLevels.Green];
                break;
        }

        return icon;
    }

    /// <summary>
    /// These getters use fixed indices 0 to 11, so MissionIcons needs at least 12 entries, and
    /// indices 0 to 3 must agree with the BoardLevels indices that GetTargetsIcon uses.
    /// </summary>
    public Sprite GetGreenTargetsIcon()
    {
        return MissionIcons[0];
    }

    public Sprite GetYellowTargetsIcon()
    {
        return MissionIcons[1];
    }

    public Sprite GetRedTargetsIcon()
    {
        return MissionIcons[2];
    }

    public Sprite GetBlueTargetsIcon()
    {
        return MissionIcons[3];
    }

    public Sprite GetEnergyIcon()
    {
        return MissionIcons[4];
    }

    public Sprite GetStarsIcon()
    {
        return MissionIcons[5];
    }

    public Sprite GetPointsIcon()
    {
        return MissionIcons[6];
    }

    public Sprite GetWormIcon()
    {
        return MissionIcons[7];
    }

    public Sprite GetSecretIcon()
    {
        return MissionIcons[8];
    }

    public Sprite GetTheatreIcon()
    {
        return MissionIcons[9];
    }

    public Sprite GetLettersIcon()
    {
        return MissionIcons[10];
    }

    public Sprite GetMultiballIcon()
    {
        return MissionIcons[11];
    }
}
