/*
 * Adds this object to the board state manager's lane light list on Start.
 */
using UnityEngine;

public class LaneLights : TrickBehaviour2D {
	//-------------------------------------
	private void Start() {
		BoardStateManager.Instance.LaneLights.Add(gameObject);
	}
	//-------------------------------------
}
