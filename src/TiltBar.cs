/*
 * Tracks whether tilt is ready again. UseTilt clears the flag and uses DOTween to move a value
 * from 0 to 1 over TiltReadyTime, and the flag turns on when that value reaches 1. Instance points
 * at the most recently awakened bar.
 */
using DG.Tweening;
using UnityEngine;

public class TiltBar : TrickBehaviour2D
{
    public static TiltBar Instance;

    private bool _tiltReady;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    private void Start()
    {
        UseTilt();
    }

    public void UseTilt()
    {
        _tiltReady = false;
        LoadBar();
    }

    public bool IsTiltReady()
    {
        return _tiltReady;
    }

    private void LoadBar()
    {
        float valueToTween = 0;
        var rampValueTo = 1;
        DOTween.To(() => valueToTween, x => valueToTween = x, rampValueTo, GlobalDeclarations.TiltReadyTime).OnUpdate(() => { TweenOnUpdateCallBack(valueToTween); });
    }

    private void TweenOnUpdateCallBack(float newValue)
    {
        if (newValue >= 1)
        {
            _tiltReady = true;
        }
    }
}
