using UnityEngine;

/// <summary>
/// The ball's texture, seen through a round mask: Ball2d scrolls it with AddOffset as the ball
/// moves so the ball looks like it rolls. The offset wraps into 0 to 1 on each axis.
/// </summary>
public class MaskedSpriteOffset : TrickBehaviour2D {
    private Material _material;
    private Vector2 _offset;

    public override void Awake() {
        base.Awake();
        _material = GetComponent<Renderer>().material;
        _offset = _material.GetTextureOffset("_MainTex");
    }

    public void AddOffset(float x, float y) {
        _offset.x = Mathf.Repeat(_offset.x + x, 1);
        _offset.y = Mathf.Repeat(_offset.y + y, 1);
        _material.SetTextureOffset("_MainTex", _offset);
    }
}
