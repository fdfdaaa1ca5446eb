/*
 * Cycles a sprite's color through ColorsInTransition in order, one step each time more than
 * BlinkingCooldown seconds have passed, wrapping from the last color back to the first.
 */
using UnityEngine;
using System;

public class BlinkingHalo : TrickBehaviour2D {
    
    [Tooltip("Define If This Ball Is Inside The Game")]
    public bool IsAlive;

    [Tooltip("Caching Transform")]
    public Transform _tr;
    public float BlinkingCooldown = 1f;

    [Tooltip("The piece will change to each of these colors before disappearing")]
    public Color[] ColorsInTransition;

    private SpriteRenderer _spriteRenderer;
    private int _currentColor;
    private float _cooldownElapsed;

    public override void Awake()
    {
        base.Awake();

        _currentColor = 0;
        _tr = GetComponent<Transform>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _spriteRenderer.color = ColorsInTransition[_currentColor];
    }
    
    void Update()
    {
        _cooldownElapsed += Time.deltaTime;

        if (_cooldownElapsed <= BlinkingCooldown)
            return;

        // With three colors the index runs 0, 1, 2, 0; an empty array makes Awake's first lookup
        // throw.
        _currentColor = (_currentColor.Equals(ColorsInTransition.Length - 1)) ? 0 : _currentColor + 1;
        _spriteRenderer.color = ColorsInTransition[_currentColor];
        _cooldownElapsed = 0;
    }
}
