using UnityEngine;

/// <summary>
/// Runs the animator on its object only while this component is enabled, so switching the
/// component on or off starts or stops the animation (the pulse of a completed mission fill).
/// </summary>
public class AnimatorEnabler : TrickBehaviour2D {
    public override void OnEnable() {
        base.OnEnable();
        animator.enabled = true;
    }

    private void OnDisable() {
        animator.enabled = false;
    }
}
