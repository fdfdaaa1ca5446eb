/*
 * Turns on the assigned scene activator object, then deactivates the object this component sits
 * on.
 */
using UnityEngine;

public class EnableSceneActivator : MonoBehaviour 
{
    public GameObject SceneActivatorGameObject;
    public void EnableSceneActivatorGameObject()
    {
        SceneActivatorGameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
