/*
 * Makes a target that a ball knocks down: it bounces the ball back with a clamped impulse, adds
 * score and effects, and reports to its group. A target registers with a ShootingTargetGroup found
 * two parents up, and starts already down, so its group's ResetTarget is what raises it. Animation
 * clips are picked by index: 1 for going down, 3 for reset, and _currentAnimationIndex 2 or 0
 * remembers the resting state when the animator is swapped.
 */
using DG.Tweening;
using UnityEngine;

public class ShootingTarget : TrickBehaviour2D
{
    ShootingTargetGroup _groupController;
    int                 _currentAnimationIndex;
    bool                _isHit;

    public override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        // The group must sit exactly two levels above this object and must have run Awake, which
        // creates its list, before this Start.
        _groupController = transform.parent.parent.GetComponent<ShootingTargetGroup>();
        _groupController.RegisterNewTarget(this);

        BoardStateManager.Instance.ColorChangingTargets.Add(this);

        animator.Play(animator.runtimeAnimatorController.animationClips[1].name, 0, 0);
        // Targets begin knocked down and ignore hits until their group resets them.
        _currentAnimationIndex = 2;
        _isHit = true;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (_isHit)
            return;

        if (collision.gameObject.CompareTag("BALL"))
        {
            DoCollision(collision);
            return;
        }
    }

    void DoCollision(Collision2D collision)
    {
        // Hits are ignored while the group is switching to its next wave or to the boss.
        if (_groupController.ActivatingNextGroup)
            return;

        animator.Play(animator.runtimeAnimatorController.animationClips[1].name, 0, 0);

        ContactPoint2D hit = collision.contacts[0];

        GameObject sparkles = TrickPoolManager.Instance.GetLaserImpactSparkles();
        sparkles.transform.rotation = Quaternion.FromToRotation(Vector3.left, hit.normal);
        sparkles.transform.position = hit.point;

        // Volume runs from 0.5 at rest up to 1.0 at a relative speed of 40.
        MusicManager.Instance.PlayBorderLaserHit(0.5f + 0.5f * (collision.relativeVelocity.magnitude / 40));
        ScoreManager.Instance.SaveAndShowScore(GlobalDeclarations.BaseEnemyScore * Ball2d.GlobalScoreMultiplier, transform.position, 0.2f, transform);

        // Pushes the ball back against the contact normal, plus 0.2 sideways away from the
        // target's center. For a hit right of center, a force of (0, -1) becomes (0.2, -1).
        Vector2 force = -1f * hit.normal;
        float extraForce = 0.2f;

        if (hit.point.x >= transform.position.x)
            force.x += extraForce;
        else
            force.x -= extraForce;

        // After the force is scaled per axis, its vertical part is clamped between the configured
        // downwards and upwards limits.
        force = Vector3.Scale(force, GlobalDeclarations.InteractiveBlockForceDirectionVector);

        if (force.y > GlobalDeclarations.InteractiveBlockMaxUpwardsForce)
            force.y = GlobalDeclarations.InteractiveBlockMaxUpwardsForce;
        else if (force.y < GlobalDeclarations.InteractiveBlockMaxDownwardsForce)
            force.y = GlobalDeclarations.InteractiveBlockMaxDownwardsForce;

        // The ball's velocity is zeroed first, so the impulse alone decides the rebound.
        collision.rigidbody.velocity = Vector3.zero;
        collision.rigidbody.AddForce(force, ForceMode2D.Impulse);

        _groupController.NotifyTargetDown();

        _isHit = true;
        _currentAnimationIndex = 2;
    }

    int GetIndexByMagnitude(float magnitude)
    {
        int returnValue = 0;

        if (magnitude > 30)
            returnValue = 2;

        else if (magnitude > 15)
            returnValue = 1;

        return returnValue;
    }

    public void ResetTarget()
    {
        animator.Play(animator.runtimeAnimatorController.animationClips[3].name, 0, 0);
        _currentAnimationIndex = 0;
        _isHit = false;
    }
    
    /// <summary>
    /// Replays the clip for the current state (index 0 raised, 2 down) on the new controller, so a
    /// color change keeps the pose.
    /// </summary>
    public void SetNewAnimator(RuntimeAnimatorController newAnimator)
    {
        animator.runtimeAnimatorController = newAnimator;
        animator.Play(animator.runtimeAnimatorController.animationClips[_currentAnimationIndex].name, 0, 0);
    }
}
