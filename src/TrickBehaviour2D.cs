using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

/// <summary>
/// Base of the game's scripts: caches the components of its own GameObject that the scripts use most,
/// and keeps the MEC coroutines a script starts so they stop with it.
/// </summary>
public class TrickBehaviour2D : MonoBehaviour
{
    private Animator _animator;
    private SpriteRenderer _spriteRenderer;
    private Rigidbody2D _rigidbody2D;
    private Collider2D _collider2D;

    // MEC handles started by the script; StopMyCoroutines and OnDestroy kill them.
    protected List<CoroutineHandle> _coroutineHandles = new List<CoroutineHandle>();

    public Animator animator { get { if (_animator == null) _animator = GetComponent<Animator>(); return _animator; } set { _animator = value; } }
    public SpriteRenderer spriteRenderer { get { if (_spriteRenderer == null) _spriteRenderer = GetComponent<SpriteRenderer>(); return _spriteRenderer; } set { _spriteRenderer = value; } }
    public Rigidbody2D rigidbody2D { get { if (_rigidbody2D == null) _rigidbody2D = GetComponent<Rigidbody2D>(); return _rigidbody2D; } set { _rigidbody2D = value; } }
    public Collider2D collider2D { get { if (_collider2D == null) _collider2D = GetComponent<Collider2D>(); return _collider2D; } set { _collider2D = value; } }

    public virtual void Awake()
    {
        _animator = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _collider2D = GetComponent<Collider2D>();
    }

    public virtual void OnEnable()
    {
    }

    public void StopMyCoroutines()
    {
        foreach (CoroutineHandle handle in _coroutineHandles)
        {
            Timing.KillCoroutines(handle);
        }
        _coroutineHandles.Clear();
    }

    public virtual void OnDestroy()
    {
        StopMyCoroutines();
    }
}
