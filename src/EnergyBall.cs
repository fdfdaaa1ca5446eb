using DG.Tweening;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An energy orb on the board for the energy mission. It registers with PinballCadetMissionManager,
/// is collected when the ball touches it, and the manager brings collected orbs back with
/// Initialize once enough of them were collected, coloured for the new energy level.
/// </summary>
public class EnergyBall : TrickBehaviour2D {
    /// <summary>
    /// Set on pickup and cleared by Initialize; while true, further ball hits are ignored.
    /// </summary>
    [HideInInspector]
    public bool isCollected;

    private Vector3 _initialScale;

    public override void Awake() {
        base.Awake();
        _initialScale = transform.localScale;
    }

    private void Start() {
        PinballCadetMissionManager.Instance.AddEnergyBall(this);
        Initialize(0f, PinballCadetMissionManager.CurrentBallLevel);
    }

    /// <summary>
    /// Shows the orb again after delay seconds, coloured for the given energy level (level 1 uses
    /// the first of the manager's EnergyBallColors, wrapping when the level passes the last).
    /// </summary>
    public void Initialize(float delay, int level) {
        StopMyCoroutines();
        transform.DOKill();
        isCollected = false;

        var colors = PinballCadetMissionManager.Instance.EnergyBallColors;
        if (colors != null && colors.Length > 0 && spriteRenderer != null)
            spriteRenderer.color = colors[Mathf.Max(0, level - 1) % colors.Length];

        // Hidden and not collectable until it has appeared.
        collider2D.enabled = false;
        transform.localScale = Vector3.zero;

        _coroutineHandles.Add(Timing.RunCoroutine(_AppearIn(delay)));
    }

    private IEnumerator<float> _AppearIn(float delay) {
        yield return Timing.WaitForSeconds(delay);

        transform.DOScale(_initialScale, .5f);
        collider2D.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D collider) {
        if (isCollected || !collider.CompareTag("BALL"))
            return;

        isCollected = true;
        collider2D.enabled = false;

        MusicManager.Instance.PlayGrabEnergySound();

        var effect = TrickPoolManager.Instance.GetGrabStarEffect();
        effect.transform.position = transform.position;

        // Counted before the orb hides, so the manager's reset sees it as collected.
        PinballCadetMissionManager.Instance.CollectEnergyBall();
        PinballCadetMissionManager.IncreaseTotalEnergy(1);

        gameObject.SetActive(false);
    }
}
