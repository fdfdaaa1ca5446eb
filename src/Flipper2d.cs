/*
 * Drives one flipper. FlipUp and FlipDown swap sprites, toggle ActiveCollider and start coroutines
 * that tween Collider between its rest pose and ActiveCollider's pose with DOTween; on the way
 * down the sprite is tweened as well. Balls reported through SetCollision are kept in
 * _collidingObjects. While _goingUp is set, ImpactBall strikes each of them once per swing, using
 * the ball's place between TopPoint and TipPoint to choose an angle and a power. canPlaySound
 * doubles as the up/down state read by IsUp and SwapSprites. When IsVicinityEnabled is set, FlipUp
 * only acts after a FlipperVicinity has reported balls nearby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The controller script for the flippers
/// </summary>
public class Flipper2d : TrickBehaviour2D
{
    [Tooltip("Boolean That Define If Can Play Flipper Sound")]
    public bool canPlaySound;
    [Tooltip("Force Used When Moving Flipper")]
    [HideInInspector]
    public float FlipImpulse;
    [HideInInspector]
    public float ExtraForce;
    [Tooltip("If this Flip is tilted, add this angle to the calculations")]
    public float FlipperExternalAngle;
    public SpriteRenderer FlipperSprite;
    [Tooltip("For Tutorials")]
    public SpriteRenderer PlaceholderActiveSprite;
    public Sprite ActiveSprite;
    public Sprite InactiveSprite;

    [Header("Values to control Ball Physics when hit by Flipper:")]
    public bool RightFlipper;
    public bool ReverseDirection;

    [HideInInspector]
    public bool IsVicinityEnabled;
    bool _ballsInVicinity;

    [HideInInspector]
    public List<GameObject> HitDuringUp;

    public Vector3 InitPosition;
    public Quaternion InitRotation;
    public GameObject TopPoint;
    public GameObject TipPoint;

    public Collider2D Collider;
    public GameObject InactiveCollider;
    public GameObject ActiveCollider;

    private bool _collision;

    /// <summary>
    /// +1 for a left flipper and -1 for a right one, flipped again by ReverseDirection; ImpactBall
    /// uses it as the sign of the horizontal impulse.
    /// </summary>
    int _angleSign;
    List<GameObject> _collidingObjects;
    bool _hasPlayedDown;
    /// <summary>
    /// True from a FlipUp that passes its canPlaySound check until EnableCollider finishes or
    /// FlipDown runs; while it is true, SetCollision strikes newly touching balls at once.
    /// </summary>
    bool _goingUp;
    /// <summary>
    /// Holds the latest EnableCollider or DisableCollider run so that the next press or release can
    /// stop it.
    /// </summary>
    Coroutine _colliderRoutine;

    /// <summary>
    /// Declare global vars and caches. Set OriginalRotation based on the initial rotation of the Flipper2d
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        _collidingObjects = new List<GameObject>();

        ExtraForce = GlobalDeclarations.FlipperForce;
        FlipImpulse = GlobalDeclarations.FlipperImpulse;
        // The sprite's starting local pose is the rest pose that AnimateFlipDown and
        // DisableCollider return both the sprite and Collider to.
        InitRotation = FlipperSprite.transform.localRotation;
        InitPosition = FlipperSprite.transform.localPosition;

        _angleSign = RightFlipper ? -1 : 1;
        _angleSign = ReverseDirection ? -_angleSign : _angleSign;

        HitDuringUp = new List<GameObject>();
    }

    /// <summary>
    /// Adds impact to the ball if the flipper bumps it.
    /// </summary>
    public void SetCollision(bool state, GameObject collisionObject)
    {
        // The state is stored and the object is tracked even when state is false, but ImpactBall
        // strikes nothing unless the last stored state was true.
        _collision = state;

        if (!_collidingObjects.Contains(collisionObject))
            _collidingObjects.Add(collisionObject);

        if (_goingUp)
            ImpactBall();
    }

    public void ExitCollision()
    {
        // When anything is tracked, every tracked object is dropped, not only the one that left.
        if (_collidingObjects.Count.Equals(0)) return;
        _collision = false;
        _collidingObjects.Clear();
    }

    public void FlipUpAnimation()
    {
        MusicManager.Instance.PlayFlipperUp();
        PlaceholderActiveSprite.gameObject.SetActive(true);
        FlipperSprite.gameObject.SetActive(false);
        StartCoroutine(AnimateFlipperDown());
    }

    /// <summary>
    /// Waits in unscaled real time, so the 0.3 s tutorial flash ignores Time.timeScale.
    /// </summary>
    public IEnumerator AnimateFlipperDown()
    {
        yield return new WaitForSecondsRealtime(0.3f);
        FlipDownAnimation();
    }

    public void FlipDownAnimation()
    {
        PlaceholderActiveSprite.gameObject.SetActive(false);
        FlipperSprite.gameObject.SetActive(true);
    }

    public void SetBallsInVicinity(bool state)
    {
        _ballsInVicinity = state;
    }

    /// <summary>
    /// Called when its part of the list to move the flipper up.
    /// Plays collider animation and swaps flipper sprite.
    /// </summary>
    public void FlipUp()
    {
        // With vicinity control on and no ball nearby, the press is ignored entirely, including
        // the sprite snap below.
        if (IsVicinityEnabled && !_ballsInVicinity) return;

        // The sprite snaps to the up pose at once; only Collider is tweened, inside
        // EnableCollider.
        FlipperSprite.transform.localPosition = ActiveCollider.transform.localPosition;
        FlipperSprite.transform.localRotation = ActiveCollider.transform.localRotation;

        // canPlaySound is true only while the flipper is down, so a held or repeated press runs
        // the swing logic once until FlipDown.
        if (canPlaySound)
        {
            _goingUp = true;
            // Strikes the balls already touching and returns FlipUpActivationDelay if any was hit,
            // otherwise 0; that value postpones the collider tween.
            float delay = ImpactBall();

            MusicManager.Instance.PlayFlipperUp();
            _hasPlayedDown = false;
            canPlaySound = false;

            // ActiveCollider is switched on only when no ball is tracked, while FlipDown always
            // switches it off.
            if (_collidingObjects.Count.Equals(0))
                ActiveCollider.SetActive(true);

            // A swing still pending from the last press or release is stopped, so its collider
            // tween and flags cannot overtake this one.
            if (_colliderRoutine != null)
                StopCoroutine(_colliderRoutine);
            _colliderRoutine = StartCoroutine(EnableCollider(delay));

            if (FlipperSprite != null)
                FlipperSprite.sprite = ActiveSprite;
        }
    }

    /// <summary>
    /// Called when DOTween animation finished on FlipUp, so it can snap its manually animated parts to an animated GameObject
    /// </summary>
    public void AnimateFlipDown()
    {
        MusicManager.Instance.PlayFlipperDown();

        if (FlipperSprite != null)
            FlipperSprite.sprite = InactiveSprite;

        Collider.transform.localPosition = InitPosition;
        Collider.transform.localRotation = InitRotation;

        FlipperSprite.transform.localPosition = InitPosition;
        FlipperSprite.transform.localRotation = InitRotation;
    }

    /// <summary>
    /// Called when its part of the list to move the flipper down. 
    /// Plays collider animation and swaps flipper sprite.
    /// </summary>
    public void FlipDown()
    {
        // The flag is reset only by a FlipUp that passes its canPlaySound check, so a second
        // release in a row returns here.
        if (_hasPlayedDown) return;

        _goingUp = false;
        canPlaySound = true;

        MusicManager.Instance.PlayFlipperDown();

        if (FlipperSprite != null)
            FlipperSprite.sprite = InactiveSprite;

        _hasPlayedDown = true;
        ActiveCollider.SetActive(false);
        if (_colliderRoutine != null)
            StopCoroutine(_colliderRoutine);
        _colliderRoutine = StartCoroutine(DisableCollider(GlobalDeclarations.FlipDownActivationDelay));
    }

    IEnumerator EnableCollider(float delay)
    {
        // Tracked contacts are cleared before the wait, so a ball must report through SetCollision
        // again to be struck later in this swing.
        _collidingObjects.Clear();
        yield return new WaitForSecondsRealtime(delay);
        // Tweens still running from the previous swing are killed so they do not drive the
        // transforms alongside the new ones.
        Collider.transform.DOKill();
        FlipperSprite.transform.DOKill();
        Collider.transform.DOLocalMove(ActiveCollider.transform.localPosition, GlobalDeclarations.FlipUpDelay);
        Collider.transform.DOLocalRotate(ActiveCollider.transform.localRotation.eulerAngles, GlobalDeclarations.FlipUpDelay);
        // Waiting an extra 0.02 s past the tween length keeps _goingUp set for the whole rotation,
        // so balls that touch at any point during it can still be struck.
        yield return new WaitForSecondsRealtime(GlobalDeclarations.FlipUpDelay + 0.02f);
        _goingUp = false;
    }

    IEnumerator DisableCollider(float delay)
    {   
        yield return new WaitForSecondsRealtime(delay);
        Collider.transform.DOKill();
        FlipperSprite.transform.DOKill();
        Collider.transform.DOLocalMove(InitPosition, GlobalDeclarations.FlipDownDelay);
        Collider.transform.DOLocalRotate(InitRotation.eulerAngles, GlobalDeclarations.FlipDownDelay);
        FlipperSprite.transform.DOLocalMove(InitPosition, GlobalDeclarations.FlipDownDelay);
        FlipperSprite.transform.DOLocalRotate(InitRotation.eulerAngles, GlobalDeclarations.FlipDownDelay);

        // HitDuringUp is cleared only after the down delay, so a ball struck on this swing can be
        // struck again on the next press.
        HitDuringUp.Clear();
    }

    public void SwapSprites(Sprite active, Sprite inactive)
    {
        ActiveSprite = active;
        InactiveSprite = inactive;

        // While the flipper is down the new inactive sprite shows; while it is up the new active
        // one shows.
        if (canPlaySound)
            FlipperSprite.sprite = inactive;
        else
            FlipperSprite.sprite = active;
    }

    /// <summary>
    /// Manages ImpactBall to every collied ball
    /// </summary>
    float ImpactBall()
    {
        float delay = 0f;
        bool cameraShook = false;

        // Nothing is struck, and 0 is returned, unless balls are tracked and the last SetCollision
        // state was true.
        if (!_collidingObjects.Count.Equals(0) && _collision)
        {
            for (int i = 0; i < _collidingObjects.Count; i++)
            {
                GameObject ballGameObject = _collidingObjects[i];

                // A ball already struck this swing is skipped.
                if (HitDuringUp.Contains(ballGameObject))
                    continue;

                HitDuringUp.Add(ballGameObject);

                Rigidbody2D ballRigid = ballGameObject.GetComponent<Rigidbody2D>();
                Ball2d ball = ballGameObject.GetComponent<Ball2d>();

                // Halves only the horizontal speed, so less of the ball's earlier sideways motion
                // adds to the push.
                ballRigid.velocity = new Vector2(ballRigid.velocity.x * 0.5f, ballRigid.velocity.y);
                ball.FastSwapLayers();

                // tangency is the ball's place along TopPoint to TipPoint as given by
                // GetInterpolatedPercentage; CalculateFlipperSetting maps it to an angle and a
                // power.
                float tangency = HelperMethods.GetInterpolatedPercentage(TopPoint.transform.position,
                                                                         TipPoint.transform.position,
                                                                         ballGameObject.transform.position);
                FlipperSetting config = HelperMethods.CalculateFlipperSetting(tangency);

                // Angle is divided by 90: an angle of 45 gives (0.5, 0.5), 0 gives (0, 1) straight
                // along y, and 90 gives (1, 0).
                Vector2 vectorForce = new Vector2(config.Angle / 90, 1 - Mathf.Abs(config.Angle / 90));

                ball.Shine();

                vectorForce.x *= _angleSign;

                // The direction is scaled by FlipImpulse, then each axis by config.Power; for
                // example (0.5, 0.5) with FlipImpulse 10 and Power (1, 2) gives (5, 10).
                Vector2 force = Vector2.Scale(vectorForce * FlipImpulse, config.Power);

                ballRigid.AddForce(force, ForceMode2D.Impulse);

                delay = GlobalDeclarations.FlipUpActivationDelay;

                // Only the first ball struck in a call shakes the camera.
                if (!cameraShook)
                    CalculateCameraShake(1.5f * vectorForce);

                cameraShook = true;
            }
        }

        return delay;
    }
    /// <summary>
    /// Uniforms profile shake names and triggers AnimationsManager.CameraShake
    /// </summary>
    /// <param name="magnitude">Force of the hit</param>
    void CalculateCameraShake(Vector3 magnitude)
    {
        string shakeName = RightFlipper ? GlobalDeclarations.FlipperRightShake : GlobalDeclarations.FlipperLeftShake;
        AnimationsManager.CameraShake(shakeName);
    }

    /// <summary>
    /// Check if flipper is up or down
    /// </summary>
    public bool IsUp()
    {
        // Up means a FlipUp that passed its canPlaySound check has run with no FlipDown since.
        return !canPlaySound;
    }
}
