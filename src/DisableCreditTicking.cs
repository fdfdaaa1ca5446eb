using UnityEngine;

public class DisableCreditTicking : TrickBehaviour2D
{
    public GameObject TickingObjectsRoot;

    void Start()
    {
        //This controls the ticking of credits in the shop page
        if (MapLevelUIManager.Instance == null)
        {
            // Outside the map scene, when no map UI instance exists, the ticking objects are
            // turned off.
            TickingObjectsRoot.SetActive(false);
        }
    }
}
