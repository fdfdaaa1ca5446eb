using UnityEngine;

public class Bumper2d : TrickBehaviour2D
{
    [Tooltip("Sprite GameObject Which Contains The Animation BumperHit")]
    public GameObject bumperSprite;
    public bool IsSlingshot;
    public bool IsFlipper;

    [Header("Custom Bumper Settings")]
    [Tooltip("Set TRUE if not using Global Bumper Force")]
    public bool OverrideBumperForce;
    [Tooltip("Provide a Custom Bumper Force Vector")]
    public Vector3 CustomBumperForceVector;

    private bool _collisionEnabled;
    private string _animationClipName;
    private string _softAnimationClipName;

    public override void Awake()
    {
        base.Awake();
        // The Animator's controller must hold at least two clips: index 0 is the normal hit, index
        // 1 the soft hit.
        animator = bumperSprite.GetComponent<Animator>();
        _animationClipName = animator.runtimeAnimatorController.animationClips[0].name;
        _softAnimationClipName = animator.runtimeAnimatorController.animationClips[1].name;
        _collisionEnabled = true;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Stays true after Awake; nothing here clears it, so every collision is handled.
        if (!_collisionEnabled) return;

        if (collision.gameObject.CompareTag("ENEMYPROJECTILE"))
        {
            DoSoftBumperCollision(collision);
        }
        else
        {
            DoBumperCollision(collision);
        }
    }

    /// <summary>
    /// Plays bumper soft animation when hit by a projectile
    /// </summary>
    /// <param name="collision">Collision data</param>
    private void DoSoftBumperCollision(Collision2D collision)
    {
        animator.Play(_softAnimationClipName, 0, 0);
        MusicManager.Instance.PlaySoftBumper();
        ContactPoint2D contactPoint = collision.contacts[0];
        // Projectiles get only a fraction of the push: 30% on a slingshot, 5% on a bumper.
        ApplyForceToCollisionObject(contactPoint, collision.gameObject, IsSlingshot ? 0.3f : 0.05f);
    }

    /// <summary>
    /// Called when bumper is hit, and check if collision object need to be affected
    /// </summary>
    /// <param name="collision">Collision object</param>
    void DoBumperCollision(Collision2D collision)
    {
        // A TARGET only counts when it sits on layer 27; on any other layer it is ignored.
        if(collision.gameObject.CompareTag("TARGET"))
            if (!collision.gameObject.layer.Equals(27)) return;
         
        if (collision.gameObject.CompareTag("BALL") || collision.gameObject.CompareTag("TARGET"))
        {
            animator.Play(_animationClipName, 0, 0);
            ContactPoint2D contactPoint = collision.contacts[0];
            ApplyForceToCollisionObject(contactPoint, collision.gameObject);
            DoEffects(contactPoint, collision.relativeVelocity.magnitude);
        }
    }

    /// <summary>
    /// Applies the force to the ball that hits the bumper.
    /// </summary>
    /// <param name="contactPoint">Contact point.</param>
    /// <param name="collisionGameObject">Ball GameObject</param>
    /// <param name="forceFactor">Factor to multiply the force</param>
    void ApplyForceToCollisionObject(ContactPoint2D contactPoint, GameObject collisionGameObject, float forceFactor = 1)
    {
        // The colliding object must carry a TrickBehaviour2D, or this throws before any force is
        // applied.
        Rigidbody2D ballRigid = contactPoint.collider.GetComponent<TrickBehaviour2D>().rigidbody2D;
        Vector3 force = OverrideBumperForce ? CustomBumperForceVector : GlobalDeclarations.BumperForceVector;

        // A slingshot uses its own global vector and zeroes the ball's speed first, so the kick
        // does not add to incoming motion.
        if (IsSlingshot) {
            force = OverrideBumperForce ? CustomBumperForceVector : GlobalDeclarations.SlingshotForceVector;
            ballRigid.velocity = Vector3.zero;
        }

        // The random sideways part always pushes away from the bumper's centre, e.g. ball to the
        // left gets a value in [-range, 0].
        float xForce = this.transform.position.x > collisionGameObject.transform.position.x ? Random.Range(-GlobalDeclarations.BumperForceRandomRange, 0) : Random.Range(0, GlobalDeclarations.BumperForceRandomRange);
        float yForce = Random.Range(-GlobalDeclarations.BumperForceRandomRange, GlobalDeclarations.BumperForceRandomRange);

        // The contact normal points from the ball into the bumper, hence the force is negated
        // before it is applied; the random part is subtracted so the negation keeps its side.
        Vector3 scaledNormal = Vector3.Scale(contactPoint.normal, force);
        Vector3 finalForce = scaledNormal - new Vector3(xForce, yForce, 0);

        // Scales by mass so heavier balls get the same velocity change; a ball of
        // GlobalDeclarations.BallMass gets factor 1.
        float factor = ballRigid.mass / GlobalDeclarations.BallMass;
        finalForce *= factor;
        // Halving the current speed before the impulse keeps repeated hits from stacking up
        // unbounded speed.
        ballRigid.velocity *= 0.5f;
        ballRigid.AddForce(finalForce * -1 * forceFactor, ForceMode2D.Impulse);
    }

    /// <summary>
    /// Spawns the particles on the contact point, adds score, calls camera shake and sleeps the thread
    /// </summary>
    /// <param name="contactPoint">Contact point</param>
    /// <param name="collisionMagnitude">Magnitude of the contact point</param>
    void DoEffects(ContactPoint2D contactPoint, float collisionMagnitude)
    {
        int score = GlobalDeclarations.BumperScore;
        if (IsSlingshot)
        {
            score = GlobalDeclarations.SlingshotScore;
            MusicManager.Instance.PlaySlingshot();
        }
        else
        {
            MusicManager.Instance.PlayBumper();
        }

        GameObject impactParticle = TrickPoolManager.Instance.GetImpactParticleByMagnitude(collisionMagnitude);
        impactParticle.transform.rotation = Quaternion.FromToRotation(Vector3.left, contactPoint.normal);
        impactParticle.transform.position = contactPoint.point;

        // Bumpers on layer 24 move their particles to another sorting layer so they render at the
        // right depth.
        if (gameObject.layer.Equals(24))
        {
            HelperMethods.ChangeParticleRendererSortingLayer(impactParticle, 371007927);
        }

        ScoreManager.Instance.AddScore(score * Ball2d.GlobalScoreMultiplier);

        Vector3 position = this.transform.position + Vector3.up * 0.5f;

        // Slingshot score text rises one unit higher, 1.5 units above the pivot instead of 0.5.
        if(IsSlingshot)
            position.y += 1f;

        ScoreManager.Instance.ShowScore(score * Ball2d.GlobalScoreMultiplier, position);
        AnimationsManager.CameraShake(GlobalDeclarations.BumperHitShake);
        GameLogic2d.Instance.SleepThread(20);
    }
}
