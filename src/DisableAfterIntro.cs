using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script is attached to DisableObjectsOnIntro Prefab to disable objects after the intro.
/// </summary>
public class DisableAfterIntro : TrickBehaviour2D
{
    public static DisableAfterIntro Instance;
    public List<GameObject> GameObjectsToDisable;

    public override void Awake()
    {
        base.Awake();
        // The last instance to wake becomes the shared one; only one should exist per scene.
        Instance = this;

        if (GameObjectsToDisable == null)
            GameObjectsToDisable = new List<GameObject>();
    }

    public void DisableObjects()
    {
        for (int i = 0; i < GameObjectsToDisable.Count; i++)
        {
            // The objects are destroyed, not just disabled, so this can only run once.
            Destroy(GameObjectsToDisable[i]);
        }
    }
}
