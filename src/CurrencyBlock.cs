using UnityEngine;

/// <summary>
/// A group of coins on the board. The coins (put under it by their CoinSpawnPoints) appear one
/// after another when the level starts. Each collected coin goes back to the pool for good; when
/// the last one of the group is collected the mission state is brought up to date at once, so a
/// "Collect all the coins" objective completes with that coin.
/// </summary>
public class CurrencyBlock : TrickBehaviour2D {
    [Tooltip("Seconds between one coin of the group appearing and the next")]
    public float CoinAppearInterval = .1f;

    private Coin2d[] _coins;
    private bool _isFinished;

    /// <summary>
    /// Start, not Awake: the coins are created and moved under this block by the spawn points'
    /// Awake.
    /// </summary>
    private void Start() {
        _coins = GetComponentsInChildren<Coin2d>();
        _isFinished = false;

        for (int i = 0; i < _coins.Length; i++) {
            _coins[i].Manager = this;
            _coins[i].Initialize(i * CoinAppearInterval);
        }
    }

    /// <summary>
    /// Called by each coin as it is collected.
    /// </summary>
    public void CheckIfGroupIsFinished() {
        if (_isFinished)
            return;

        for (int i = 0; i < _coins.Length; i++) {
            if (_coins[i] != null && !_coins[i].isCollected)
                return;
        }

        _isFinished = true;
        MissionSystem.SetGoalState(false);
    }
}
