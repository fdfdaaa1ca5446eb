/*
 * Flashes a sprite each time the object is enabled, fading its color from BlinkInitialColor to
 * BlinkEndColor over Duration, then deactivates its own GameObject. Re-enabling in the middle of a
 * blink cancels the running coroutine and tween and starts over.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CameraBlink : TrickBehaviour2D
{
    private SpriteRenderer _blinkSprite;
    private Sprite _originalSprite;

    [HideInInspector]
    public float Duration;
    [HideInInspector]
    public Sprite BlinkSprite;
    public Color BlinkInitialColor;
    public Color BlinkEndColor;

    public override void Awake()
    {
        base.Awake();
        _blinkSprite = GetComponent<SpriteRenderer>();
        _originalSprite = _blinkSprite.sprite;
    }

    private void OnEnable()
    {
        // The coroutine is started and stopped by name, because this string overload can only stop
        // coroutines started by name.
        StopCoroutine("BlinkAndHide");
        transform.DOKill();

        // Falls back to the sprite found at Awake when no BlinkSprite is set.
        _blinkSprite.sprite = BlinkSprite != null ? BlinkSprite : _originalSprite;
        _blinkSprite.color = BlinkInitialColor;
        StartCoroutine("BlinkAndHide");
    }

    private void OnDisable()
    {
        StopCoroutine("BlinkAndHide");
        transform.DOKill();
    }

    private IEnumerator BlinkAndHide()
    {
        Color initialColor = BlinkInitialColor;
        Color endColor = BlinkEndColor;

        // The tween animates a local copy and pushes each value to the sprite; its id is the
        // transform, so the transform's DOKill calls stop it.
        DOTween.To(() => initialColor, x => initialColor = x, endColor, Duration)
            .SetId(transform)
            .OnUpdate(() => UpdateBlink(initialColor));

        yield return new WaitForSeconds(Duration);
        transform.DOKill();
        // Deactivating runs OnDisable, which stops any leftover work.
        this.gameObject.SetActive(false);
    }

    private void UpdateBlink(Color newBlink)
    {
        _blinkSprite.color = newBlink;
    }
}
