/*
 * Drives an enemy whose sprite is bent by a SpriteDeformer. ManualUpdate refreshes the deformer
 * only once every EnemyUpdateFrequency calls, and it pushes the group velocity onto the rigidbody
 * only on layers 11 or 29. Ball collisions that the base class accepts move the sprite to a fixed
 * sorting layer and the entrance order, then deform it around the first contact point; fireball
 * hits skip that. Shooting, collision and trigger work runs as MEC coroutines whose handles are
 * collected in _coroutineHandles. InitMainGraphics must run first, since it fetches the deformer
 * and the child objects the other methods use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class DeformableInvader : BaseEnemy
{
    private SpriteDeformer _spriteDeformer;
    private int _currentSortOrder;

    public override void ManualUpdate(Vector3 velocity)
    {
        // The deformer runs on every Nth call: with EnemyUpdateFrequency 3, it runs on the third,
        // sixth and ninth calls, and the counter resets to 0 after each.
        _frameCount++;
        if ( _frameCount >= GlobalDeclarations.EnemyUpdateFrequency )
        {
            _spriteDeformer.ManualUpdate();
            _frameCount = 0;
        }
        // On any other layer the rigidbody keeps whatever velocity it already has.
        if ( gameObject.layer == 11 || gameObject.layer == 29 )
        {
            SetVelocity ( velocity );
        }
    }

    public override void SetVelocity(Vector3 newVelocity)
    {
        rigidbody2D.velocity = newVelocity;
    }

    public override void Shoot()
    {
        // No shot while the frozen graphics are showing or while dying.
        if ( FrozenGraphicsRoot.activeSelf || _dying )
        {
            return;
        }
        _shootingHandle = Timing.RunCoroutine ( _AnimateShooting() );
        _coroutineHandles.Add ( _shootingHandle );
    }

    public override void InitPhysics()
    {
        // With rotation frozen and gravity at zero, the body moves only by the velocity set in
        // ManualUpdate and by applied forces.
        rigidbody2D.mass = GlobalDeclarations.EnemyMass;
        rigidbody2D.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
        rigidbody2D.freezeRotation = true;
        SetGravityScale ( 0 );
    }

    protected override void InitMainGraphics()
    {
        // Each Find needs the named child to exist; if it is missing, Find returns null and the
        // .gameObject access throws.
        _trailRenderer = GraphicsRoot.transform.Find ( "Trail" ).gameObject;
        SetTrailRendererEnabled ( true , 0f );

        _originalSortOrder = GlobalDeclarations.EnemySpriteOrder;
        _originalLayer = gameObject.layer;

        _deathParticles = transform.Find ( "DeathParticles" ).gameObject;
        _shadowFront = GraphicsRoot.transform.Find ( "ShadowFront" ).gameObject;

        _spriteDeformer = GraphicsRoot.GetComponent<SpriteDeformer>();

        animator = GraphicsRoot.GetComponent<Animator>();
        SetEnemySprites();
        transform.position = InitialPosition;
    }

    public override void ChangeEnemyType(GlobalDeclarations.InvaderType newType)
    {
        InvaderType = newType;
        Color typeColor = EnemyManager.Instance.GetInvaderTypeColor ( newType );
        SetEnemySprites();
    }

    public override void SetSortingOrder(int newSortingOrder)
    {
        _currentSortOrder = newSortingOrder;
        _spriteDeformer.UpdateSortingOrder ( newSortingOrder );
    }

    public override void SetSortingLayer(int newSortingLayer)
    {
        _spriteDeformer.UpdateSortingLayer ( newSortingLayer );
        HelperMethods.ChangeParticleRendererSortingLayer ( _trailRenderer , newSortingLayer );
    }

    /// <summary>
    /// With isTo false, From() makes the object jump to the given scale and bounce back to its
    /// current one; with true, it bounces from the current scale to the given one.
    /// </summary>
    public override void ScaleEnemy(Vector3 scale , float duration , bool isTo = false)
    {
        if ( isTo )
        {
            transform.DOScale ( scale , duration ).SetEase ( Ease.InOutBounce );
        }
        else
        {
            transform.DOScale ( scale , duration ).SetEase ( Ease.InOutBounce ).From();
        }
    }

    public override Vector3 GetBaseScale()
    {
        return GlobalDeclarations.EnemyScale;
    }

    public override void MoveEnemy(Vector3 destination , float duration)
    {
    }

    public override void EnablePhysics()
    {
    }

    public override void DisablePhysics()
    {
        // With the collider off and a kinematic body at zero velocity, the enemy neither collides
        // nor drifts.
        collider2D.enabled = false;

        rigidbody2D.isKinematic = true;
        rigidbody2D.velocity = Vector3.zero;
    }

    public override void SetGravityScale(float newScale)
    {
        _gravityScale = newScale;
        rigidbody2D.gravityScale = newScale;
    }

    public override void ApplyFlyingForces(Vector3 collisionNormal , float forceScale)
    {
        if ( rigidbody2D == null )
        {
            return;
        }
        // The same normal drives an instant impulse plus a force ten times larger for this physics
        // step. For example, normal (0,1) with scale 2 gives an impulse of (0,2) and a force of
        // (0,20).
        rigidbody2D.AddForce ( collisionNormal * forceScale , ForceMode2D.Impulse );
        rigidbody2D.AddForce ( collisionNormal * forceScale * 10 , ForceMode2D.Force );

        // Only the z angle that turns the object's up axis toward the normal is kept, then tweened
        // over 2 seconds.
        var rotation = Quaternion.FromToRotation ( transform.up , collisionNormal ).eulerAngles;
        rotation.x = 0;
        rotation.y = 0;
        transform.DORotate ( rotation , 2 );
    }

    public override void ChangeLayer(int newLayer)
    {
        gameObject.layer = newLayer;
    }

    /// <summary>
    /// The collider has to be a CircleCollider2D or the cast throws; repeated calls compound, so
    /// two calls with 0.5 leave a quarter of the radius.
    /// </summary>
    public override void ShrinkCollider(float factor)
    {
        ( ( CircleCollider2D ) collider2D ).radius *= factor;
    }

    #region Collisions and Triggers---------------------------------------------------------
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if ( !ShouldCollide() )
        {
            return;
        }
        _coroutineHandles.Add ( Timing.RunCoroutine ( _DoCollisionLogic ( collision ) ) );
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if ( !ShouldTrigger() )
        {
            return;
        }
        // Any coroutine tagged "trigger" is killed first, so a new trigger replaces one still in
        // progress.
        Timing.KillCoroutines ( "trigger" );
        _coroutineHandles.Add ( Timing.RunCoroutine ( _DoTriggerLogic ( collider ) , "trigger" ) );
    }

    private IEnumerator<float> _DoCollisionLogic(Collision2D collision)
    {
        // HandleCollisions decides whether the hit counts. A ball carrying the FireBall power-up
        // then leaves sorting and shape unchanged.
        if ( HandleCollisions ( collision ) )
        {
            var ball = collision.gameObject.GetComponent<Ball2d>();
            if ( ball != null )
            {
                if ( ball.GetBallType().Equals ( GlobalDeclarations.PowerUps.FireBall ) )
                {
                    yield break;
                }
            }
            // The layer change reaches both the deformer and the trail particles, and it happens
            // before deforming, so the bent sprite draws with the new sorting.
            SetSortingLayer ( -565792089 );
            SetSortingOrder ( GlobalDeclarations.EnemyEntranceSortOrder );
            _spriteDeformer.CalculateDeformation ( collision.contacts[0].point );
        }
    }
    /// <summary>
    /// Running as a coroutine gives the trigger work a handle and the "trigger" tag, so a later
    /// trigger can cancel it.
    /// </summary>
    private IEnumerator<float> _DoTriggerLogic(Collider2D collider)
    {
        HandleTriggers ( collider );
        yield break;
    }
    #endregion
}
