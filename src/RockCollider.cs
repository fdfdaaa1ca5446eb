/*
 * On a ball hit, places pooled rock pieces and splatter effects at the contact point, each turned
 * toward the reversed contact normal. It then plays the rock sound and calls SleepThread(40).
 */
using System;
using UnityEngine;

public class RockCollider : TrickBehaviour2D {
	//--------------------------------------
	private void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.tag.Equals("BALL")) {
			var contactPoint = collision.contacts[0];
			var rockHitPieces = TrickPoolManager.Instance.GetRockHitPieces();
			rockHitPieces.transform.position = contactPoint.point;
			// Using *= rotates relative to the pooled object's current rotation rather than
			// replacing it.
			rockHitPieces.transform.rotation *= Quaternion.FromToRotation(Vector3.left, -contactPoint.normal);
			var rockHitSplatter = TrickPoolManager.Instance.GetRockHitSplatter();
			rockHitSplatter.transform.position = contactPoint.point;
			rockHitSplatter.transform.rotation *= Quaternion.FromToRotation(Vector3.left, -contactPoint.normal);
			MusicManager.Instance.PlayRockHitSound();
			GameLogic2d.Instance.SleepThread(40);
		}
	}
	//--------------------------------------
}
