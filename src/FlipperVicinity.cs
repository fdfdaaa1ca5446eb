/*
 * A trigger zone that counts the balls inside it. Outside multiball, it wakes its flippers and
 * scenery when a ball enters and puts them back to sleep when the last ball leaves. On entry it
 * marks AffectedFlippers as having balls nearby, enables the listed colliders and renderers, and
 * deactivates GameObjectsToDisable after ObjectDeactivationDelay; the last exit reverses all four.
 * Start marks each flipper IsVicinityEnabled, so its FlipUp follows the zone, and registers the
 * zone with EnableForMultiball, whose EnableObjects calls SetAllActive.
 */
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;

/// <summary>
/// Attached to FlipperVicinity prefab
/// </summary>
public class FlipperVicinity : TrickBehaviour2D
{
    public List<Flipper2d> AffectedFlippers;
    public List<SpriteRenderer> RenderersToDisable;
    public List<Collider2D> CollidersToDisable;
    public List<GameObject> GameObjectsToDisable;
    public float ObjectDeactivationDelay;

    List<GameObject> BallsInVicinity;

    public override void Awake()
    {
        base.Awake();

        if (RenderersToDisable == null)
            RenderersToDisable = new List<SpriteRenderer>();

        if (CollidersToDisable == null)
            CollidersToDisable = new List<Collider2D>();

        if (GameObjectsToDisable == null)
            GameObjectsToDisable = new List<GameObject>();

        BallsInVicinity = new List<GameObject>();
    }

    void Start()
    {
        InitFlippers();
        EnableForMultiball.Instance.FlipperVicinities.Add(this);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("BALL"))
        {
            // Balls are tracked even during multiball; only the state changes below are skipped.
            BallsInVicinity.Add(collider.gameObject);

            if (BallGenerator2d.Instance.IsMultiBall)
                return;

            SetFlipperState(true);
            SetCollidersState(true);
            SetSpriteRenderersState(true);
            SetGameObjectsState(false);
        }
    }
 

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.CompareTag("BALL"))
        {
            BallsInVicinity.Remove(collider.gameObject);

            if (BallGenerator2d.Instance.IsMultiBall)
                return;

            // Everything is switched off only when the list is empty; if two balls are inside and
            // one leaves, everything stays on.
            if (BallsInVicinity.Count.Equals(0))
            {
                SetFlipperState(false);
                SetCollidersState(false);
                SetSpriteRenderersState(false);
                SetGameObjectsState(true);
            }
        }
    }

    /// <summary>
    /// The collider, renderer and object setters each return early while IsMultiBall is true, so
    /// during multiball this call changes only the flippers' nearby flag.
    /// </summary>
    public void SetAllActive()
    {
        SetFlipperState(true);
        SetCollidersState(true);
        SetSpriteRenderersState(true);
        SetGameObjectsState(true);
    }

    void InitFlippers()
    {
        // Without this flag a flipper ignores the zone and flips on every press.
        for (int i = 0; i < AffectedFlippers.Count; i++)
        {
            AffectedFlippers[i].IsVicinityEnabled = true;
        }
    }

    void SetFlipperState(bool state)
    {
        for (int i = 0; i < AffectedFlippers.Count; i++)
        {
            AffectedFlippers[i].SetBallsInVicinity(state);
        }
    }

    void SetCollidersState(bool state)
    {
        if (BallGenerator2d.Instance.IsMultiBall) return;

        for (int i = 0; i < CollidersToDisable.Count; i++)
        {
            CollidersToDisable[i].enabled = state;
        }
    }

    void SetSpriteRenderersState(bool state)
    {
        if (BallGenerator2d.Instance.IsMultiBall) return;

        for (int i = 0; i < RenderersToDisable.Count; i++)
        {
            RenderersToDisable[i].enabled = state;
        }
    }

    void SetGameObjectsState(bool state)
    {
        if (BallGenerator2d.Instance.IsMultiBall) return;

        StopMyCoroutines();
        // Each call stops earlier runs through StopMyCoroutines before starting a new one, so only
        // the latest enter or exit schedules object changes.
        _coroutineHandles.Add(Timing.RunCoroutine(_SetGameObjectsStateInternal(state, ObjectDeactivationDelay)));
    }

    IEnumerator<float> _SetGameObjectsStateInternal(bool state, float ObjectDeactivationDelay)
    {
        // Only deactivation, which happens on entry, waits ObjectDeactivationDelay; reactivation
        // on the last exit is immediate.
        if (!state && ObjectDeactivationDelay > 0)
            yield return Timing.WaitForSeconds(ObjectDeactivationDelay);

        for (int i = 0; i < GameObjectsToDisable.Count; i++)
        {
            // Destroyed or unassigned entries are skipped.
            if (GameObjectsToDisable[i] == null) continue;

            GameObjectsToDisable[i].SetActive(state);
        }
    }
}
