// Small replacement for the "Smart Levels Map" asset: the level map MonoBehaviour. Progress (stars
// per level) is read and written through PlayerPrefsMapProgressManager; level n is unlocked when
// level n-1 has at least one star (level 1 always is).
using System.Collections.Generic;
using UnityEngine;

public class LevelsMap : MonoBehaviour
{
    public static LevelsMap Instance;

    private static readonly IMapProgressManager _mapProgressManager = new PlayerPrefsMapProgressManager();

    /// <summary>The level buttons on the map, level 1 first (scene data).</summary>
    public List<GameObject> Levels = new List<GameObject>();

    public MapCamera MapCamera { get { return global::MapCamera.Instance; } }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>Highest level whose predecessors all have stars, capped at the map's level count.</summary>
    public static int GetMaxUnlockedLevel()
    {
        int levelCount = Instance != null && Instance.Levels.Count > 0 ? Instance.Levels.Count : int.MaxValue;
        int level = 1;
        while (level < levelCount && _mapProgressManager.LoadLevelStarsCount(level) > 0)
            level++;
        return level;
    }

    /// <summary>Marks the level complete with one star unless it already has more.</summary>
    public static void CompleteLevel(int number)
    {
        if (_mapProgressManager.LoadLevelStarsCount(number) < 1)
            _mapProgressManager.SaveLevelStarsCount(number, 1);
    }

    public GameObject GetLevelGameObject(int number)
    {
        return number >= 1 && number <= Levels.Count ? Levels[number - 1] : null;
    }

    public void CenterCameraOnLevel(int number)
    {
        GameObject level = GetLevelGameObject(number);
        if (level != null && MapCamera != null)
            MapCamera.SetPosition(level.transform.position);
    }
}
