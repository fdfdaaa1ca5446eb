/*
 * Handles a ball striking an ice block. A fireball hit zeroes Life, restores the ball's earlier
 * velocity, disables the collider, places a pooled melt effect at the contact and destroys the
 * block after 0.2 seconds. Any other ball hit plays a sound, places pooled shards, adds and shows
 * the score, brightens the grid, calls SleepThread(40), knocks the ball back and takes one life.
 * It then either enables the animator and destroys the block near the end of the first clip, or
 * shows the damage sprite for the remaining life.
 */
using DG.Tweening;
using UnityEngine;

public class IceBlock : TrickBehaviour2D {
	//***********************************************
	public int Life = 1;
	public GlobalDeclarations.BlockShardsColor ExplodeShardsColor;
	private SpriteRenderer _damageRenderer;
	//***********************************************

	//--------------------------------------------------------
	public override void Awake() {
		base.Awake();
	}
	//--------------------------------------------------------

	//--------------------------------------------------------
	private void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.CompareTag("BALL")) {
			var ball2D = collision.gameObject.GetComponent<Ball2d>();
			var isFireballHitting = ball2D.GetBallType().Equals(GlobalDeclarations.PowerUps.FireBall);
			var contactPoint = collision.contacts[0];
			if (isFireballHitting) {
				Life = 0;
				ball2D.RestorePreviousVelocity();
				var clip = animator.runtimeAnimatorController.animationClips[0];
				collider2D.enabled = false;
				var meltAnim = TrickPoolManager.Instance.GetIceBlockMelt();
				meltAnim.transform.position = contactPoint.point;
				// Using *= rotates relative to the pooled object's current rotation, turning its
				// left axis toward the line from the block centre to the contact.
				meltAnim.transform.rotation *= Quaternion.FromToRotation(Vector3.left, (Vector3)contactPoint.point - transform.position);
 				Destroy(gameObject,0.2f);
			} else {
				MusicManager.Instance.PlayIceBreakingSound();
				var iceShards = TrickPoolManager.Instance.GetIceBlockShards();
				iceShards.transform.position = contactPoint.point;
				iceShards.transform.rotation *= Quaternion.FromToRotation(Vector3.left, (Vector3)contactPoint.point - transform.position);
				ScoreManager.Instance.AddScore(GlobalDeclarations.InteractiveBlockScore * Ball2d.GlobalScoreMultiplier);
				ScoreManager.Instance.ShowScore(GlobalDeclarations.InteractiveBlockScore * Ball2d.GlobalScoreMultiplier, contactPoint.point);
				BoardStateManager.Instance.TurnUpGridLight();
				GameLogic2d.Instance.SleepThread(40);
				Life--;
				// The reversed normal is scaled per axis; with a normal of (0, 1) and a scale
				// vector of (2, 3), the impulse is (0, -3).
				var forceDirection = (-1f) * contactPoint.normal;
				forceDirection = Vector3.Scale(forceDirection, GlobalDeclarations.IceBlockForceDirectionVector);
				collision.rigidbody.AddForce(forceDirection, ForceMode2D.Impulse);
				if (Life <= 0) {
					var clip = animator.runtimeAnimatorController.animationClips[0];
					animator.enabled = true;
					// The block is removed at 95% of the first clip's length, so a 1 s clip
					// destroys it after 0.95 s.
					Destroy(gameObject,clip.length * 0.95f);
				} else {
					// The index is Life - 1, so a block starting at Life 3 shows entry 1 after its
					// first hit and entry 0 after its second.
					spriteRenderer.sprite = PrefabManager.Instance.IceDamageSprites[Life - 1];
				}
			}
		}
	}
	//--------------------------------------------------------

}
