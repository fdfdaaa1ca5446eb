using UnityEngine;

/// <summary>
/// Disables itself once the pause menu becomes enabled and does not turn itself back on.
/// </summary>
public class PauseArrowEnabled : TrickBehaviour2D {

	// Update is called once per frame
	void Update () {
		if (PauseMenuEnabled.IsPauseMenuEnabled)
		{
			gameObject.SetActive(false);
		}
	}
}
