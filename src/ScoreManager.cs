/*
 * Keeps the running score, spawns pooled floating score and multiplier objects, and stores
 * per-level best scores. AddScore changes the score, checks the points mission threshold, adds to
 * the all-time points and refreshes the menu logic. The ShowScore overloads only display a value;
 * SaveAndShowScore does both after a delay, using MEC coroutines tracked in _coroutineHandles.
 * DoScoreMaintenance copies the current score into PlayerPrefs when it beats the stored best for
 * the current level.
 */
using System;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

public class ScoreManager : TrickBehaviour2D
{
    public static ScoreManager Instance;

    /// <summary>
    /// Digit sprites indexed by digit value; GetScore skips any digit that has no sprite.
    /// </summary>
    [Header("Sprites:")] public Sprite[] Numbers;

    public Sprite[] Multipliers;
    public Sprite Multiplier;
    
    /// <summary>
    /// Running score for the session, read through GetCurrentScore and raised by AddScore.
    /// </summary>
    private int _currentScore;
    
    
    public override void Awake ()
    {
        base.Awake();
        Instance = this;
    }

    /// <summary>
    /// Requests past the last sprite are clamped, and the clamped value is written back to
    /// Ball2d.GlobalScoreMultiplier. With 5 sprites, a request of 7 becomes 4. MultiplierColors is
    /// indexed by the same value.
    /// </summary>
    public GameObject GetMultiplier(int multiplier)
    {
        GameObject obj = TrickPoolManager.Instance.GetMultiplier();
        Multiplier mult = obj.GetComponent<Multiplier>();
        if (multiplier >= Multipliers.Length)
        {
            multiplier = Multipliers.Length - 1;
            Ball2d.GlobalScoreMultiplier = multiplier;
        }
        mult.SetSprite(Multipliers[multiplier]);
        mult.SetParticleColors(BoardStateManager.Instance.MultiplierColors[multiplier]);
        
        return obj;
    }

    /// <summary>
    /// Digits are filled from the right, so slot 0 gets the ones digit: for 305, slots 0, 1 and 2
    /// get 5, 0 and 3. A minus sign fails TryParse and is skipped. Any exception returns null, and
    /// ShowScore then catches and logs the resulting error.
    /// </summary>
    private GameObject GetScore(int score)
    {
        try
        {
            GameObject obj = TrickPoolManager.Instance.GetScore();
            string scoreString = score.ToString();
            Score s = obj.GetComponent<Score>();
            s.ResetScore();
            for (int i = 0; i < scoreString.Length; i++)
            {
                
                var result = 0;
                bool success = Int32.TryParse(scoreString[scoreString.Length - 1 - i].ToString(), out result);

                if (success && result < Numbers.Length)
                {
                    s.SetSprite(i, Numbers[result]);
                }
            }                 
            return obj;
        }
        catch (Exception)
        {
            return null;
        }
    }

    public int GetCurrentScore()
    {
        return _currentScore;
    }

     
        
    public void AddScore(int score)
    {
        try
        {
            // The check runs before the addition, so the points mission fires only on the one add
            // that moves the score from below PointTarget to at or above it.
            if (_currentScore < GlobalDeclarations.PointTarget && _currentScore + score >= GlobalDeclarations.PointTarget)
            {
                MissionOverlay.Instance.ShowCurrentGoal(1f, GlobalStrings.GetPointsCompleteText, PinballCadetMissionManager.Instance.GetPointsIcon());
                PinballCadetMissionManager.IncreaseGetPoints();
            }
            _currentScore += score;
            MissionSystem.SetGoalState(false);
            // The all-time total grows by every added amount, independent of the mission
            // threshold.
            PinballCadetMissionManager.IncreaseTotalPoints(score); 
            MenuLogic2d.Instance.GameUpdate();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
	    }
    }
        
    public void ShowScore(int score, Vector3 position)
    {
        try
        {
            GameObject scoreObject = GetScore(score);
            scoreObject.transform.position = position;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// The coroutine handle is kept in _coroutineHandles. Both adding the score and showing it
    /// happen after the delay.
    /// </summary>
    public void SaveAndShowScore(int score, Vector3 position, float delay, Transform objTransform)
    {
        try
        {
            _coroutineHandles.Add(Timing.RunCoroutine(_DelayedSaveAndShowScore(score, position, delay, objTransform)));
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    private IEnumerator<float> _DelayedSaveAndShowScore(int score, Vector3 position, float delay, Transform objTransform)
    {
        yield return Timing.WaitForSeconds(delay);
        AddScore(score);
        
        // A live transform lets the popup appear where the object is when the delay ends; without
        // one, the position passed to the call is used.
        if (objTransform == null)
        {
            ShowScore(score, position);
        }
        else
        {
            ShowScore(score, objTransform.position);
        }
    }
        
    public void ShowScore(int score, Vector3 position, float delay, Transform objTransform)
    {
        _coroutineHandles.Add(Timing.RunCoroutine(_DelayedShowScore(score, position, delay, objTransform)));
    }

    private IEnumerator<float> _DelayedShowScore(int score, Vector3 position, float delay, Transform objTransform)
    {
        yield return Timing.WaitForSeconds(delay);

        if (objTransform == null)
        {
            ShowScore(score, position);
        }
        else
        {
            ShowScore(score, objTransform.position);
        }
    }


    /// <summary>
    /// Does nothing when no level manager exists; otherwise it overwrites the level's stored score
    /// only with a strictly higher one.
    /// </summary>
    public void DoScoreMaintenance()
    {
        if (GameLogic2d.Instance.LevelManager == null)
        {
            return;
        }

        int currentLevel = GameLogic2d.Instance.LevelManager.GetCurrentLevel();
        int highScoreForLevel = ScoreManager.GetScoreForLevel(currentLevel);

        if (_currentScore > highScoreForLevel)
        {
            ScoreManager.SetScoreForLevel(currentLevel, _currentScore);
        }
    }
    
    public static int GetScoreForLevel(int level)
    {
        // The key is ScoresKey with the level number appended as text, so each level has its own
        // entry, defaulting to 0.
        return PlayerPrefs.GetInt(GlobalDeclarations.ScoresKey + level, 0);
    }

    public static void SetScoreForLevel(int level, int score)
    {
        PlayerPrefs.SetInt(GlobalDeclarations.ScoresKey + level, score);
    }
}
