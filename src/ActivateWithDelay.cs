/*
 * Switches on the ToActivate object Delay seconds after this component is enabled, by scheduling
 * the private Activate method by name with Invoke.
 */
using UnityEngine;

public class ActivateWithDelay : TrickBehaviour2D {
	//------------------------------------------
	public GameObject ToActivate;
	public float Delay = 1f;
	//------------------------------------------

	//------------------------------------------
	private void OnEnable() {
		Invoke("Activate", Delay);
	}
	//------------------------------------------

	//------------------------------------------
	private void Activate() {
		ToActivate.SetActive(true);
	}
	//------------------------------------------

}
