/*
 * Adds this object to the board state manager's siren list when it starts.
 */
using UnityEngine;

public class Siren : TrickBehaviour2D {
	//-------------------------------------------------
	private void Start() {
		BoardStateManager.Instance.Sirens.Add(gameObject);
	}
	//-------------------------------------------------
}
