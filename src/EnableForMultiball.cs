using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script is attached to EnableForMultiball Prefab
/// </summary>
public class EnableForMultiball : TrickBehaviour2D
{
    public static EnableForMultiball Instance;
    public List<GameObject> GameObjects;
    [HideInInspector]
    public List<FlipperVicinity> FlipperVicinities;

    public override void Awake()
    {
        base.Awake();
        Instance = this;

        if (GameObjects == null)
            GameObjects = new List<GameObject>();

        // Always starts empty; vicinities add themselves in their Start.
        FlipperVicinities = new List<FlipperVicinity>();
    }

    /// <summary>
    /// Disables all objects attached
    /// </summary>
    public void DisableObjects()
    {
        for (int i = 0; i < GameObjects.Count; i++)
            GameObjects[i].SetActive(false);
    }

    /// <summary>
    /// Enables all objects attached
    /// </summary>
    public void EnableObjects()
    {
        // Vicinities are also forced fully active, so their zones stop hiding flippers and
        // objects.
        for (int i = 0; i < GameObjects.Count; i++)
            GameObjects[i].SetActive(true);

        for (int i = 0; i < FlipperVicinities.Count; i++)
            FlipperVicinities[i].SetAllActive();
    }
}
