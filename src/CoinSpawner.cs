/*
 * While enabled, spawns a CoinPrefab copy every 0.05 seconds at this object's position, shifted
 * sideways by a random amount within plus or minus XDelta; disabling stops the repeat.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class CoinSpawner : TrickBehaviour2D {
	//******************************************
	public GameObject CoinPrefab;
	public float XDelta;
	//******************************************

	//------------------------------------------
	private void SpawnCoin() {
		// The float overload of Random.Range includes both ends, so with XDelta 2 the offset lies
		// anywhere from -2 to 2.
		var realXDelta = Random.Range(-XDelta, XDelta);
		var coinPosition = transform.position;
		coinPosition.x += realXDelta;
		var go = Instantiate(CoinPrefab, coinPosition, Quaternion.identity);
	}
	//------------------------------------------
	
	//------------------------------------------
	private void OnEnable() {
		// Cancelling first keeps a repeated enable from stacking a second repeating schedule on
		// top of the first.
		CancelInvoke("SpawnCoin");
		InvokeRepeating("SpawnCoin", 0, 0.05f);
	}
	//------------------------------------------

	//------------------------------------------
	private void OnDisable() {
		CancelInvoke("SpawnCoin");
	}
	//------------------------------------------

}
