/*
 * On Start, moves this object's local position to the board settings' TopMachineLocation when a
 * BoardSettings instance exists.
 */
using DG.Tweening;
using UnityEngine;

public class TopMachine : TrickBehaviour2D {
	//---------------------------------------------------------
	private void Start() {
		if (BoardSettings.Instance != null) {
			transform.localPosition = BoardSettings.Instance.TopMachineLocation;
		}
	}
	//---------------------------------------------------------
}
