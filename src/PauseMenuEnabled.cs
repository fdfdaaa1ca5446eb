using UnityEngine;
using UnityEngine.UI;

public class PauseMenuEnabled : TrickBehaviour2D
{
	public static bool IsPauseMenuEnabled;

	private Button _pauseButton;
	
	
	// Use this for initialization
	void Start () {
		_pauseButton = GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame so the button follows the static flag set elsewhere.
		_pauseButton.interactable = IsPauseMenuEnabled;
	}
}
