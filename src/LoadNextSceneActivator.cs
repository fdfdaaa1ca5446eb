/*
 * When enabled, activates the next scene loader object unless it is already active itself.
 */
using UnityEngine;

public class LoadNextSceneActivator : MonoBehaviour
{
        public GameObject NextSceneLoader;
	
	void OnEnable ()
	{
            if(!NextSceneLoader.activeSelf)
            {
                NextSceneLoader.SetActive(true);
            }
	}
}
