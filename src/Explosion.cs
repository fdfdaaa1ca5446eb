/*
 * Pooled sprite explosion: on enable it fades toward 0.7 alpha over its animation time, then
 * returns itself to the pool. Awake caches the Animator's first clip and scales its length, so
 * Init must run before Enable can use that time.
 */
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class EnemySplatterConfig
{
    public GlobalDeclarations.InvaderType EnemyType;
    public Sprite[] Splatters;
}

public class Explosion : TrickBehaviour2D
{
    public float ExplosionLengthMultiplier;
    private Animator _explosionAnimation;
    private string _explosionAnimationName;
    private float _animationTime;
    private int? _sortingOrder;

    public override void Awake()
    {
        base.Awake();
        Init();
    }

    private void OnEnable()
    {
        Enable();
    }

    public virtual void Init()
    {
        _explosionAnimation = GetComponent<Animator>();
        _explosionAnimationName = _explosionAnimation.runtimeAnimatorController.animationClips[0].name;
        // Fade and despawn time; e.g. a 0.5 s first clip with ExplosionLengthMultiplier 2 gives 1
        // s.
        _animationTime = _explosionAnimation.runtimeAnimatorController.animationClips[0].length * ExplosionLengthMultiplier;
    }

    public virtual void Enable()
    {
        var newColor = spriteRenderer.color;
        newColor.a = 0.7f;
        spriteRenderer.DOColor(newColor, _animationTime);
        // Runs once the fade ends; DisableIn hands the object back to the pool with no extra
        // delay.
        Invoke("DisableIn", _animationTime);
    }

    public virtual void SetColor(Color color)
    {
        spriteRenderer.color = color;
        // One below the order it had when first colored, however often a pooled explosion is reused.
        _sortingOrder = _sortingOrder ?? spriteRenderer.sortingOrder;
        spriteRenderer.sortingOrder = _sortingOrder.Value - 1;
    }

    protected void DisableIn()
    {
        TrickPoolManager.Instance.DespawnPooledObject(this.transform, 0f);
    }
}
