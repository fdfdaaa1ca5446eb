/*
 * Defines the shared behaviour of board enemies: entering the board, sorting collisions and
 * triggers, the death sequence with its score and effects, an optional timed exit, and freezing.
 * Initialize runs the Init steps once and starts _EnterLevelIn. That coroutine keeps the enemy on
 * an entrance layer and sorting setup until its graphics have slid into place, then enables
 * physics. A ball, sonic ball or projectile hit sets _dying, asks the manager for a clone and adds
 * score, then starts _DeathSequence, which ends through _DieIn in NotifyDeathAndDestroy.
 * Coroutines run on MEC Timing and are added to _coroutineHandles, and moves and scales use
 * DOTween tweens.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

/// <summary>
/// Subclasses supply physics, main graphics, movement, sorting and shooting through the abstract
/// members below, and this class drives them in a fixed order.
/// </summary>
public abstract class BaseEnemy : CoreEnemy, IFreezeable
{
    /// <summary>
    /// Null is allowed here: CloneIfNeeded, NotifyDeathAndDestroy and BoundaryCollision skip the
    /// manager call when it is unset.
    /// </summary>
    [HideInInspector] public EnemyControllerBase MyManager;
    [HideInInspector] public bool IsAlive;
    [HideInInspector] public bool ShouldMove;
    /// <summary>
    /// Target of the exit move in _LeaveLevelIn, which first mirrors x, so with the default
    /// (20,20,0) the graphics head toward (-20,20,0).
    /// </summary>
    [HideInInspector] public Vector3 InitialPosition = new Vector3(20, 20, 0);
    [HideInInspector] [Tooltip("When this object was moved but must return to the original location")] public float yVariationApplied;

    [Header("Initial entry configuration:")]
    [Tooltip("Delay until moving into position")]
    public float MoveIntoPositionStart = 0.1f;

    [Tooltip("How long does it take for the GameObject to arrive to it's position")]
    public float MoveIntoPositionDuration = 2.5f;

    [Tooltip("Speed up or slow down entry by this value. Default is 1"), Range(.1f, 100)]
    public float EntrySpeedFactor = 1f;

    [HideInInspector] [Tooltip("This is the object I'm trying to avoid")]
    public GameObject AvoidedObject;

    /// <summary>
    /// When set, the kill count is raised at most once per enemy, guarded by _counted, by whichever
    /// of BallCollision, _DieIn or NotifyDeathAndDestroy gets there first.
    /// </summary>
    [HideInInspector] public bool CountsTowardsWinning;
    /// <summary>
    /// When set, PlayEffects skips the thread sleep, Explode skips the death sound, and _DieIn is
    /// passed false for canDropBall.
    /// </summary>
    [HideInInspector] public bool CollateralDamage;
    [HideInInspector] public GlobalDeclarations.InvaderType InvaderType;
    [HideInInspector] public bool IsClone;
    /// <summary>
    /// EffectsRoot stays visible during entry only when this is true and the enemy is not a clone.
    /// </summary>
    [HideInInspector] public bool ActivateEffectsDuringEntrance;

    [HideInInspector] [Tooltip("The path this Enemy is following, if any")]
    public IFollowPath FollowingPath;

    [HideInInspector] [Tooltip("When time is up, Enemy leaves the board")]
    public bool LeavesBoardAfterTimeUp;

    [HideInInspector] [Tooltip("How Long until the enemy leaves the board")]
    public float TimeToLeaveBoard;

    /// <summary>
    /// Seconds _EnterLevelIn waits, already on the entrance layer, before the graphics start
    /// sliding in.
    /// </summary>
    [HideInInspector] public float EnemyEntranceDelay;
    /// <summary>
    /// Adds a second projectile 0.25 s after the first in _AnimateShooting, and an extra 0.6 s wait
    /// in _LeaveLevelIn before the exit.
    /// </summary>
    [HideInInspector] public bool ShootTwice;
    [HideInInspector] protected GameObject _trailRenderer;

    /// <summary>
    /// Set in Awake as MoveIntoPositionDuration / EntrySpeedFactor, e.g. 2.5 / 2 = 1.25 s; the
    /// inspector Range keeps the factor at 0.1 or above.
    /// </summary>
    protected float _entranceAnimationDuration;

    [Header("Graphic's Root GameObject (all graphics go below this GO):")]
    public GameObject GraphicsRoot;

    [Header("Graphic's Root GameObject (all frozen graphics go below this GO):")]
    public GameObject FrozenGraphicsRoot;

    /// <summary>
    /// Hidden at init and shown in place of GraphicsRoot on death by fire; SetEnemySprites gives
    /// its SpriteRenderer the burnt sprite for the current type.
    /// </summary>
    [Header("Graphic's Root GameObject (all frozen graphics go below this GO):")]
    public GameObject FireGraphicsRoot;

    [Header("Effect's Root GameObject (all glows and grid effectors go below this GO):")]
    public GameObject EffectsRoot;

    /// <summary>
    /// ShouldCollide returns false while this is set.
    /// </summary>
    [Tooltip("The enemy will not be damaged until the shield is brought down")] public bool IsShielded;
    [Tooltip("The enemy will not be damaged until the shield is brought down")] public bool UnbreakableShield;
    [Tooltip("Change the enemy type each time we enable it?")] public bool RandomizeWhenEnabled;

    protected bool _disabled;
    protected bool _initialized;
    protected int _originalLayer;
    /// <summary>
    /// Sorting order restored after entry; the frozen overlay is drawn 5 above it, so an order of
    /// 10 puts the ice at 15.
    /// </summary>
    protected int _originalSortOrder;

    protected bool _counted;
    protected bool _punchingSize;
    protected GameObject _targetLock;

    /// <summary>
    /// True from Initialize until _DieIn clears it partway through the death animation; after that,
    /// wall hits no longer rotate or spark, and a splattering hit disables physics.
    /// </summary>
    protected bool _canBounce;
    protected Vector3 _initialGraphicsScale;
    protected GameObject _deathParticles;
    protected SpriteRenderer _backLight;
    protected GameObject _shadowFront;
    protected Vector3 _originalPosition;
    protected int _sortingOrder;
    /// <summary>
    /// ShouldTrigger only returns true while this is exactly zero.
    /// </summary>
    protected float _gravityScale;

    protected ApplyForceToVectorGrid _vectorGridForce;
    /// <summary>
    /// Seeded in Initialize with a random integer from 0 up to, not including,
    /// EnemyUpdateFrequency.
    /// </summary>
    protected int _frameCount;

    /// <summary>
    /// Killed by CommonCollision and ProjectileCollision once the enemy is dying.
    /// </summary>
    protected CoroutineHandle _shootingHandle;
    /// <summary>
    /// Both ice handles are killed before Freeze starts new ones, so a shine or melt left over from
    /// an earlier freeze cannot play over the new frozen state.
    /// </summary>
    protected CoroutineHandle _iceShineHandle;
    protected CoroutineHandle _meltIceHandle;

    public abstract void ManualUpdate(Vector3 velocity);
    public abstract void SetVelocity(Vector3 newVelocity);
    public abstract void Shoot();

    public abstract void InitPhysics();
    protected abstract void InitMainGraphics();
    public abstract void ChangeEnemyType(GlobalDeclarations.InvaderType newType);
    public abstract void SetSortingOrder(int newSortingOrder);
    public abstract void SetSortingLayer(int newSortingLayer);
    public abstract void ScaleEnemy(Vector3 scale, float duration, bool isTo = false);
    public abstract void MoveEnemy(Vector3 destination, float duration);

    public abstract Vector3 GetBaseScale();
    public abstract void EnablePhysics();
    public abstract void DisablePhysics();
    public abstract void ApplyFlyingForces(Vector3 collisionNormal, float forceScale);
    public abstract void SetGravityScale(float newScale);
    public abstract void ChangeLayer(int newLayer);
    public abstract void ShrinkCollider(float factor);

    /// <summary>
    /// A second call returns at once. The Init steps run before IsAlive is set and before the entry
    /// coroutine starts, so that coroutine finds graphics, frozen overlay and effects ready.
    /// </summary>
    public void Initialize()
    {
        if (_initialized)
        {
            return;
        }

        InitPhysics();
        InitMainGraphics();
        InitFrozenGraphics();
        InitFireGraphics();
        InitEffects();

        IsAlive = true;
        _initialized = true;
        _canBounce = true;

        _frameCount = UnityEngine.Random.Range(0, GlobalDeclarations.EnemyUpdateFrequency);

        // Entry begins on the MEC scheduler right after setup; its handle joins _coroutineHandles
        // alongside the others.
        _coroutineHandles.Add(Timing.RunCoroutine(_EnterLevelIn(EnemyEntranceDelay)));
    }

    private void InitFireGraphics()
    {
        FireGraphicsRoot.SetActive(false);
    }

    private void InitFrozenGraphics()
    {
        // The frozen overlay is white at 0.7 alpha and stays inactive until Freeze turns it on.
        var frozenRenderer = FrozenGraphicsRoot.GetComponent<SpriteRenderer>();

        var ICE_ALPHA = 0.7f;
        var color = Color.white;
        color.a = ICE_ALPHA;

        frozenRenderer.sortingOrder = (_originalSortOrder + 5);
        frozenRenderer.color = color;

        // Graphics scale is captured here, after the subclass's InitMainGraphics has run.
        _initialGraphicsScale = GraphicsRoot.transform.localScale;

        FrozenGraphicsRoot.SetActive(false);

        // Registration lets FreezeLogic find this object when freezing the board.
        RegisterWithFreezeManager();
    }

    private void InitEffects()
    {
        _vectorGridForce = GetComponent<ApplyForceToVectorGrid>();
    }

    public Vector3 GetInitialPosition()
    {
        return _originalPosition;
    }

    public override void Awake()
    {
        base.Awake();
        // Computed in Awake, before Initialize starts the entry coroutine that reads it.
        _entranceAnimationDuration = MoveIntoPositionDuration / EntrySpeedFactor;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Destroy(_targetLock);
    }

    /// <summary>
    /// Each enable picks a new random type when RandomizeWhenEnabled is set.
    /// </summary>
    private void OnEnable()
    {
        if (RandomizeWhenEnabled)
        {
            RandomizeEnemyType();
        }
    }

    /// <summary>
    /// Looks up every visual for the current InvaderType from EnemyManager; the trail gets the type
    /// colour darkened by CreateTrailRendererColor.
    /// </summary>
    protected void SetEnemySprites()
    {
        var invaderColor = EnemyManager.Instance.GetInvaderTypeColor(InvaderType);
        invaderColor = CreateTrailRendererColor(invaderColor);

        FireGraphicsRoot.GetComponent<SpriteRenderer>().sprite = EnemyManager.Instance.GetBurntSpriteByType(InvaderType);

        HelperMethods.ChangeParticleRendererColor(_trailRenderer, invaderColor);

        var animatorController = EnemyManager.Instance.GetAnimationByType(InvaderType);
        var graphicsAnimator = GraphicsRoot.GetComponent<Animator>();

        // With no animator controller for this type, any Animator a clone carried over is removed
        // and the method returns, so the death glow sprites below are not set.
        if (animatorController == null)
        {
            // Check if the cloned object had an animator and delete it.
            if (graphicsAnimator != null)
            {
                Destroy(graphicsAnimator);
            }

            return;
        }

        if (graphicsAnimator == null)
        {
            graphicsAnimator = GraphicsRoot.AddComponent<Animator>();
        }

        graphicsAnimator.runtimeAnimatorController = animatorController;

        var idleAnimation = animatorController.animationClips[0];
        var animationLength = animatorController.animationClips[0].length;

        // Each enemy starts the first clip at a random offset, so neighbours of the same type do
        // not animate in step.
        var startFrame = UnityEngine.Random.Range(0, animationLength);

        graphicsAnimator.Play(animatorController.animationClips[0].name, 0, startFrame);

        _deathParticles.GetComponent<SpriteRenderer>().sprite = EnemyManager.Instance.GetGlowSpriteByType(InvaderType);
        _deathParticles.GetComponent<DeathGlow>().SubParticleSprite = EnemyManager.Instance.GetGlowParticleByType(InvaderType);
    }

    public void CloneIfNeeded()
    {
        if (MyManager != null)
        {
            MyManager.CloneIfNeeded(this);
        }
    }

    /// <summary>
    /// Destroys the parent GameObject, which takes this enemy and its hierarchy with it.
    /// </summary>
    public void NotifyDeathAndDestroy()
    {
        if (MyManager != null)
        {
            MyManager.NotifyDeath(this);
        }

        if (CountsTowardsWinning && !_counted)
        {
            _counted = true;
            GameLogic2d.Instance.IncreaseKillCount();
        }

        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// Movement starts only after the delay, through _ActivateMovementsIn.
    /// </summary>
    public void InitializeFromBlock(float activateMovementsIn)
    {
        _coroutineHandles.Add(Timing.RunCoroutine(_ActivateMovementsIn(activateMovementsIn)));

        if (RandomizeWhenEnabled && RandomizeWhenEnabled)
        {
            RandomizeEnemyType();
        }
    }

    public void SetInitialPosition(Vector3 value)
    {
        _originalPosition = value;
    }

    /// <summary>
    /// CancelInvoke drops pending Invoke calls on this component, such as a queued
    /// DisableTrailRenderer, before gravity takes over.
    /// </summary>
    public void Fall()
    {
        CancelInvoke();
        SetGravityScale(GlobalDeclarations.EnemyGravity);
    }

    /// <summary>
    /// A pooled lock appears at start's position, becomes a child of this enemy and tweens to the
    /// enemy's local origin over TargetLockTime.
    /// </summary>
    public void CreateTargetLock(GameObject start, Ease easeType = Ease.Linear)
    {
        _targetLock = TrickPoolManager.Instance.GetTargetLock();

        _targetLock.SetActive(true);
        _targetLock.transform.position = start.transform.position;
        _targetLock.transform.parent = transform;

        _targetLock.transform.DOLocalMove(Vector3.zero, GlobalDeclarations.TargetLockTime).SetEase(easeType);
    }

    /// <summary>
    /// The end of _EnterLevelIn restores layer 11, so any other layer, including those set while
    /// dying, counts as entering here.
    /// </summary>
    public bool IsEntering()
    {
        return gameObject.layer != 11;
    }

    public float GetCurrentGravity()
    {
        return rigidbody2D.gravityScale;
    }

    public void SetTrailRendererEnabled(bool enabled = false, float delay = 0f)
    {
        _coroutineHandles.Add(Timing.RunCoroutine(_SetTrailRendererEnabledInternal(enabled, delay)));
    }

    /// <summary>
    /// Uses clip index 2 of the graphics animator and spawns the projectile at 60% of its length,
    /// so a 1 s clip fires at 0.6 s.
    /// </summary>
    public IEnumerator<float> _AnimateShooting()
    {
        var animator = GraphicsRoot.GetComponent<Animator>();
        var animatorController = animator.runtimeAnimatorController;
        var shootingAnimation = animatorController.animationClips[2];

        animator.Play(shootingAnimation.name, 0, 0);

        yield return Timing.WaitForSeconds(shootingAnimation.length*.6f);

        CreateProjectile();

        if (ShootTwice)
        {
            yield return Timing.WaitForSeconds(.25f);
            CreateProjectile();
        }
    }

    /// <summary>
    /// Spawns a pooled projectile 0.2 units below the enemy; the offset makes the direction
    /// (0,-1,0), so the rotation from Vector3.down is identity.
    /// </summary>
    private void CreateProjectile()
    {
        var projectile = TrickPoolManager.Instance.GetBasicEnemyProjectile();
        var projectileAnimator = projectile.GetComponent<Animator>();
        var projectileAnimatorController = projectileAnimator.runtimeAnimatorController;
        var projectileAnimation = projectileAnimatorController.animationClips[0];

        projectileAnimator.Play(projectileAnimation.name, 0, 0);

        projectile.SetActive(true);

        var position = transform.position;
        var projectilePosition = position;

        projectilePosition.y -= .2f;

        projectile.transform.position = projectilePosition;

        var spitSplash = TrickPoolManager.Instance.GetSpitParticles();
        spitSplash.SetActive(true);
        spitSplash.transform.position = projectilePosition;

        var projectileDirection = (projectilePosition - position).normalized;

        var force = projectileDirection*GlobalDeclarations.ShootingForce;

        // The impulse is ShootingForce downward, scaled by a random 0.6 to 0.8, so projectiles
        // vary in speed.
        var forceMagnitudeMultiplier = UnityEngine.Random.Range(.6f, .8f);

        projectile.GetComponent<Rigidbody2D>().AddForce(force*forceMagnitudeMultiplier, ForceMode2D.Impulse);

        var originalScale = projectile.transform.localScale;
        // The projectile grows from zero to its pooled scale over 0.25 s.
        projectile.transform.localScale = Vector3.zero;
        projectile.transform.DOScale(originalScale, .25f);

        var projectileRotation = Quaternion.FromToRotation(Vector3.down, projectileDirection);

        projectile.transform.eulerAngles = projectileRotation.eulerAngles;

        MusicManager.Instance.PlayLaserHit();
    }

    /// <summary>
    /// Enabling cancels a queued deactivation so a quick off-then-on keeps the trail visible;
    /// disabling stops emission at once but hides the object 1.5 s later.
    /// </summary>
    private IEnumerator<float> _SetTrailRendererEnabledInternal(bool enabled = false, float delay = 0f)
    {
        if (delay > 0)
        {
            yield return Timing.WaitForSeconds(delay);
        }

        // The vector grid force is switched together with the trail, and only when a trail exists.
        if (_trailRenderer != null)
        {
            if (_vectorGridForce != null)
            {
                _vectorGridForce.enabled = enabled;
            }

            if (enabled)
            {
                CancelInvoke("DisableTrailRenderer");
                _trailRenderer.SetActive(true);
            }
            else
            {
                Invoke("DisableTrailRenderer", 1.5f);
            }

            HelperMethods.SetParticleRendererEmission(_trailRenderer, enabled);
        }
    }

    private void DisableTrailRenderer()
    {
        _trailRenderer.SetActive(false);
    }

    /// <summary>
    /// Scales RGB by 0.8 and keeps alpha, e.g. (1, 0.5, 0, 1) becomes (0.8, 0.4, 0, 1).
    /// </summary>
    protected Color CreateTrailRendererColor(Color originalColor)
    {
        var fadDownPercent = .8f;

        var newColor = new Color(originalColor.r* fadDownPercent, originalColor.g* fadDownPercent, originalColor.b* fadDownPercent, originalColor.a);

        return newColor;
    }

    private void RandomizeEnemyType()
    {
        var enumValues = System.Enum.GetValues(typeof (GlobalDeclarations.InvaderType));
        // The integer Random.Range excludes its upper bound and starts at 1, so index 0 of the
        // enum is never chosen.
        var randomType = (GlobalDeclarations.InvaderType) enumValues.GetValue(UnityEngine.Random.Range(1, enumValues.Length));

        ChangeEnemyType(randomType);
    }

    /// <summary>
    /// Entry moves the root to _originalPosition and gives GraphicsRoot a local offset equal to the
    /// root's old world coordinates, then tweens that offset to zero so the graphics slide onto the
    /// root.
    /// </summary>
    private IEnumerator<float> _EnterLevelIn(float seconds)
    {
        // Change layer so this enemy only collides with playing surface
        gameObject.layer = 29;
        _shadowFront.SetActive(true);

        SetSortingOrder(GlobalDeclarations.EnemyEntranceSortOrder);
        SetSortingLayer(-565792089);

        HelperMethods.ChangeParticleRendererSortOrder(_trailRenderer, GlobalDeclarations.EnemyEntranceSortOrder - 10);

        Vector3 currentPosition = transform.position;
        transform.position = _originalPosition;
        GraphicsRoot.transform.localPosition = currentPosition;

        if (_vectorGridForce != null)
        {
            _vectorGridForce.enabled = false;
        }

        if (!ActivateEffectsDuringEntrance || IsClone)
        {
            EffectsRoot.SetActive(false);
        }

        // While waiting, the enemy sits on the entrance layer and sorting, with the grid force
        // off.
        yield return Timing.WaitForSeconds(seconds);

        // Checking against null since the parent has not been destroyed
        if (gameObject == null)
        {
            yield break;
        }

        // The exit timer starts here, e.g. TimeToLeaveBoard 10 with a 2.5 s entrance gives 10 + 3
        // = 13 s.
        if (LeavesBoardAfterTimeUp)
        {
            // Animation for when deaing time up.
            _coroutineHandles.Add(Timing.RunCoroutine(_LeaveLevelIn(TimeToLeaveBoard + _entranceAnimationDuration * 1.2f)));
        }

        GraphicsRoot.transform.DOLocalMove(Vector3.zero, _entranceAnimationDuration).SetEase(Ease.Linear);

        yield return Timing.WaitForSeconds(_entranceAnimationDuration);

        if (GraphicsRoot == null)
        {
            yield break;
        }

        // A short scale punch marks the landing before the enemy becomes collidable.
        transform.DOPunchScale(Vector3.one*.9f, 1, 4, .1f);

        if (_vectorGridForce != null)
        {
            _vectorGridForce.enabled = true;
        }

        // Return this enemy to a collidable layer
        gameObject.layer = 11;
        _shadowFront.SetActive(false);

        SetSortingOrder(_originalSortOrder);
        SetSortingLayer(0);

        HelperMethods.ChangeParticleRendererSortOrder(_trailRenderer, _originalSortOrder - 10);
        // The trail fades out 0.25 s after landing rather than cutting off.
        SetTrailRendererEnabled(false, .25f);
        EnablePhysics();
        EffectsRoot.SetActive(true);
    }

    /// <summary>
    /// Resumes tweens paused by Freeze, clears the frozen overlay and lets movement start.
    /// </summary>
    private IEnumerator<float> _ActivateMovementsIn(float seconds)
    {
        yield return Timing.WaitForSeconds(seconds);
        transform.DOPlay();
        FrozenGraphicsRoot.SetActive(false);
        ShouldMove = true;
    }

    /// <summary>
    /// Shoots shootAnimDuration before leaving: a request of 13 s waits 11.175 s, shoots, then
    /// waits 1.825 s; requests below shootAnimDuration plus the entrance time are raised to that
    /// minimum.
    /// </summary>
    private IEnumerator<float> _LeaveLevelIn(float seconds)
    {
        var shootAnimDuration = 1.825f;

        // Waits until it fades out before killing it
        var minDuration = shootAnimDuration + _entranceAnimationDuration;

        if (seconds < minDuration)
        {
            seconds = minDuration;
        }

        yield return Timing.WaitForSeconds(seconds - shootAnimDuration);

        if (!_dying && GameLogic2d.IsShootingEnabled)
        {
            Shoot();
        }

        if (ShootTwice)
        {
            yield return Timing.WaitForSeconds(.6f);
        }

        yield return Timing.WaitForSeconds(shootAnimDuration);
        
        // If a hit already started dying, the exit is skipped and the death path finishes the
        // enemy.
        if (!_dying)
        {
            // Change layer so this enemy only collides with playing surface
            gameObject.layer = 29;
            _shadowFront.SetActive(true);

            // Setting _dying first makes CommonCollision, ProjectileCollision and
            // SonicBallCollision ignore later hits during the exit.
            _dying = true;

            SetTrailRendererEnabled(true);
            DisablePhysics();

            SetSortingOrder(GlobalDeclarations.EnemyEntranceSortOrder);
            SetSortingLayer(-565792089);

            HelperMethods.ChangeParticleRendererSortOrder(_trailRenderer, GlobalDeclarations.EnemyEntranceSortOrder - 10);

            yield return Timing.WaitForSeconds(.1f);

            if (_vectorGridForce != null)
            {
                _vectorGridForce.enabled = false;
            }

            EffectsRoot.SetActive(false);

            // Mirroring x sends the exit to the opposite side from InitialPosition's last value.
            InitialPosition.x = -InitialPosition.x;

            // The clone is requested before the exit so a replacement can appear while this one
            // leaves.
            CloneIfNeeded();

            // Exit animation
            var timeElapsed = 0f;

            // Runs for entrance duration × EnemyEntranceSpeed seconds and moves the graphics at
            // that same product in units per second in world space, e.g. 2.5 × 2 gives 5 s at 5
            // units/s.
            while (timeElapsed < _entranceAnimationDuration*GlobalDeclarations.EnemyEntranceSpeed)
            {
                var step = _entranceAnimationDuration*GlobalDeclarations.EnemyEntranceSpeed*Time.deltaTime;
                timeElapsed += Time.deltaTime;

                if (GraphicsRoot != null)
                {
                    GraphicsRoot.transform.position = Vector3.MoveTowards(GraphicsRoot.transform.position, InitialPosition, step);
                }

                yield return 0;
            }

            // The manager is told directly, so an exit does not raise the kill count.
            MyManager.NotifyDeath(this);

            Destroy(_targetLock);
            Destroy(transform.parent.gameObject);
        }
    }

    protected bool ShouldCollide()
    {
        if (IsShielded)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Triggers only count for an enemy that is neither disabled nor dying and has zero stored
    /// gravity scale.
    /// </summary>
    protected bool ShouldTrigger()
    {
        if (_disabled)
        {
            return false;
        }

        if (_dying)
        {
            return false;
        }
        if (!_gravityScale.Equals(0))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The kill cam shows only when MissionSystem reports that this score completes a mission.
    /// </summary>
    private void ForceKillCam(GameObject target, bool countsTowardsWinning, int enemyScore)
    {
        if (MissionSystem.WillCompleteMission(enemyScore, countsTowardsWinning))
        {
            GameLogic2d.Instance.ShowKillCam(target, this);
        }
    }

    private void PlayEffects()
    {
        BoardStateManager.Instance.TurnUpGridLight();

        if (!CollateralDamage)
        {
            GameLogic2d.Instance.SleepThread(40);
        }
    }

    /// <summary>
    /// Dispatches on the other object's tag; any unlisted tag returns false.
    /// </summary>
    protected bool HandleCollisions(Collision2D collision)
    {
        switch (collision.gameObject.tag)
        {
            case "BALL":
                return BallCollision(collision);
            case "BOUNDARY":
            case "BOARD":
            case "INVINCIBLE":
            case "BUMPER":
            case "DESTRUCTIBLE":
                return WallCollision(collision);
        }

        return false;
    }

    /// <summary>
    /// A BASEGAMEOVER trigger starts the game's destruction process but still returns false.
    /// </summary>
    protected bool HandleTriggers(Collider2D collider)
    {
        switch (collider.gameObject.tag)
        {
            case "SONICBALL":
                return SonicBallCollision(collider.gameObject);
            case "BASEGAMEOVER":
                GameLogic2d.Instance.InitDestructionProcess();
                break;
        }

        return false;
    }

    /// <summary>
    /// Only dying enemies react to walls and return true; a live enemy instead hands the hit to
    /// BoundaryCollision and returns false.
    /// </summary>
    private bool WallCollision(Collision2D collision)
    {
        if (_dying)
        {
            var collisionPoint = collision.contacts[0];

            if (_canBounce)
            {
                // The rotation aims up at the contact point taken as a direction from the world
                // origin; x and y are zeroed, so the tween turns only about z over 2 s.
                var newRotation = Quaternion.FromToRotation(transform.up, collisionPoint.point.normalized);
                var euler = newRotation.eulerAngles;
                euler.x = 0;
                euler.y = 0;
                transform.DORotate(euler, 2);

                InstantiateWallImpactParticle(collisionPoint, collision.relativeVelocity.magnitude);

                PlayEffects();
            }

            // Enemies of type Other make no squish or splatter.
            if (!InvaderType.Equals(GlobalDeclarations.InvaderType.Other))
            {
                MusicManager.Instance.PlaySmallSquishSound();

                TrickPoolManager.Instance.LeaveSplatter(Color.white, collisionPoint.point, GetCollisionMagnitudeMultiplier(collision), collision.gameObject, true,
                    InvaderType, 0, GlobalDeclarations.EnemySplatterAmount);

                if (!_canBounce)
                {
                    DisablePhysics();
                }
            }

            return true;
        }

        BoundaryCollision();

        return false;
    }

    /// <summary>
    /// Maps impact speed into splatter scale, e.g. with MinSplatterForce 2 and MaxSplatterForce 12,
    /// speed 7 gives 0.5, then MinScale + 0.5 × (MaxScale − MinScale); speeds at or below the
    /// minimum give 0, and speeds above the maximum are not clamped.
    /// </summary>
    private float GetCollisionMagnitudeMultiplier(Collision2D collision)
    {
        var magnitude = collision.relativeVelocity.magnitude;

        var magnitudeRange = GlobalDeclarations.MaxSplatterForce - GlobalDeclarations.MinSplatterForce;
        var percenteageMagnitude = (magnitude - GlobalDeclarations.MinSplatterForce)/magnitudeRange;

        if (percenteageMagnitude <= 0)
        {
            return 0;
        }

        percenteageMagnitude = GlobalDeclarations.MinSplatterScale + (GlobalDeclarations.MaxSplatterScale - GlobalDeclarations.MinSplatterScale)*percenteageMagnitude;

        return percenteageMagnitude;
    }

    /// <summary>
    /// Uses _disabled as well as _dying so one sonic pass counts once; the ball gets an upward
    /// 3-unit impulse and the enemy dies after 0.2 s.
    /// </summary>
    private bool SonicBallCollision(GameObject collisionObject)
    {
        if (_disabled || _dying)
        {
            return false;
        }

        _disabled = true;
        gameObject.layer = 28;

        var ballScript = collisionObject.transform.parent.GetComponent<Ball2d>();

        // The push direction runs from the ball to the enemy and stands in for a contact normal.
        var ballDirection = (transform.position - collisionObject.transform.position).normalized;
        var forcePosition = transform.position;

        ballScript.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.up*3f, ForceMode2D.Impulse);

        PlayEffects();

        InstantiateImpactParticle(transform.position, GlobalDeclarations.BallCollisionEffectForce);

        return CommonCollision(ballScript, ballDirection, forcePosition, 0.2f, GlobalDeclarations.SonicBallForceMagnitude);
    }

    /// <summary>
    /// The kill count is raised before the dying check, so a hit on an already dying enemy can
    /// still count it once.
    /// </summary>
    private bool BallCollision(Collision2D collision)
    {
        var ballScript = collision.gameObject.GetComponent<Ball2d>();
        var ballRigidbody = ballScript.rigidbody2D;

        var mainContactPoint = collision.contacts[0];
        
        if (CountsTowardsWinning && !_counted)
        {
            GameLogic2d.Instance.IncreaseKillCount();
            _counted = true;
        }

        if (_dying)
        {
            InstantiateBallImpactParticle(mainContactPoint, GlobalDeclarations.BallCollisionEffectForce);
            return false;
        }

        ChangeLayer(27);

        // Only normal and ice balls spawn the impact particle here.
        var isNormalBall = ballScript.GetBallType().Equals(GlobalDeclarations.PowerUps.NormalBall) ||
                           ballScript.GetBallType().Equals(GlobalDeclarations.PowerUps.IceBall);

        if (isNormalBall)
        {
            InstantiateBallImpactParticle(mainContactPoint, GlobalDeclarations.BallCollisionEffectForce);
        }

        PlayEffects();

        // Launch strength scales with how hard the ball hit, through ConvertForceMagnitudeToScale.
        var currentForcePercent = HelperMethods.ConvertForceMagnitudeToScale(collision.relativeVelocity.magnitude);

        return CommonCollision(
            ballScript,
            mainContactPoint.normal,
            mainContactPoint.point,
            0,
            GlobalDeclarations.BallForceMagnitude*currentForcePercent);
    }

    /// <summary>
    /// A second call finds _dying set and returns false. The first stores the current position when
    /// no path is followed, asks for a clone, stops tweens without completing them and stops
    /// shooting.
    /// </summary>
    private bool CommonCollision(Ball2d ballScript, Vector3 normalPoint, Vector3 collisionPoint, float delay, float collisionMagnitude)
    {
        if (_dying)
        {
            return false;
        }

        _dying = true;

        if (FollowingPath == null)
        {
            _originalPosition = transform.position;
        }

        CloneIfNeeded();

        transform.DOKill(false);

        Timing.KillCoroutines(_shootingHandle);

        var deathType = ballScript.GetDeathCausedType();

        // A normal death keeps physics with a 70% collider and gravity so the body flies off;
        // other death types stop physics.
        if (deathType.Equals(GlobalDeclarations.DeathType.NormalDeath))
        {
            ShrinkCollider(0.7f);
            SetGravityScale(GlobalDeclarations.EnemyGravity);
        }
        else
        {
            DisablePhysics();
        }

        var gMult = ballScript.GetScoreMultiplier(1);
        // The score is added immediately; the popup in _DeathSequence shows it with the same
        // multiplier, even if the chain has changed it during the delay.
        var enemyScore = GlobalDeclarations.BaseEnemyScore * gMult;

        ForceKillCam(ballScript.gameObject, CountsTowardsWinning, enemyScore);
        ScoreManager.Instance.AddScore(enemyScore);

        _coroutineHandles.Add(Timing.RunCoroutine(_DeathSequence(normalPoint, collisionPoint, gMult, deathType, delay, collisionMagnitude)));

        return true;
    }

    /// <summary>
    /// Both callers here leave addScore false because they already added the score; the popup
    /// appears at half the hit animation length.
    /// </summary>
    public IEnumerator<float> _DeathSequence(Vector3 collisionNormal, Vector3 collisionPoint, int forceMultiplier, GlobalDeclarations.DeathType deathType,
        float delay,
        float forceScale,
        bool addScore = false)
    {
        yield return Timing.WaitForSeconds(delay);

        if (deathType.Equals(GlobalDeclarations.DeathType.NormalDeath))
        {
            ApplyFlyingForces(collisionNormal, forceScale);
            SetTrailRendererEnabled(true);
        }

        var hitAnimDuration = PlayHitAnimation(deathType);

        ScoreManager.Instance.ShowScore(GlobalDeclarations.BaseEnemyScore*forceMultiplier, transform.position, hitAnimDuration*.5f, transform);

        if (addScore)
        {
            ScoreManager.Instance.AddScore(GlobalDeclarations.BaseEnemyScore*Ball2d.GlobalScoreMultiplier);
        }

        Explode(deathType, collisionPoint, hitAnimDuration, forceMultiplier);

        _coroutineHandles.Add(Timing.RunCoroutine(_DieIn(hitAnimDuration, gameObject, !CollateralDamage)));
    }

    /// <summary>
    /// Splits the wait in two, e.g. seconds 1 with a bounce offset of 0.4: bouncing stops at 0.4 s
    /// and destruction follows 0.54 s later.
    /// </summary>
    private IEnumerator<float> _DieIn(float seconds, GameObject victim, bool canDropBall)
    {
        if (CountsTowardsWinning && !_counted)
        {
            GameLogic2d.Instance.IncreaseKillCount();
            _counted = true;
        }

        yield return Timing.WaitForSeconds(seconds*GlobalDeclarations.DeathAnimationBounceOffset);

        _canBounce = false;

        yield return Timing.WaitForSeconds(seconds*(1 - GlobalDeclarations.DeathAnimationBounceOffset)*0.9f);

        NotifyDeathAndDestroy();
    }

    /// <summary>
    /// Death by fire swaps in the burnt graphics and returns a fixed 1.5 s. Other deaths play clip
    /// index 1 and return its length minus 0.05 s, so a 0.8 s clip returns 0.75.
    /// </summary>
    private float PlayHitAnimation(GlobalDeclarations.DeathType deathType)
    {
        var hitAnimation =0f;
        var animationIndex = 0;

        switch (deathType)
        {
            case GlobalDeclarations.DeathType.DeathByFire:
                GraphicsRoot.SetActive(false);
                FireGraphicsRoot.SetActive(true);
                EffectsRoot.SetActive(false);

                return 1.5f;
            default:
                animationIndex = 1;

                MusicManager.Instance.PlaySquishingSound(.5f);
                break;
        }

        hitAnimation = animator.runtimeAnimatorController.animationClips[animationIndex].length - 0.05f;
        animator.Play(animator.runtimeAnimatorController.animationClips[animationIndex].name, 0, 0);

        // The trail is turned off when bouncing stops, at the bounce-offset fraction of the
        // animation.
        SetTrailRendererEnabled(false, hitAnimation*GlobalDeclarations.DeathAnimationBounceOffset);
        DisperseGlow();

        return hitAnimation;
    }

    /// <summary>
    /// Follows the same first steps as CommonCollision, but always gives a gravity death with the
    /// projectile force.
    /// </summary>
    public void ProjectileCollision(GameObject projectile)
    {
        if (_disabled || _dying)
        {
            return;
        }

        _dying = true;

        if (FollowingPath == null)
        {
            _originalPosition = transform.position;
        }

        CloneIfNeeded();

        transform.DOKill(false);

        Timing.KillCoroutines(_shootingHandle);

        SetGravityScale(GlobalDeclarations.EnemyGravity);

        gameObject.layer = 27;

        // The fallback point is the projectile position plus half the enemy-to-projectile vector;
        // a raycast 1.1 times that distance replaces it with the real hit point when it finds one.
        var sourceRayCast = projectile.transform.position - transform.position;
        var collisionPoint = projectile.transform.position + sourceRayCast*0.5f;
        // The mask covers only the layer set just above.
        var ray = Physics2D.Raycast(projectile.transform.position, sourceRayCast, sourceRayCast.magnitude*1.1f, 1 << gameObject.layer);

        if (ray)
        {
            collisionPoint = ray.point;
        }

        var gMult = Ball2d.GlobalScoreMultiplier;

        ScoreManager.Instance.AddScore(GlobalDeclarations.BaseEnemyScore * Ball2d.GlobalScoreMultiplier);
        PlayEffects();

        // The normal passed here is the hit point taken as a direction from the world origin.
        _coroutineHandles.Add(Timing.RunCoroutine(_DeathSequence(collisionPoint.normalized, collisionPoint, gMult, GlobalDeclarations.DeathType.NormalDeath, 0f,
            GlobalDeclarations.ProjectileForceMagnitude)));
    }

    /// <summary>
    /// Unparenting lets the glow stay in the scene after the enemy's hierarchy is destroyed.
    /// </summary>
    private void DisperseGlow()
    {
        if (_deathParticles == null)
        {
            return;
        }

        _deathParticles.transform.parent = null;
        _deathParticles.SetActive(true);
    }

    private void ReenablePunch()
    {
        _punchingSize = false;
    }

    private void InstantiateImpactParticle(Vector3 mainContactPoint, float collisionMagnitude)
    {
        var dischargeEffect = TrickPoolManager.Instance.GetBalVsEnemyEffect();
        
        dischargeEffect.transform.position = mainContactPoint;
    }

    private void InstantiateBallImpactParticle(ContactPoint2D mainContactPoint, float collisionMagnitude)
    {
        var dischargeEffect = TrickPoolManager.Instance.GetBalVsEnemyEffect();

        dischargeEffect.transform.position = mainContactPoint.point;
    }

    /// <summary>
    /// The sparks come from a pool picked by impact speed and are turned so their left axis follows
    /// the contact normal.
    /// </summary>
    private void InstantiateWallImpactParticle(ContactPoint2D mainContactPoint, float collisionMagnitude)
    {
        var sparksEffect = TrickPoolManager.Instance.GetImpactParticleByMagnitude(collisionMagnitude);

        sparksEffect.transform.rotation = Quaternion.FromToRotation(Vector3.left, mainContactPoint.normal);
        sparksEffect.transform.position = mainContactPoint.point;
    }

    /// <summary>
    /// Enemies still entering, or on any layer other than 11, ignore boundaries; a moving enemy
    /// asks its manager to reverse the group.
    /// </summary>
    public void BoundaryCollision()
    {
        if (IsEntering())
        {
            return;
        }

        if (ShouldMove && MyManager != null)
        {
            MyManager.ChangeDirection();
        }
    }

    /// <summary>
    /// A normal death on a frozen enemy becomes death by ice and plays the ice break, and the death
    /// sound follows the final type.
    /// </summary>
    public void Explode(GlobalDeclarations.DeathType deathType, Vector2 explosionCoordinate, float timeUntilDeath = 0.3f, int scoreMultiplier = 1)
    {
        GameObject source = null;

        switch (deathType)
        {
            case GlobalDeclarations.DeathType.NormalDeath:
                if (FrozenGraphicsRoot.activeSelf)
                {
                    deathType = GlobalDeclarations.DeathType.DeathByIce;
                    PlayIceBreakAnimation();
                }
                break;
            case GlobalDeclarations.DeathType.DeathByFire:
                break;
        }

        if (source != null)
        {
            source.transform.position = explosionCoordinate;
            source.SetActive(true);
        }

        if (!CollateralDamage)
        {
            MusicManager.Instance.PlayDeathSound(deathType, InvaderType);
        }
    }

    /// <summary>
    /// The shine is stopped first so it cannot override the break clip at index 1.
    /// </summary>
    private void PlayIceBreakAnimation()
    {
        Timing.KillCoroutines(_iceShineHandle);
        var animator = FrozenGraphicsRoot.GetComponent<Animator>();
        animator.Play(animator.runtimeAnimatorController.animationClips[1].name, 0, 0);
    }

    private IEnumerator<float> _PlayIceShineAnimation()
    {
        // The shine waits a random time between 0 and twice the freeze duration, and Unfreeze
        // kills it if it has not played yet.
        var delay = UnityEngine.Random.Range(0, FreezeLogic.Instance.FreezeDuration * 2);
        yield return Timing.WaitForSeconds(delay);

        var animator = FrozenGraphicsRoot.GetComponent<Animator>();

        animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0);
    }

    /// <summary>
    /// Plays melt clip index 3, then resumes tweens, hides the ice and picks up the group's current
    /// velocity from the manager.
    /// </summary>
    private IEnumerator<float> _MeltIce()
    {
        var animator = FrozenGraphicsRoot.GetComponent<Animator>();

        var meltAnimation = animator.runtimeAnimatorController.animationClips[3];


        animator.Play(meltAnimation.name, 0, 0);

        yield return Timing.WaitForSeconds(meltAnimation.length);

        transform.DOPlay();
        FrozenGraphicsRoot.SetActive(false);
        ShouldMove = true;
        SetVelocity(MyManager.CurrentGroupVelocity);
    }

    /// <summary>
    /// Only enemies on the board layer freeze. Earlier melt and shine coroutines are killed so a
    /// re-freeze during a melt does not resume movement when that melt ends.
    /// </summary>
    public void Freeze()
    {
        // Ignore freeze if not on board
        if (gameObject.layer != 11)
        {
            return;
        }

        Timing.KillCoroutines(_meltIceHandle);
        Timing.KillCoroutines(_iceShineHandle);

        var animator = GraphicsRoot.GetComponent<Animator>();
        animator.enabled = false;

        ShouldMove = false;
        transform.DOPause();

        FrozenGraphicsRoot.SetActive(true);

        // The freeze score is saved and shown, scaled by the global score multiplier.
        ScoreManager.Instance.SaveAndShowScore(GlobalDeclarations.FreezeEnemyScore * Ball2d.GlobalScoreMultiplier, transform.position, 0.2f, transform);

        SetVelocity(Vector3.zero);

        _coroutineHandles.Add(_iceShineHandle = Timing.RunCoroutine(_PlayIceShineAnimation()));

    }

    /// <summary>
    /// Movement comes back only after the melt animation finishes in _MeltIce.
    /// </summary>
    public void Unfreeze()
    {
        Timing.KillCoroutines(_iceShineHandle);
        var animator = GraphicsRoot.GetComponent<Animator>();
        animator.enabled = true;
        _coroutineHandles.Add(_meltIceHandle = Timing.RunCoroutine(_MeltIce()));
    }

    public void RegisterWithFreezeManager()
    {
        FreezeLogic.Instance.RegisterWithFreezeManager(gameObject);
    }
}
