using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

/// <summary>
/// A group of coins on the board. The coins (put under it by their CoinSpawnPoints) appear one
/// after another when the level starts; once the ball has collected every one of them the whole
/// group comes back RespawnDelay seconds later.
/// </summary>
public class CurrencyBlock : TrickBehaviour2D {
    [Tooltip("Seconds between one coin of the group appearing and the next")]
    public float CoinAppearInterval = .1f;
    [Tooltip("Seconds after the last coin is collected before the group appears again")]
    public float RespawnDelay = 10f;

    private Coin2d[] _coins;
    private bool _isRespawning;

    /// <summary>
    /// Start, not Awake: the coins are created and moved under this block by the spawn points'
    /// Awake.
    /// </summary>
    private void Start() {
        _coins = GetComponentsInChildren<Coin2d>();
        _isRespawning = false;

        for (int i = 0; i < _coins.Length; i++)
            _coins[i].Manager = this;

        ShowCoins();
    }

    /// <summary>
    /// Called by each coin as it is collected; the last one starts the respawn.
    /// </summary>
    public void CheckIfGroupIsFinished() {
        if (_isRespawning)
            return;

        for (int i = 0; i < _coins.Length; i++) {
            if (_coins[i] != null && !_coins[i].isCollected)
                return;
        }

        _isRespawning = true;
        _coroutineHandles.Add(Timing.RunCoroutine(_RespawnIn(RespawnDelay)));
    }

    private IEnumerator<float> _RespawnIn(float delay) {
        yield return Timing.WaitForSeconds(delay);

        ShowCoins();
        _isRespawning = false;
    }

    /// <summary>
    /// A collected coin was handed back to the pool, so it is taken out again, under this block.
    /// </summary>
    private void ShowCoins() {
        for (int i = 0; i < _coins.Length; i++) {
            var coin = _coins[i];
            if (coin == null)
                continue;

            coin.transform.SetParent(transform);
            coin.gameObject.SetActive(true);
            coin.Initialize(i * CoinAppearInterval);
        }
    }
}
