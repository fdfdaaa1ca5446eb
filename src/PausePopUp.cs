using UnityEngine;

/// <summary>
/// Has no behaviour of its own.
/// </summary>
public class PausePopUp : TrickBehaviour2D
{
	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}
}
