/*
 * Publishes, as a static Instance, sprite arrays that store scripts index by casting
 * StoreFramesIndexColors values.
 */
using UnityEngine;

public class StoreIcons : TrickBehaviour2D
{
    public static StoreIcons Instance;
    public Sprite[] StoreIconsSprites;
    public Sprite[] StoreVerticalFrames;
    public Sprite[] StoreHorizontalFrames;

    public override void Awake()
    {
        base.Awake();

        Instance = this;
    }
}
