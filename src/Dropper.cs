/*
 * A balloon target that reacts to its first ball hit: it explodes, pushes the ball away, shows its
 * letter, scores and tells PinballCadetMissionManager that a letter dropped. Deactivate re-arms it
 * for the next player by clearing the hit flag, re-inflating and re-enabling the collider. Awake
 * finds child objects by name and picks animation clips by index. Start registers the balloon with
 * the mission manager and inflates it after a short random delay. _isHit gates both Activate and
 * the replay in OnEnable.
 */
using UnityEngine;
using TMPro;

public class Dropper : TrickBehaviour2D
{
    public string Text;

    /// <summary>
    /// Set on the first hit and cleared only by Deactivate, so a balloon scores at most once until
    /// it is re-armed.
    /// </summary>
    private bool _isHit;
    private TextMeshPro _activatedCharacter;
    private GameObject _dropperGraphics;
    private SpriteRenderer _background;

    private string _explodingAnimationName;
    private string _inflatingAnimationName;

    /// <summary>
    /// Declare global vars and caches
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        _isHit = false;
        // Awake needs children named ActivatedCharacter, DropperGraphics and Background; if one is
        // missing, Find returns null and the chained GetComponent call throws.
        _activatedCharacter = transform.Find("ActivatedCharacter").GetComponent<TextMeshPro>();
        _dropperGraphics = transform.Find("DropperGraphics").gameObject;
        _background = transform.Find("Background").GetComponent<SpriteRenderer>();
        animator = _dropperGraphics.GetComponent<Animator>();
        _inflatingAnimationName = animator.runtimeAnimatorController.animationClips[0].name;
        // Clips 0 and 2 of the controller serve as the inflate and explode animations; clip 1 is
        // not read here.
        _explodingAnimationName = animator.runtimeAnimatorController.animationClips[2].name;

        _activatedCharacter.text = Text;
        _activatedCharacter.enabled = true;
    }

    void Start()
    {
        // Registration and the first inflation happen only when a BoardStateManager instance
        // exists.
        if (BoardStateManager.Instance != null)
        {
            PinballCadetMissionManager.Instance.AddDropper(this);
            // Invoke calls InflateBalloon by name after a random delay of 0 to 0.2 s, so the
            // string must match the method name exactly.
            Invoke("InflateBalloon", Random.Range(0f, 0.2f));
        }
    }

    // When hitted and the table goes off and on again, the balloon must remain deflated.
    void OnEnable()
    {
        // Normalized time 1 jumps straight to the last frame of the explode clip, so a hit balloon
        // shows as burst again without replaying the pop.
        if (_isHit)
            animator.Play(_explodingAnimationName, 0, 1f);
    }

    // Called when ball collides with balooon
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("BALL"))
        {
            Activate(collision);
        }
    }

    /// <summary>
    /// The balloon is reinflated for the next player
    /// </summary>
    public void Deactivate()
    {
        _isHit = false;
        Invoke("InflateBalloon", Random.Range(0f, 0.2f));
        TurnOffCharacter();
    }

    /// <summary>
    /// Activate the balloon 
    /// </summary>
    void Activate(Collision2D collision)
    {
        // Repeated contacts are ignored until Deactivate clears the flag.
        if (_isHit) return;
        _isHit = true;

        ExplodeBalloon();
        PushBall(collision);
        TurnOnCharacter(collision.gameObject);

        ScoreManager.Instance.SaveAndShowScore(GlobalDeclarations.BumperScore * Ball2d.GlobalScoreMultiplier, transform.position, 0.2f, transform);
        PinballCadetMissionManager.Instance.DropLetter();
    }

    /// <summary>
    /// Sets the cloon to appear ACTIVATED and displays the respective letter.
    /// </summary>
    void TurnOnCharacter(GameObject ball)
    {
        _activatedCharacter.enabled = true;
        _background.sprite = BoardStateManager.Instance.BalloonActivatedBG;
        // With its collider off, the burst balloon lets balls pass through until TurnOffCharacter
        // turns the collider back on.
        collider2D.enabled = false;
        DoEffects(ball.transform.position); 
    }

    void TurnOffCharacter()
    {
        _activatedCharacter.enabled = true;
        _background.sprite = BoardStateManager.Instance.BalloonDeactivatedBG;
        collider2D.enabled = true;
    }

    void DoEffects(Vector3 position)
    {
        GameObject impactParticle = TrickPoolManager.Instance.GetImpactParticleByMagnitude(10);
        impactParticle.transform.rotation = Quaternion.FromToRotation(Vector3.left, position.normalized);
        impactParticle.transform.position = position;
        // The particle is drawn on the background's sorting layer, 10 orders above it.
        HelperMethods.ChangeParticleRendererSortingLayer(impactParticle, _background.sortingLayerID);
        HelperMethods.ChangeParticleRendererSortOrder(impactParticle, _background.sortingOrder + 10);
    }

    /// <summary>
    /// Plays the inflating animation
    /// </summary>
    void InflateBalloon()
    {
        animator.Play(_inflatingAnimationName, 0, 0f);
    }

    /// <summary>
    /// Plays the exploding animation
    /// </summary>
    void ExplodeBalloon()
    {
        animator.Play(_explodingAnimationName, 0, 0);
        // The pop sound starts 0.1 s after the explode animation.
        Invoke("PlayBalloonSound", 0.1f);
    }

    void PlayBalloonSound()
    {
        MusicManager.Instance.PlayBalloonPop();
         
    }

    /// <summary>
    /// Adds a bumper force to the ball that hits the balloon
    /// </summary>
    /// <param name="collision">Collision event raised for the collision</param>
    void PushBall(Collision2D collision)
    {
        ContactPoint2D contactPoint = collision.contacts[0];
        GameObject collisionGameObject = collision.gameObject;
        Rigidbody2D ballRigid = contactPoint.collider.GetComponent<TrickBehaviour2D>().rigidbody2D;
        Vector3 force = GlobalDeclarations.BumperForceVector;

        // The sign of the random horizontal part depends on which side of the balloon the ball is
        // on; the vertical part is drawn from the full range of plus or minus
        // BumperForceRandomRange.
        float xForce = transform.position.x > collisionGameObject.transform.position.x ? Random.Range(-GlobalDeclarations.BumperForceRandomRange, 0) : Random.Range(0, GlobalDeclarations.BumperForceRandomRange);
        float yForce = Random.Range(-GlobalDeclarations.BumperForceRandomRange, GlobalDeclarations.BumperForceRandomRange);

        Vector3 scaledNormal = Vector3.Scale(contactPoint.normal, force);
        Vector3 finalForce = scaledNormal + new Vector3(xForce, yForce, 0);

        // The ball keeps 20% of its speed before the impulse is added. The combined vector is
        // negated, and no mass scaling is applied, so every ball gets the same impulse for a given
        // contact.
        ballRigid.velocity *= 0.2f;
        ballRigid.AddForce(finalForce * -1, ForceMode2D.Impulse);
        MusicManager.Instance.PlayBumperBalloon();
    }
 
}
