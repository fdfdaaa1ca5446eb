/*
 * On enable, shows the next scene immediately, then 0.2 seconds later disables the previous scene
 * and camera and enables the next camera.
 */
using UnityEngine;

public class SceneActivator : MonoBehaviour
{
    public GameObject PreviousScene, NextScene, PreviousSceneCamera, NextSceneCamera;

    void OnEnable()
    {
        NextScene.SetActive(true);
        Invoke("SwitchToOtherCamera", 0.2f);
    }
    void SwitchToOtherCamera()
    {
        PreviousSceneCamera.SetActive(false);
        PreviousScene.SetActive(false); 
        NextSceneCamera.SetActive(true);
    }
}
