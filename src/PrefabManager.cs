/*
 * Exposes shared sprite tables through a static Instance set in Awake: rock damage sprites, normal
 * and special ball textures, and block, block damage and ice damage sprites.
 */
using UnityEngine;

public class PrefabManager : TrickBehaviour2D {
    public static PrefabManager Instance;

    [Header("Miscellaneous:")] public Sprite[] RockDamageSprites;

    [Header("Ball Textures:")] 
    public Sprite[] NormalBallTextures;
    public Sprite FireBallTexture;
    public Sprite IceBallTexture;
    public Sprite SonicBallTexture;
    public Sprite HolyBallTexture;

    [Header("Interactive Blocks:")] 
    [Tooltip("Index matches block Life")]
    public Sprite[] BlockSprites;
    [Tooltip("Index matches block Life")]
    public Sprite[] BlockDamageSprites;
    [Tooltip("Index matches block Life")]
    public Sprite[] IceDamageSprites;

    /// <summary>
    /// Later Awake calls overwrite Instance, so the most recently awakened object is the one other
    /// code reads.
    /// </summary>
    public override void Awake () 
    {
        base.Awake();
        Instance = this;
    }
}
