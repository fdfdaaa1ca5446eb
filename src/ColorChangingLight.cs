/*
 * Registers the light with BoardStateManager and, each time it is enabled, restarts the clip
 * indexed by the board's base state.
 */
using UnityEngine;
using DG.Tweening;

public class ColorChangingLight : TrickBehaviour2D
{
    void Start()
    {
        BoardStateManager.Instance.ColorChangingLights.Add(gameObject);
    }

    void OnEnable()
    {
        animator.Play(animator.runtimeAnimatorController.animationClips[BoardStateManager.Instance.GetBaseState()].name, 0, 0);
    }
}
