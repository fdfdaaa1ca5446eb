/*
 * Login popup: sends the typed credentials to LeaderboardsController with a spinner showing.
 * LoginCallback closes the popup on an empty result or shows the returned message, and cancel
 * aborts the pending attempt.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LogInPopUp : MonoBehaviour {
	//------------------------------------------Fields
	public TMP_InputField UsernameInput;
	public TMP_InputField PasswordInput;
	public GameObject LoadingIndicator;
	public GameObject LogInFailed;
	public TextMeshProUGUI ErrorMessage;

	//------------------------------------------Mono Methods
	public void OnEnable() {
		// Reset each time the popup is shown, so an earlier error or spinner never lingers.
		LoadingIndicator.SetActive(false);
		LogInFailed.SetActive(false);
		ErrorMessage.text = string.Empty;
	}

	//------------------------------------------Events
	public void OnCloseLogInPopUp() {
		MusicManager.Instance.PlayButtonPressedSound();
		PinballCadetMainMenuManager.Instance.CloseLogInPopUp();
	}

	public void OnPressLoginButton() {
		MusicManager.Instance.PlayButtonPressedSound();
		LoadingIndicator.SetActive(true);

		// LoginCallback closes the pop up on success, otherwise shows the error
		LeaderboardsController.Instance.AttemptLogin(UsernameInput.text, PasswordInput.text, LoginCallback);
	}

	public void OnPressCancelButton() {
		MusicManager.Instance.PlayButtonPressedSound();
		// The aborted attempt never calls back, so the spinner and error are cleared here.
		LeaderboardsController.Instance.AbortLogin();
		LoadingIndicator.SetActive(false);
		LogInFailed.SetActive(false);
	}

	//------------------------------------------Public Methods
	public void LoginCallback(string result) {
		// An empty result means the login succeeded.
		if(result.Equals(string.Empty)) {
			OnCloseLogInPopUp();
		} else {
			ErrorMessage.text = result;
			LoadingIndicator.SetActive(false);
			LogInFailed.SetActive(true);
		}
	}

}
