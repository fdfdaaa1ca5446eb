/*
 * Runs a pooled coin's life cycle. SetInitialValues stores the spawn point's placement, Initialize
 * hides the coin and schedules its delayed reappearance, and contact with an object tagged BALL
 * collects it once. Collection awards currency, spawns coloured particles, flings the coin a
 * random distance while it grows and darkens, notifies its CurrencyBlock and despawns it after
 * half a second.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using MovementEffects;
using UnityEngine;

/// <summary>
/// Logic performed by coins when ball collides with it.
/// </summary>
public class Coin2d : TrickBehaviour2D {
    #region Members

    /// <summary>
    /// Set in Collect and cleared only in Initialize, so a coin pays out once per appearance.
    /// </summary>
    [HideInInspector]
    public bool isCollected;

    /// <summary>
    /// Optional; after each collection it is told to check whether its group is finished.
    /// </summary>
    [HideInInspector]
    public CurrencyBlock Manager;

    private SpriteRenderer _spriteRenderer;

    private SpriteRenderer _shadowRenderer;

    private Vector3 _initialScale;

    private int _originalSortingOrder;

    private Vector3 _originalPosition;

    private int _originalSortingLayer;

    private bool _isRedCoin;

    #endregion Members

    #region Mono

    /// <summary>
    /// Captured values are only defaults that SetInitialValues overwrites; a child named Shadow
    /// with a SpriteRenderer is required.
    /// </summary>
    public override void Awake() {
        base.Awake();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _originalSortingOrder = _spriteRenderer.sortingOrder;
        _originalSortingLayer = _spriteRenderer.sortingLayerID;

        _initialScale = transform.localScale;
        _originalPosition = transform.position;

        _shadowRenderer = transform.Find("Shadow").GetComponent<SpriteRenderer>();
        transform.localScale *= .2f;
    }

    #endregion Mono

    #region Methods

    /*
     * Enables sprite renderer in delay seconds
     */
    public void Initialize(float delay) {
        // Stops tweens and coroutines left from a previous collection so they cannot move or
        // despawn the reused coin.
        transform.DOKill();
        StopAllCoroutines();
        StopMyCoroutines();
        isCollected = false;

        _spriteRenderer.enabled = false;
        _shadowRenderer.enabled = false;

        // Stays off until the reappearance coroutine enables it, so a hidden coin cannot be
        // collected.
        collider2D.enabled = false;

        transform.position = _originalPosition;
        transform.localScale = _initialScale * .2f;

        _coroutineHandles.Add(Timing.RunCoroutine(_EnableSpriteRendererIn(delay)));
    }

    private void OnTriggerEnter2D(Collider2D collider) {
        // Every trigger starts a coroutine, but only the first contact with a BALL-tagged collider
        // does anything.
        _coroutineHandles.Add(Timing.RunCoroutine(_DoTriggerLogic(collider)));
    }

    #endregion Methods

    #region Coroutines

    private IEnumerator<float> _DoTriggerLogic(Collider2D collider) {
        if (!isCollected && collider.CompareTag("BALL")) {
            GameObject collectAnimation = Collect();

            float movementDelay = GlobalDeclarations.CoinTowardsUIDuration;

            // Each axis gets a magnitude between MinCoinDistance and MaxCoinDistance and a random
            // sign; bounds of 1 and 2 could give an offset of (-1.4, 1.8).
            float movementX = Random.Range(GlobalDeclarations.MinCoinDistance, GlobalDeclarations.MaxCoinDistance) *
                              (Random.value < .5 ? 1 : -1);

            float movementY = Random.Range(GlobalDeclarations.MinCoinDistance, GlobalDeclarations.MaxCoinDistance) *
                              (Random.value < .5 ? 1 : -1);

            Vector3 destination = transform.position + new Vector3(movementX, movementY, 0);

            // Set particle parent to the object, add some randomness to movement
            collectAnimation.transform.SetParent(transform);
            collectAnimation.transform.localPosition = Vector3.zero;

            transform.DOMove(destination, movementDelay);
            transform.DOScale(transform.localScale * Random.Range(1.3f, 1.4f), movementDelay);
            spriteRenderer.DOColor(Color.white * .2f, movementDelay);

            // The move, the 30–40% growth and the darkening run for the full duration; after 20%
            // of it, for example 0.2 s of a 1 s flight, the coin switches to the UI sorting order.
            yield return Timing.WaitForSeconds(movementDelay * .2f);

            spriteRenderer.sortingOrder = GlobalDeclarations.CoinTowardsUIOrder;
            spriteRenderer.sortingLayerID = -356320125;

            AnimationsManager.Instance.AnimateCoinsIcon(movementDelay * .3f, transform.position);

            if (Manager != null) {
                Manager.CheckIfGroupIsFinished();
            }
            _coroutineHandles.Add(Timing.RunCoroutine(_DisableIn(.5f)));
        }
    }

    /*
     * Spawn grab coin particle, adjust sortingOrder and persist
     * for a while on coin position
     */
    private GameObject Collect() {
        // Sorted one above the UI coin order so it draws in front of the coin after the coin
        // switches layer.
        GameObject coinTowardsUIGo =
            TrickPoolManager.Instance.GetFlyingCoinEffect(GlobalDeclarations.CoinTowardsUIOrder + 1);

        coinTowardsUIGo.transform.position = transform.position;
        coinTowardsUIGo.transform.rotation = transform.rotation;
        coinTowardsUIGo.ChangeParticleRendererSortingLayer(-356320125);
        coinTowardsUIGo.ChangeParticleRendererColor(_isRedCoin
                                                        ? GlobalDeclarations.RedCoinParticles
                                                        : GlobalDeclarations.YellowCoinParticles, false, false);

        // The burst particle keeps the coin's original sorting, so it stays among the scene
        // sprites.
        GameObject go = TrickPoolManager.Instance.GetCoinCollectParticle(_originalSortingOrder + 1);
        go.transform.position = transform.position;
        go.transform.rotation = transform.rotation;
        go.ChangeParticleRendererSortingLayer(_originalSortingLayer);
        go.ChangeParticleRendererColor(_isRedCoin
                                           ? GlobalDeclarations.RedCoinParticles
                                           : GlobalDeclarations.YellowCoinParticles, false, false);

        // Currency and sound apply only when a HUD exists; the particles spawn regardless.
        if (GameHudController.Instance != null) {
            GameHudController.Instance.AddCoinAmmount(_isRedCoin
                                                          ? GlobalDeclarations.RedCoinValue
                                                          : GlobalDeclarations.BaseCoinValue);
            MusicManager.Instance.PlayGrabCoin();
        }

        isCollected = true;

        return coinTowardsUIGo;
    }

    private IEnumerator<float> _DisableIn(float delay) {
        // The collider goes off immediately so no trigger fires during the wait.
        collider2D.enabled = false;
        yield return Timing.WaitForSeconds(delay);

        _spriteRenderer.enabled = false;
        TrickPoolManager.Instance.DespawnPooledObject(transform, 0f);
    }

    /*
 * After selected delay, koin spawn effect will appear and enable collider and sprite renderer
 */
    private IEnumerator<float> _EnableSpriteRendererIn(float delay) {
        // Measured from Initialize, the coin shows after delay and becomes collectable 1.5 s
        // later; a delay of 0.5 makes it collectable at 2 s, while the 2 s scale tween is still
        // running.
        yield return Timing.WaitForSeconds(delay);

        spriteRenderer.color = Color.white;

        _spriteRenderer.sortingOrder = _originalSortingOrder;
        _spriteRenderer.sortingLayerID = _originalSortingLayer;
        _spriteRenderer.enabled = true;

        _shadowRenderer.sortingLayerID = _originalSortingLayer;
        _shadowRenderer.enabled = true;

        transform.DOScale(_initialScale, 2.0f);

        GameObject appearance = TrickPoolManager.Instance.GetCoinAppearanceParticle(_originalSortingOrder + 1);
        appearance.ChangeParticleRendererColor(_isRedCoin
                                                   ? GlobalDeclarations.RedCoinParticles
                                                   : GlobalDeclarations.YellowCoinParticles, false, false);
        appearance.ChangeParticleRendererSortingLayer(0);

        // Just do particle prefab assigning
        appearance.transform.position = transform.position;
        appearance.transform.rotation = transform.rotation;
        appearance.SetActive(true);

        yield return Timing.WaitForSeconds(1.5f);
        collider2D.enabled = true;
    }

    #endregion Coroutines

    /// <summary>
    /// Overrides the Awake defaults with the spawn point's values; a zero scale keeps the coin
    /// invisible until Initialize sets it to 20%.
    /// </summary>
    public void SetInitialValues(Vector3 initialPosition, int initialSortingOrder, Vector3 initialScale,
                                 int sortingLayerId, bool IsRedCoin) {
        _originalPosition = initialPosition;
        _originalSortingOrder = initialSortingOrder;
        _initialScale = initialScale;
        _originalSortingLayer = sortingLayerId;
        _isRedCoin = IsRedCoin;

        transform.localScale = Vector3.zero;
    }
}
