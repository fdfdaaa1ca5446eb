/*
 * Singleton that creates stars from spawn points and counts them: each star adds itself on Start,
 * each collection lowers the live count, and when it reaches zero the mission is credited and
 * every registered star is reset 3 s later. Awake also restarts the spawn-point delay so a board's
 * stars appear staggered again.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarController : TrickBehaviour2D 
{
    public static StarController Instance;
    [HideInInspector]
    public List<Star2d> Stars;

    private int _totalStars;
    private int _currentStars;
   
    private GameObject _starPrefab;

    #region UnityEvents

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        Stars = new List<Star2d>();
        _totalStars = 0;
        _currentStars = 0;
        StarSpawnPoint.SpawnDelay = 0.2f;
    }

    private void Start()
    {
        _starPrefab = BoardStateManager.Instance.StarPrefab;
    }
    #endregion

    public void SpawnAt(Vector3 position, int layer, int sortingLayerId, int sortingOrder, bool isSecondFloor)
    {
        InternalSpawn(position, false, layer, sortingLayerId, sortingOrder, isSecondFloor);
    }

    void InternalSpawn(Vector3 position, bool placeAtRandomSpawnPoint, int layer, int sortingLayerId, int sortingOrder, bool isSecondFloor)
    {
        Star2d starComponent;
        // Registration happens in the new star's own Start, not here; a second-floor star set
        // inactive below is only counted once it is first activated.
        var starObject = Instantiate(_starPrefab);
        starComponent = starObject.GetComponent<Star2d>();
        starComponent.transform.parent = transform;
        starComponent.transform.position = position;
        starObject.layer = layer;
        starComponent.SortingLayerID = sortingLayerId;
        starComponent.SortingOrder = sortingOrder;
        starComponent.isCollected = false;
        starComponent.Spawn();
        if (isSecondFloor)
        {
            BoardStateManager.Instance.SecondFloorObjects.Add(starObject);
            starObject.SetActive(false);
        }
    }
	
    public void AddStarToList(Star2d newStar)
    {
        Stars.Add(newStar);
        _totalStars++;
        _currentStars++;
    }

    public void CollectStar()
    {
        _currentStars--;
 
        if (_currentStars == 0)
        {
            PinballCadetMissionManager.IncreaseCollectStars();
            MusicManager.Instance.PlayRainbowRoadActivationSound();
            MissionOverlay.Instance.ShowCurrentGoal(1, GlobalStrings.StarCollectedCompleteText, PinballCadetMissionManager.Instance.GetStarsIcon());
            // E.g. 3 stars: three collections bring the count to 0, then after 3 s all 3 are reset
            // and the count is 3 again.
            Invoke("ResetStars", 3);
        }
    }

    void ResetStars()
    {
        // Resets only the first _totalStars entries, which match the stars added through
        // AddStarToList.
        for (int i = 0; i < _totalStars; i++)
        {
            Stars[i].Reset();
        }

        _currentStars = _totalStars;
    }
}
