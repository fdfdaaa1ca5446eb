/*
 * Implements a multi-hit block that scores, knocks the ball away and breaks when its Life runs
 * out. Awake builds a child sprite renderer at 0.8 scale, drawn one order above the block's own
 * sprite, as a damage overlay. Each ball collision plays a sound, adds and shows the score,
 * brightens the grid, calls SleepThread(40) and takes one life. It then replaces the ball's
 * velocity with a clamped impulse. At zero life, pooled shards are placed at the contact and the
 * block is destroyed; otherwise the block and overlay sprites switch to the entries for the
 * remaining life.
 */
using DG.Tweening;
using UnityEngine;

public class InteractableBlock : TrickBehaviour2D {
	//***********************************************
	public int Life = 1;
	public GlobalDeclarations.BlockShardsColor ExplodeShardsColor;
	private SpriteRenderer _damageRenderer;
	//***********************************************

	//--------------------------------------------------------
	public override void Awake() {
		base.Awake();
		var damageGO = new GameObject();
		damageGO.transform.parent = transform;
		damageGO.transform.localPosition = Vector3.zero;
		damageGO.transform.rotation = Quaternion.identity;
		damageGO.transform.localScale = Vector3.one * 0.8f;
		_damageRenderer = damageGO.AddComponent<SpriteRenderer>();
		_damageRenderer.sortingOrder = spriteRenderer.sortingOrder + 1;
	}
	//--------------------------------------------------------

	//--------------------------------------------------------
	private void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.CompareTag("BALL")) {
			MusicManager.Instance.PlayBlockHitSound();
			var contactPoint = collision.contacts[0];
			ScoreManager.Instance.AddScore(GlobalDeclarations.InteractiveBlockScore * Ball2d.GlobalScoreMultiplier);
			ScoreManager.Instance.ShowScore(GlobalDeclarations.InteractiveBlockScore * Ball2d.GlobalScoreMultiplier, contactPoint.point);
			BoardStateManager.Instance.TurnUpGridLight();
			GameLogic2d.Instance.SleepThread(40);
			Life--;
			var forceDirection = (-1f) * contactPoint.normal;
			// The extra push goes toward the side the ball hit, so a contact right of the block
			// centre adds 0.2 to x before the per-axis scale.
			var moreSideWaysForce = 0.2f;
			if (contactPoint.point.x > transform.position.x) {
				forceDirection.x += moreSideWaysForce;
			}
			else {
				forceDirection.x -= moreSideWaysForce;
			}
			forceDirection = Vector3.Scale(forceDirection, GlobalDeclarations.InteractiveBlockForceDirectionVector);
			var forceVector = forceDirection;
			// Only y is clamped, between the downward and upward limits; with an upward limit of
			// 5, a y of 8 becomes 5.
			if (forceVector.y > GlobalDeclarations.InteractiveBlockMaxUpwardsForce) {
				forceVector.y = GlobalDeclarations.InteractiveBlockMaxUpwardsForce;
			}
			else if (forceVector.y < GlobalDeclarations.InteractiveBlockMaxDownwardsForce) {
				forceVector.y = GlobalDeclarations.InteractiveBlockMaxDownwardsForce;
			}
			// Velocity is zeroed first, so the ball's new motion comes from the impulse alone.
			collision.rigidbody.velocity = Vector3.zero;
			collision.rigidbody.AddForce(forceVector, ForceMode2D.Impulse);
			if (Life <= 0) {
				// The integer value of ExplodeShardsColor selects which pooled shard effect is
				// used.
				var blockShards = TrickPoolManager.Instance.GetBlockShardsByRemainingLife((int)ExplodeShardsColor);
				blockShards.transform.position = contactPoint.point;
				blockShards.transform.rotation *= Quaternion.FromToRotation(Vector3.left, (Vector3)contactPoint.point - transform.position);
				Destroy(gameObject);
			}
			else {
				// With Life 2 left, both sprite arrays are read at index 1, so each needs at least
				// the starting Life minus one entries.
				spriteRenderer.sprite = PrefabManager.Instance.BlockSprites[Life-1];
				_damageRenderer.sprite = PrefabManager.Instance.BlockDamageSprites[Life-1];
			}
		}
	}
	//--------------------------------------------------------

}
