/*
 * Cycles the material's four gradient colors through GradientColors without end. Each DOTween
 * tween goes from one entry to the next, and its completion starts the following tween.
 */
using DG.Tweening;
using UnityEngine;

public class BackgroundGradient : TrickBehaviour2D
{
    public float ColorDuration = 2f;
    public Color[] GradientColors;

    private int _currentColor;
    private Material _material;

    void Start()
    {
        _currentColor = 0;
        _material = GetComponent<Renderer>().material;

        DoColorLerp();
    }

    private void DoColorLerp()
    {
        var fromIndex = _currentColor;
        // Wraps to the first entry after the last: with three colors, index 2 moves on to 0.
        _currentColor = _currentColor >= GradientColors.Length - 1 ? 0 : _currentColor + 1;

        var fromColor = GradientColors[fromIndex];
        var toColor = GradientColors[_currentColor];

        DOTween.To(() => fromColor, x => fromColor = x, toColor, ColorDuration)
            .OnUpdate(() => UpdateColor(fromColor))
            .OnComplete(DoColorLerp);
    }

    private void UpdateColor(Color newColor)
    {
        // Multiplying scales alpha too, so it is reset to opaque; (1, 0.5, 0, 1) becomes (0.3,
        // 0.15, 0, 1).
        Color secondaryColor = newColor * 0.3f;
        secondaryColor.a = 1f;

        _material.SetColor("_Color1", newColor);
        _material.SetColor("_Color2", newColor);
        _material.SetColor("_Color3", secondaryColor);
        _material.SetColor("_Color4", secondaryColor);
    }
}
