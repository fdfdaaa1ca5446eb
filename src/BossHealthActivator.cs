/*
 * Destroys its own GameObject at start unless the current level is 11.
 */
using UnityEngine;

public class BossHealthActivator : TrickBehaviour2D
{
    // Use this for initialization
    void Start ()
    {
	    if (SceneLevelManager.Instance.GetCurrentLevel() != 11)
	    {
	        Destroy(gameObject);
	    }
	}
}
