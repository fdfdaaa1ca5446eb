using DG.Tweening;
using UnityEngine;

public class SceneLevelManager : TrickBehaviour2D
{
    public GlobalDeclarations.BaseBoardNames OverrideBaseBoard;

    public GlobalDeclarations.LevelBoardNames OverrideLevelBoard;

    //Loads the Level based on an Override Value or based on the value of the player prefabs
    [Tooltip("Load from Override Settings or Load from PlayerPrefs (Default)")]
    public bool LoadFromOverrideSettings = false;

    public int OverrideLevel = 1;

    public int OverrideChapter = 1;

    //Name of the Level that is loaded into the Scene
    private string _levelPrefabName;

    //Name of the Level board that is loaded into the Scene
    private string _levelBoardPrefabName;

    //Name of the base that is loaded into the Scene
    private string _baseBoardPrefabName;

    //Number of the level that is loaded by the Player. Default at the start is 1. Increments when the Player Completes a Level

    private int _levelNumber = 1;

    //Number of the chapter that is loaded by the player. Default at the start is 1. Increments when the Player Completes a Chapter
    private int _chapterNumber = 1;

    //Defines which power up Menu is used, Associated to UI asset and code
    [HideInInspector] public GlobalDeclarations.PowerUps PowerUp1;

    [HideInInspector] public GlobalDeclarations.PowerUps PowerUp2;

    [HideInInspector] public GlobalDeclarations.PowerUps PowerUp3;

    public static SceneLevelManager Instance;
    private static IMapProgressManager _mapProgressManager = new PlayerPrefsMapProgressManager();
    
    /// <summary>
    /// Instance is set and old children are cleared before the level settings are read, so Start
    /// always finds _levelPrefabName already chosen.
    /// </summary>
    public override void Awake() {
        base.Awake();
        Instance = this;

        //Remove all the instanciated objects when the scene is loaded. This is to avoid two balls with the same ID at the same time
        DestroyAllChildren(this.transform);
        // Must run in Awake, not Start: Start builds the level resource path from
        // _levelPrefabName.
        GetLevelSettings();
    }

    /// <summary>
    /// Three prefabs are created in order (level, base board, level board), each at the origin and
    /// parented here. LevelController.Instance is read only after the level prefab exists.
    /// </summary>
    private void Start()
    {
        //Create the instantiated game prefab into the scene 
        Object readPrefab = Resources.Load(
            GlobalDeclarations.LevelResourcesFolder + "/" + _levelPrefabName);
        GameObject prefabInScene = null;

        prefabInScene = (GameObject) Instantiate(readPrefab, Vector3.zero, new Quaternion());
        prefabInScene.transform.parent = transform;
        prefabInScene.SetActive(true);

        //Load the Level Board
        _levelBoardPrefabName = LevelController.Instance.LevelBoardName.ToString();

        _baseBoardPrefabName = LevelController.Instance.BaseBoardName.ToString();

        // Create the new base board
        Object readLevelBasePrefab = Resources.Load(GlobalDeclarations.BoardBaseFolder + "/" + _baseBoardPrefabName);
        prefabInScene = (GameObject) Instantiate(readLevelBasePrefab, Vector3.zero, new Quaternion());
        prefabInScene.transform.parent = transform;
        prefabInScene.SetActive(true);

       

        // Create the new level board
        Object readLevelPrefab = Resources.Load(GlobalDeclarations.BoardResourcesFolder + "/" + _levelBoardPrefabName);
        prefabInScene = (GameObject) Instantiate(readLevelPrefab, Vector3.zero, new Quaternion());
        prefabInScene.transform.parent = transform;
        prefabInScene.SetActive(true);
    }

    /// <summary>
    /// Keeps the best result per level. For example, stored 3 stars and new 2 stays 3, and stored
    /// score 1200 with new 1500 becomes 1500. Only _levelNumber forms the key; the chapter does
    /// not.
    /// </summary>
    public void CompleteLevel(int starsCount, int score)
    {
        int currentLevelStars = _mapProgressManager.LoadLevelStarsCount(_levelNumber);
        int newLevelStars = Mathf.Max(currentLevelStars, starsCount);
        _mapProgressManager.SaveLevelStarsCount(_levelNumber, newLevelStars);

        int currentLevelScore = _mapProgressManager.LoadLevelScore(_levelNumber);
        int newScore = Mathf.Max(currentLevelScore, score);
        _mapProgressManager.SaveLevelScore(_levelNumber, newScore);
    }

    public int GetCurrentLevel()
    {
        return _levelNumber;
    }

    public void ReadPowersFromInventory()
    {
        // Slots are numbered from 1 to 3.
        PowerUp1 = InventoryManager.GetEquipmentForSlot(1);
        PowerUp2 = InventoryManager.GetEquipmentForSlot(2);
        PowerUp3 = InventoryManager.GetEquipmentForSlot(3);
    }

    //Read Level Setting
    private void GetLevelSettings()
    {
        //First read the power-up selected by the Player
        ReadPowersFromInventory();

        // The chapter is read only when a LevelNumber key exists, and it defaults to 1 if its own
        // key is missing.
        if (PlayerPrefs.HasKey("LevelNumber"))
        {
            _levelNumber = PlayerPrefs.GetInt("LevelNumber", 1);
            _chapterNumber = PlayerPrefs.GetInt("ChapterNumber", 1);
        }

        //Get the info of the current level from PlayerPrefs
        _levelPrefabName = FormatLevelName(_levelNumber, _chapterNumber);
    }

    //Return the name of the level with in the standarized form:
    // Level{LevelNumber}_{chapterNumber}
    private string FormatLevelName (int level, int chapter)
    {
        // For example, level 4 in chapter 2 gives "Level4_2".
        return $"Level{level}_{chapter}";
    }

    /*-----------------------------------------------------------
         * HELPER FUNCTIONS
         *-----------------------------------------------------------*/
    /// <summary>
    /// Destroy all children. Goes only one child down. If child has child, it doesn't destroy the child of the child
    /// </summary>
    /// <param name="parent">Parent</param>
    public void DestroyAllChildren(Transform parent)
    {
        if (parent == null)
            return;

        // Destroy is deferred to the end of the frame, so iterating the children while destroying
        // them does not skip any.
        foreach (Transform child in parent)
        {
            Destroy(child.gameObject);
        }
    }
}
