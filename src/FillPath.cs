using UnityEngine;
using UnityEngine.UI;

public class FillPath : TrickBehaviour2D
{
    #region Private Properties

    /// <summary>
    /// The path full versions.
    /// </summary>
    private Image _fullPath;

    /// <summary>
    /// The max level that the user has unlocked.
    /// </summary>
    private int _maxUnlocked;

    #endregion

    #region Exposed Properties
    /// <summary>
    /// The path chapter this path fill works.
    /// </summary>
    public int PathChapter;

    /// <summary>
    /// The initial padding to start drawing the fill from.
    /// </summary>
    public float InitialPadding;
    #endregion

    #region Private Methods
    void Start()
    {
        _fullPath = GetComponent<Image>();
        StartFill();
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// Start to fill the path.
    /// </summary>
    public void StartFill()
    {
        // Uses _fullPath, so it must not run before Start has cached the Image. Calling it again
        // refreshes the fill.
        _maxUnlocked = LevelsMap.GetMaxUnlockedLevel();

        DoFillPath();
    }

    /// <summary>
    /// Based on a series of calculation performs the fill amount on the path.
    /// </summary>
    private void DoFillPath()
    {
        // The total percetage of the fill.
        float filled = 0;

        // If we already unlocked all chapter, we fill everything.
        if (_maxUnlocked >= GlobalDeclarations.LevelsPerChapter * PathChapter)
        {
            filled = 1;
        }
        else
        {
            // Figures out the start / end point of the map based on the
            // chapter we have as an argument. Calculated the path based
            // on this and fill it appropriatly.
            int chapterStartLevel = (GlobalDeclarations.LevelsPerChapter * (PathChapter - 1)) + 1;
            int chapterEndLevel = (GlobalDeclarations.LevelsPerChapter * PathChapter);

            // How many levels do we have inside this path.
            int chapterLevelDistance = chapterEndLevel - (chapterStartLevel - 1);

            // Minus One to start from 0
            int levelInPath = (_maxUnlocked - (chapterStartLevel - 1));

            // E.g. 10 levels per chapter, chapter 2, max unlocked 14: start is 11, levelInPath is
            // 4, filled is 0.4.
            filled = (float)levelInPath / GlobalDeclarations.LevelsPerChapter;
        }

        // Padding is added after the ratio. Image clamps fillAmount to 0..1, so a full chapter
        // stays at 1 and an earlier max unlocked level gives 0.
        _fullPath.fillAmount = filled + InitialPadding;
    }
    #endregion
}
