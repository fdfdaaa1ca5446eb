/*
 * Base for projectiles that fly a curved path from _initialPosition to a fixed EndPosition or a
 * moving Target, then die through a subclass's _DieIn. Each fixed step adds time and re-places the
 * projectile on a freshly built path, and once the flight is over it starts the death coroutine
 * with the star particle explosion duration.
 */
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public abstract class PlayerProjectile : TrickBehaviour2D
{
    public bool FollowTarget;
    public GameObject Target;
    public Vector3 EndPosition;
    public GameObject ExplosionEffect;

    protected Vector3[] _path;
    protected Vector3 _endPosition;
    protected Vector3 _initialPosition;
    protected float _elapsedTime;

    void FixedUpdate()
    {
        // Inside FixedUpdate Time.deltaTime is the fixed step, so this sums flight time step by
        // step.
        _elapsedTime += Time.deltaTime;
        UpdatePath();
    }

    protected Vector3[] CalculatePath()
    {
        if (FollowTarget)
            _endPosition = Target.transform.position;
        else
            _endPosition = EndPosition;

        Vector3 difference = _endPosition - _initialPosition;
        // The path bows sideways in the x direction of travel, and a zero x difference counts as
        // rightward. E.g. from (0,0) to (-4,4): dirOfX is -1, the quarter point is (-1.5,1) and
        // the midpoint (-2.9,2).
        int dirOfX = difference.x < 0 ? -1 : 1;
        var path = new[]
        {
            _initialPosition,
            _initialPosition + difference * 0.25f + Vector3.right * dirOfX * 0.5f,
            _initialPosition + difference * 0.5f + Vector3.right * dirOfX * 0.9f,
            _initialPosition + difference * 0.75f + Vector3.right * dirOfX * 0.7f,
            _endPosition
        };

        return path;
    }

    public void DestinationReached()
    {
        _coroutineHandles.Add(Timing.RunCoroutine(_DieIn(GlobalDeclarations.StarParticleExplosionDuration)));
    }

    protected abstract IEnumerator<float> _DieIn(float seconds);

    public IEnumerator<float> _SelfDestructionCountdown(float seconds)
    {
        // After the wait it stops if the object is gone; otherwise it starts the same death as
        // reaching the destination.
        yield return Timing.WaitForSeconds(seconds);
        if (gameObject == null)
            yield break;

        _coroutineHandles.Add(Timing.RunCoroutine(_DieIn(GlobalDeclarations.StarParticleExplosionDuration)));
    }

    protected void UpdatePath()
    {
        // Normalized progress; the path is only followed while t is at most 1.
        var t = _elapsedTime / GlobalDeclarations.PlayerProjectilePathDuration;
        if ((Target != null || !FollowTarget) && t <= 1)
        {
            _path = CalculatePath();
            // The path is rebuilt every step and jumped to the elapsed time, so a moving target is
            // tracked; each step's tween is killed once it has placed the projectile.
            var pathTween = transform.DOPath(_path, GlobalDeclarations.PlayerProjectilePathDuration, PathType.CatmullRom, PathMode.Ignore, 7, Color.red)
                .SetEase(Ease.Linear);
            pathTween.Goto(_elapsedTime);
            pathTween.Kill();
        }
        else if (Target == null || !FollowTarget)
        {
            // Reached once t passes 1 without a needed target, or once a followed target is gone,
            // and repeated on every later fixed step while that holds; with a followed target
            // still present after t passes 1, neither branch runs.
            DestinationReached();
        }
    }
}
