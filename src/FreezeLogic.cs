using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

/// <summary>
/// The ice ball's freeze: every IFreezeable on the board registers here, and FreezeEverything
/// freezes them all for FreezeDuration seconds of game time, then thaws them.
/// </summary>
public class FreezeLogic : TrickBehaviour2D {
    public static FreezeLogic Instance;

    private List<IFreezeable> _freezeables;
    private List<IFreezeable> _frozen;
    private CoroutineHandle _unfreezeHandle;

    /// <summary>
    /// Base duration plus the bought ice ball duration upgrades: at upgrade level 1 that is
    /// 15 + 1 x 5 = 20 seconds.
    /// </summary>
    public float FreezeDuration {
        get {
            return GlobalDeclarations.BaseFreezeDuration
                   + InventoryManager.GetDurationUpgradeLevel(GlobalDeclarations.PowerUps.IceBall)
                   * GlobalDeclarations.FreezeBallDurationUpgradePerLevel;
        }
    }

    public override void Awake() {
        base.Awake();
        Instance = this;
        _freezeables = new List<IFreezeable>();
        _frozen = new List<IFreezeable>();
    }

    /// <summary>
    /// Registers every IFreezeable on the given object; registering twice has no effect.
    /// </summary>
    public void RegisterWithFreezeManager(GameObject freezeable) {
        if (freezeable == null)
            return;

        var freezeableComponent = freezeable.GetComponent<IFreezeable>();
        if (freezeableComponent == null || _freezeables.Contains(freezeableComponent))
            return;

        _freezeables.Add(freezeableComponent);
    }

    /// <summary>
    /// Freezes whatever is not frozen yet and starts the thaw countdown again, so another ice ball
    /// hit during a freeze extends it without freezing (and scoring) the same enemies twice.
    /// </summary>
    public void FreezeEverything() {
        RemoveDestroyed();

        for (int i = 0; i < _freezeables.Count; i++) {
            var freezeable = _freezeables[i];
            if (_frozen.Contains(freezeable))
                continue;

            freezeable.Freeze();
            _frozen.Add(freezeable);
        }

        Timing.KillCoroutines(_unfreezeHandle);
        _unfreezeHandle = Timing.RunCoroutine(_UnfreezeIn(FreezeDuration));
        _coroutineHandles.Add(_unfreezeHandle);
    }

    private IEnumerator<float> _UnfreezeIn(float seconds) {
        yield return Timing.WaitForSeconds(seconds);

        RemoveDestroyed();

        for (int i = 0; i < _frozen.Count; i++)
            _frozen[i].Unfreeze();

        _frozen.Clear();
    }

    /// <summary>
    /// Killed enemies are destroyed without unregistering; they compare equal to null then.
    /// </summary>
    private void RemoveDestroyed() {
        _freezeables.RemoveAll(IsDestroyed);
        _frozen.RemoveAll(IsDestroyed);
    }

    private static bool IsDestroyed(IFreezeable freezeable) {
        return freezeable == null || (freezeable as Object) == null;
    }
}
