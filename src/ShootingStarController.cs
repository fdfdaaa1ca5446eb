/*
 * Spawns shooting stars at random child spawn points, one at a time. Awake collects the direct
 * children as spawn points, and Start schedules the first launch. Each launch then schedules the
 * next one after a new random delay between MinShootingStarDelay and MaxShootingStarDelay.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ShootingStarController : TrickBehaviour2D
{
    public GameObject ShootingStarTemplate;
    public float MinShootingStarDelay;
    public float MaxShootingStarDelay;

    private GameObject _currentSpawnPoint;
    private List<GameObject> _spawnPoints;


    public override void Awake()
    {
        base.Awake();

        _spawnPoints = new List<GameObject>();
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
            _spawnPoints.Add(transform.GetChild(i).gameObject);
    }

    void Start ()
	{
        Invoke(nameof(LaunchShootingStar), Random.Range(MinShootingStarDelay, MaxShootingStarDelay));
    }

    void LaunchShootingStar()
    {
        GameObject nextSpawnPoint = _currentSpawnPoint;

        // Rerolls until it picks a point other than the last one, so no two stars in a row share a
        // point; the first launch accepts any point because _currentSpawnPoint starts null.
        while (nextSpawnPoint == _currentSpawnPoint)
            nextSpawnPoint = _spawnPoints[Random.Range(0, _spawnPoints.Count)];

        _currentSpawnPoint = nextSpawnPoint;

        var shootingStar = Instantiate(ShootingStarTemplate);
        // Zero local position and unit local scale make the star take the spawn point's position
        // and scale.
        shootingStar.transform.SetParent(_currentSpawnPoint.transform);
        shootingStar.transform.localPosition = Vector3.zero;
        shootingStar.transform.localScale = Vector3.one;
        shootingStar.SetActive(true);

        Invoke(nameof(LaunchShootingStar), Random.Range(MinShootingStarDelay, MaxShootingStarDelay));
    }
}
