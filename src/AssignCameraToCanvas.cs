using UnityEngine;

public class AssignCameraToCanvas : TrickBehaviour2D
{
    // Use this for initialization
    void Start()
    {
        // Binds the canvas to whichever camera is tagged main when this starts.
        GetComponent<Canvas>().worldCamera = Camera.main;
    }
}
