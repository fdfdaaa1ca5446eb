/*
 * Runs one segment of a chained enemy whose pieces link through NextPiece. A ball hit pauses the
 * piece's tweens for a hit animation; vulnerable pieces lose a life, others only spark and sound.
 * A non-head piece at zero life detaches and falls. After its death delay it frees the next
 * piece's hinge and makes that piece vulnerable by handing over its animator controller and
 * material, then destroys itself. The head, once dead, becomes a camera target, plays its own
 * destroy animation, notifies Manager and destroys EnemyRoot. The animator controller needs its
 * clips ordered: 1 hit, 2 invincible hit, 3 piece destroy, 4 head destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class DeformablePiece : CoreEnemy
{
    /// <summary>
    /// Only a vulnerable piece loses Life on a ball hit; the piece before it turns this on through
    /// SetIsVulnerable when it dies.
    /// </summary>
    public bool IsVulnerable;
    public bool IsHeadPiece;
    public int Life;
    public GameObject NextPiece;
    public GameObject EnemyRoot;
    public AudioClip PieceDeathSound;

    [HideInInspector]
    public ShootingTargetGroup Manager;

    private AnimationClip _hitAnimation;
    private AnimationClip _hitAnimationInvincible;
    /// <summary>
    /// Set by a ball hit and cleared by ResumeMovement, so further ball hits during a hit animation
    /// are ignored.
    /// </summary>
    private bool _isPlayingHit;

    /// <summary>
    /// Starting Life, kept so a killing hit can score for every life the piece had.
    /// </summary>
    private int _initialLife;

    private CoroutineHandle _shootingHandle;

    public override void Awake()
    {
        base.Awake();
        _hitAnimation = animator.runtimeAnimatorController.animationClips[1];
        _hitAnimationInvincible = animator.runtimeAnimatorController.animationClips[2];

        _initialLife = Life;
        rigidbody2D.mass = GlobalDeclarations.EnemyMass;
    }

    private void OnEnable()
    {
        // Each enable fades the sprite in from clear to white over 2 seconds.
        spriteRenderer.color = Color.clear;
        spriteRenderer.DOColor ( Color.white , 2f ).SetEase ( Ease.Linear );
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Dead pieces ignore collisions. Any other contact, ball or not, has the piece's velocity
        // zeroed so the contact does not push it along.
        if ( Life <= 0 )
        {
            return;
        }
        rigidbody2D.velocity = Vector2.zero;

        if ( !collision.gameObject.CompareTag ( "BALL" ) || _isPlayingHit )
        {
            return;
        }
        Timing.KillCoroutines ( _shootingHandle );

        ContactPoint2D contact = collision.contacts[0];
        _isPlayingHit = true;
        var ball = collision.gameObject.GetComponent<Ball2d>();
        GlobalDeclarations.DeathType deathType = ball.GetDeathCausedType();
        float hitDuration = 0;
        if ( IsVulnerable )
        {
            GameObject sparkles = TrickPoolManager.Instance.GetBalVsEnemyEffect();
            sparkles.transform.position = contact.point;
            animator.Play ( _hitAnimation.name , 0 , 0f );
            Life--;
            hitDuration = _hitAnimation.length;
            MusicManager.Instance.PlayWormHit();
        }
        else
        {
            // Volume grows with impact speed: relative speed 20 gives 0.2 + 0.6 × 0.5 = 0.5, and
            // 40 gives 0.8. Nothing caps it above 40.
            MusicManager.Instance.PlayBorderLaserHit ( 0.2f + 0.6f * ( collision.relativeVelocity.magnitude / 40 ) );
            GameObject sparkles = TrickPoolManager.Instance.GetGreenLaserImpactSparkles();
            // Rotates the sparkles so their left axis points along the contact normal.
            sparkles.transform.rotation = Quaternion.FromToRotation ( Vector3.left , contact.normal );
            sparkles.transform.position = contact.point;
            animator.Play ( _hitAnimationInvincible.name , 0 , 0f );
            hitDuration = _hitAnimationInvincible.length;
        }
        // Pause movement until current animation completes
        transform.DOPause();
        // ResumeMovement is scheduled with the hit animation length; a later change to hitDuration
        // in the death branch does not move it.
        Invoke ( "ResumeMovement" , hitDuration );
        ApplyForceToCollisionObject ( contact );
        // If life goes to 0, play the End Animation
        if ( Life <= 0 )
        {
            // Disabling the collider, moving to layer 27 and switching sorting keep the dying
            // piece out of further collisions while it plays out.
            collider2D.enabled = false;
            gameObject.layer = 27;
            spriteRenderer.sortingLayerID = -565792089;
            spriteRenderer.sortingOrder = GlobalDeclarations.EnemyEntranceSortOrder;
            var shouldUseGravity = true;

            if ( !IsHeadPiece )
            {
                // A non-head piece reparents to its grandparent, leaving its current parent before
                // it falls.
                transform.parent = transform.parent.parent;
                // A fire death hides the sprite and uses a fixed 1.5 s delay. The kinematic body
                // makes the gravity and impulse from ApplyForceToPiece have no effect.
                if ( deathType.Equals ( GlobalDeclarations.DeathType.DeathByFire ) )
                {
                    spriteRenderer.enabled = false;
                    hitDuration = 1.5f;
                    MusicManager.Instance.PlayBurnSound();
                    collider2D.enabled = false;
                    rigidbody2D.isKinematic = true;
                    rigidbody2D.velocity = Vector3.zero;
                }
                else
                {
                    AnimationClip destroyAnim = animator.runtimeAnimatorController.animationClips[3];
                    animator.Play ( destroyAnim.name , 0 , 0f );
                    MusicManager.Instance.PlaySound ( PieceDeathSound , 0.25f , 1f , 1f );
                    MusicManager.Instance.PlaySquishingSound ( 0.5f );
                    hitDuration = destroyAnim.length;
                }
                StartCoroutine ( DieIn ( hitDuration ) );
            }
            else
            {
                // The head cancels its pending Invoke calls, including ResumeMovement, and kills
                // its transform tweens, so _isPlayingHit stays set and no further hits are
                // handled. It also gets no gravity.
                shouldUseGravity = false;
                StopAllCoroutines();
                rigidbody2D.constraints = RigidbodyConstraints2D.None;
                CancelInvoke();
                transform.DOKill();
                StartCoroutine ( DestroyLastPiece ( hitDuration ) );
            }
            ApplyForceToPiece ( contact , collision.relativeVelocity.magnitude , shouldUseGravity );
        }
        // Score increase
        int scoreAmount = Life > 0 ? GlobalDeclarations.BaseEnemyScore * Ball2d.GlobalScoreMultiplier :
                GlobalDeclarations.BaseEnemyScore * Ball2d.GlobalScoreMultiplier * _initialLife;
        ScoreManager.Instance.SaveAndShowScore ( scoreAmount , transform.position , hitDuration * 0.7f , transform );
    }

    /// Force that is applied to the object that collided with this piece
    private void ApplyForceToCollisionObject(ContactPoint2D contactPoint)
    {
        // The colliding object must carry a TrickBehaviour2D. The impulse of 40 points from the
        // contact point toward that object's center, so a contact on its right side pushes it
        // left.
        const int forceAmount = 40;
        Rigidbody2D rigid = contactPoint.collider.GetComponent<TrickBehaviour2D>().rigidbody2D;
        Vector2 closestContactPoint = contactPoint.point - ( Vector2 ) contactPoint.collider.transform.position;
        rigid.AddForce ( -closestContactPoint.normalized * forceAmount , ForceMode2D.Impulse );
    }

    private void ApplyForceToPiece(ContactPoint2D contactPoint , float collisionMagnitude , bool useGravity = true)
    {
        // Collision speed is turned into an impulse scale along the line from the contact point to
        // this piece's center, so the piece is knocked away from the hit.
        float forceScale = HelperMethods.ConvertForceMagnitudeToScale ( collisionMagnitude );
        if ( useGravity )
        {
            rigidbody2D.gravityScale = GlobalDeclarations.EnemyGravity;
        }

        Vector2 closestContactPoint = ( Vector2 ) transform.position - contactPoint.point;
        rigidbody2D.AddForce ( closestContactPoint.normalized * forceScale , ForceMode2D.Impulse );
    }
    private void ResumeMovement()
    {
        // Resumes the tweens paused for the hit and lets the next ball hit count.
        transform.DOPlay();
        _isPlayingHit = false;
    }

    // Separate killing method for the Last Piece. Needs different animation.
    private IEnumerator DestroyLastPiece(float delay)
    {
        // Set at once, so Dying reports true for the whole death sequence.
        _dying = true;
        // Re-Activate Physics for the last piece
        rigidbody2D.constraints = RigidbodyConstraints2D.None;
        ProCamera2D proCamera2D = Camera.main.GetComponent<ProCamera2D>();
        proCamera2D.AddCameraTarget ( transform , 0.5f , 0.5f , 0f , default ( Vector2 ) );
        // Waiting 95% of each duration starts the next step just before the previous animation
        // ends; for example, a 1 s hit waits 0.95 s.
        yield return new WaitForSeconds ( delay * 0.95f );
        // Wait for Head animation to finish
        AnimationClip destroyAnim = animator.runtimeAnimatorController.animationClips[4];
        animator.Play ( destroyAnim.name , 0 , 0f );
        // Death SFX could be different
        if ( PieceDeathSound != null )
        {
            MusicManager.Instance.PlaySound ( PieceDeathSound , 0f , 1f , 1f );
        }
        MusicManager.Instance.PlaySquishingSound ( 1f );
        // Wait for Head Destroy animation to finish
        yield return new WaitForSeconds ( destroyAnim.length * 0.95f );
        // Kill Graphics Game Object
        Manager.NotifyTargetDown();
        // Manager is hidden in the Inspector but used here, so it must be assigned before the head
        // can die.
        Destroy ( EnemyRoot );
        Destroy ( gameObject );
    }

    private IEnumerator DieIn(float delay)
    {
        // NextPiece must be set, since both GetComponent calls go through it.
        HingeJoint2D hingeJoint = NextPiece.GetComponent<HingeJoint2D>();
        if ( hingeJoint != null )
        {
            hingeJoint.enabled = false;
        }
        DeformablePiece nextPieceScript = NextPiece.GetComponent<DeformablePiece>();
        // When the next piece is the head, this pauses the tween whose id is the head's instance
        // ID followed by "move" and straightens the head's rotation.
        if ( nextPieceScript != null && nextPieceScript.IsHeadPiece )
        {
            // Stop The Automatic Tween here.
            // Re-Enable when this Enemy is Vulnerable
            DOTween.Pause ( nextPieceScript.gameObject.GetInstanceID() + "move" );
            nextPieceScript.transform.DORotate ( Vector3.zero,0.5f );
        }
        yield return new WaitForSeconds ( delay * 0.95f );
        if ( nextPieceScript != null )
        {
            // The next piece receives this piece's animator and material, then this piece is
            // destroyed.
            nextPieceScript.SetIsVulnerable ( animator , spriteRenderer.material );
            Destroy ( gameObject );
        }
    }

    public void SetIsVulnerable(Animator newAnimator , Material newMaterial)
    {
        IsVulnerable = true;
        // The head keeps its own controller. It only takes the material and straightens, and
        // ActivateLastPiecePhase is called after 0.5 s, when the rotate tween ends.
        if ( !IsHeadPiece ) // Never Change Head AC because it controls the whole worm
        {
            animator.runtimeAnimatorController = newAnimator.runtimeAnimatorController;
            _hitAnimation = animator.runtimeAnimatorController.animationClips[1];
            _hitAnimationInvincible = animator.runtimeAnimatorController.animationClips[2];
            spriteRenderer.material = newMaterial;
        }
        else
        {
            spriteRenderer.material = newMaterial;
            transform.DORotate ( Vector3.zero , 0.5f );
            Invoke ( "ActivateLastPiecePhase" , 0.5f );
        }
    }
    private void ActivateLastPiecePhase()
    {
        // Resumes the head's transform tweens, fixes its rotation, and tweens the parent's scale
        // up by 1.4 over 1 s, so (1,1,1) grows to (1.4,1.4,1.4) with a bounce.
        transform.DOPlay();
        transform.rotation = Quaternion.identity;
        rigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        transform.parent.DOScale ( transform.parent.transform.localScale * 1.4f , 1f ).SetEase ( Ease.OutBounce );
    }
}
