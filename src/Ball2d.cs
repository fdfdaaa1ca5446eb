/*
 * Drives one pinball ball: it caps its speed, animates rolling and plays the rolling sound,
 * switches its trails, plays effects and sounds on collisions, detects loss and keeps the score
 * multiplier chain. FixedUpdate caps the speed against the position recorded in the previous
 * physics step. Update checks the fall-out line, moves the texture through DoRolling and switches
 * the trails. Collision and loss handling run as tagged coroutines, each stopping earlier ones
 * with the same tag. Each SetIsRolling raises a count that StopRolling lowers, and only the drop
 * to zero clears rolling. The static chain and multiplier fields are shared by every ball.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using PigeonCoopToolkit.Effects.Trails;
using Image = UnityEngine.UI.Image;


public class Ball2d : TrickBehaviour2D {

    /// <summary>
    /// Enemies hit in the current chain, shared by all balls; GetScoreMultiplier adds to it and
    /// ForceScoreMultiplier overwrites it.
    /// </summary>
    public static int GlobalNumberOfEnemiesInChain;
    /// <summary>
    /// Starts at 1 and is compared against new values, so a popup spawns only when the multiplier
    /// rises.
    /// </summary>
    public static int GlobalScoreMultiplier = 1;
    /// <summary>
    /// Counts rolling surfaces currently touched by all balls; each ball stops rolling only when
    /// its own count drops back to zero.
    /// </summary>
    public static int RollingSurfacesCount;
    /// <summary>
    /// This ball's own count of surfaces; StopRolling refuses to go below zero, so the static total
    /// is only lowered for surfaces this ball registered.
    /// </summary>
    private int _rollingSurfacesCount;

    private Animator _innerGlow;
    private SpriteRenderer _mainBallSprite;

    /// <summary>
    /// Position at the last FixedUpdate; LimitSpeed measures one physics step of travel from it.
    /// </summary>
    private Vector3 _previousPosition;
    /// <summary>
    /// Position at the end of the last Update; DoRolling turns the per-frame displacement from it
    /// into texture scroll or rotation.
    /// </summary>
    private Vector3 _previousPositionForRollingCalculations;
    private Vector3 _previousVelocity;
    /// <summary>
    /// Layer that RestoreLayer returns to after FastSwapLayers or a ramp change through
    /// ChangeLayer.
    /// </summary>
    private int _outsideRampLayer;
    private MaskedSpriteOffset _maskedSpriteOffset;
    private SpriteRenderer _ballTexture;
    private SpriteRenderer _effectsSpriteRenderer;
    private Transform _maskedSpriteRoot;
    private SmoothTrail _trailRenderer;
    private SpriteRenderer _ballGlow;

    private Material _trailParticlesMaterial;
    private Material _emissionTrailMaterial;
    private ParticleBasedTrail _particleBasedTrail;
    private int _lastRecordedBoardState;
    
    private GameObject _normalBall;
    private GameObject _activeSprite;
    private CoroutineHandle _restoreNormalBallHandle;

    private GlobalDeclarations.PowerUps _currentBallType;
    private GlobalDeclarations.InvaderType _killingEnergyType;

    private bool _escapingBlackHole;
    private bool _internalRolling;
    private bool _canOverrideLayer = true;

    private int _originalOrder;

    [HideInInspector]
    public float MultiplierLastFrame;

    private int _raycastLayerMask;
    private float _radius;
    /// <summary>
    /// Distance covered in one full turn of the ball, in world units.
    /// </summary>
    private float _fullRotationMovementMagnitude;
    
    /// <summary>
    /// Velocity kept for ResumeBall; PauseBall stores it, and DoRolling refreshes it on frames when
    /// the ball is not paused.
    /// </summary>
    private Vector3 _cachedVelocity;
    /// <summary>
    /// Last per-frame texture offset, re-applied while paused so the texture keeps moving.
    /// </summary>
    private Vector2 _cachedOffset;
    private bool _isPaused;
    
    private bool _soundOnlyRolling;

    [HideInInspector] 
    public bool IsRolling;

    [HideInInspector] 
    public bool IsHolyBall;

    public override void Awake()
    {
        base.Awake();
        
        rigidbody2D.mass = GlobalDeclarations.BallMass;
        rigidbody2D.gravityScale = GlobalDeclarations.BallGravity;
        transform.localScale = GlobalDeclarations.BallScale;
        // Collider radius in local units; it is scaled by the local scale set just above when the
        // circumference is computed.
        _radius = ((CircleCollider2D)collider2D).radius;

        // Every child lookup depends on these exact child names and paths; a missing child throws
        // here.
        _normalBall = transform.Find("NormalSprite").gameObject;
        _innerGlow = transform.Find("InnerGlow").GetComponent<Animator>();
        _maskedSpriteRoot = transform.Find("MaskedSpriteRoot");
        _maskedSpriteOffset = _maskedSpriteRoot.Find("MaskedSprite").GetComponent<MaskedSpriteOffset>();

        _ballTexture = _maskedSpriteRoot.Find("MaskedSprite").GetComponent<SpriteRenderer>();
        _effectsSpriteRenderer = GetComponent<SpriteRenderer>();

        _activeSprite = _normalBall;
        _mainBallSprite = _normalBall.GetComponent<SpriteRenderer>();
        _trailRenderer = _normalBall.transform.Find("EmissionTrail").GetComponent<SmoothTrail>();
        _ballGlow = _normalBall.transform.Find("NormalBallEmission").GetComponent<SpriteRenderer>();

        _trailParticlesMaterial = _normalBall.transform.Find("NormalBallEmission/Particles").GetComponent<Renderer>().material;
        _emissionTrailMaterial = _trailRenderer.TrailData.TrailMaterialPrefab;
        
        _particleBasedTrail = _normalBall.transform.Find("BallTrail").GetComponent<ParticleBasedTrail>();

        // No board state is -1, so the first SetNormallBallTrailState call always applies the
        // colors.
        _lastRecordedBoardState = -1;

        BaseSortOrder = GlobalDeclarations.BallSpriteOrder;
        _originalOrder = GlobalDeclarations.BallSpriteOrder;

        _killingEnergyType = GlobalDeclarations.InvaderType.Other;
        _previousPosition = this.transform.position;
        _previousPositionForRollingCalculations = this.transform.position;
        _outsideRampLayer = this.gameObject.layer;

        // Circumference in world units, e.g. radius 0.5 at scale 2 gives 2π × 0.5 × 2 ≈ 6.28.
        _fullRotationMovementMagnitude = 2*Mathf.PI * _radius * transform.localScale.x;

        MultiplierLastFrame = 1;

        // Seeding the recorded state to true lets the following call to false get past the
        // duplicate check and turn the trails off.
        _lastTrailRendererState = true;
        SetTrailRenderersEnabled(false);
    }
    
    private void Start()
    {
        SetBallType(GlobalDeclarations.PowerUps.NormalBall);

        if (EnemyManager.Instance != null)
        {
            // Left at zero when no EnemyManager exists.
            _raycastLayerMask = EnemyManager.Instance.GetLayerMaskForInvaders();
        }

    }

    [HideInInspector]
    public int BaseSortOrder;
    [HideInInspector]
    public int AccumulatedSortOrder;

    private void OnEnable()
    {
        // Only an enabled ball is simulated by physics; disabling makes the body kinematic.
        rigidbody2D.isKinematic = false;
    }

    private void OnDisable()
    {
        rigidbody2D.isKinematic = true;
    }

    private void Update()
    {
        // Below the game-over line the rest of the frame is skipped.
        if (transform.position.y < GameOverZone.GameOverPosition.y)
        {
            BallLostInternal();
            return;
        }

        DoRolling();

        // Uses the velocity from the last FixedUpdate; below the threshold the trail state is left
        // as it is.
        if (_previousVelocity.magnitude > GlobalDeclarations.SpeedMagnitudeForTrails)
        {
            SetTrailRenderersEnabled(!IsRolling);
        }

        // Updated after DoRolling so that the next frame measures exactly one frame of movement.
        _previousPositionForRollingCalculations = transform.position;

        // Grid force and trail colors apply only while the ball is on layer 12.
        if (gameObject.layer != 12)
            return;

        if (BallInAreaTrigger.IsBallInArea)
        {
            BoardStateManager.Instance.ApplyForceToGrid(transform.position, GlobalDeclarations.BallGridForce);
        }

        SetNormallBallTrailState();
    }

    private void FixedUpdate()
    {
        // Must run before _previousPosition is overwritten, because LimitSpeed measures travel
        // since the previous step.
        var newSpeedMagnitude = LimitSpeed();
        _previousPosition = this.transform.position;
        _previousVelocity = rigidbody2D.velocity;
    }

    private bool _isLost;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("DEADZONE"))
        {
            // Prevents a second loss when the ball already counts as lost.
            if (_isLost)
                return;

            BallLostInternal();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Any earlier collision coroutine is stopped first, and the new one is stored so it can be
        // tracked.
        Timing.KillCoroutines("collision");
        _coroutineHandles.Add(Timing.RunCoroutine(_DoCollisionLogic(collision), "collision"));
    }

    private void BallLostInternal()
    {
        Timing.KillCoroutines("trigger");
        _coroutineHandles.Add(Timing.RunCoroutine(_DoTriggerLogic(), "trigger"));
    }

    private IEnumerator<float> _DoCollisionLogic(Collision2D collision)
    {
        if (ShouldGlow(collision.gameObject.tag))
        {
            Shine();
        }

        LeavePuffs(collision);

        // A fire ball gets its pre-impact velocity back after hitting a target, so it keeps going
        // instead of bouncing off.
        if (collision.gameObject.CompareTag("TARGET") && _currentBallType.Equals(GlobalDeclarations.PowerUps.FireBall))
        {
            RestorePreviousVelocity();
        }

        yield break;
    }

    private IEnumerator<float> _DoTriggerLogic()
    {
        var effect = TrickPoolManager.Instance.GetBallExplosionAnimation();
        var pos = transform.position;
        // The explosion keeps the ball's x but sits at the camera's bottom edge.
        pos.y = GlobalDeclarations.CameraBottomCoordinate;

        effect.transform.position = pos;

        var animator = effect.GetComponent<Animator>();
        // Restarts the first clip from frame 0, so a reused pooled effect plays from the start.
        animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0f);

        MusicManager.Instance.PlayBallLostSound();

        // Lowers the rolling count by only one, for a ball that is lost while still on a surface.
        StopRolling();

        _isLost = true;
        BallLost();
        yield break;
    }

    public void RestorePreviousVelocity()
    {
        rigidbody2D.velocity = _previousVelocity;
    }

    private void LeavePuffs(Collision2D collision)
    {
        if (ShouldLeavePuff(collision.gameObject.tag))
        {
            var magnitude = collision.relativeVelocity.magnitude;
            // Only the first contact point places and orients the impact effect.
            var contact = collision.contacts[0];

            string materialName;
            // The sound plays even when no particles follow; a missing physics material gives an
            // empty name and the default sound.
            PlaySoundByMaterial(collision.collider.sharedMaterial, magnitude, out materialName);

            // A fire ball hitting ice leaves no sparks or impact particles.
            if (!materialName.StartsWith("Ice") || !_currentBallType.Equals(GlobalDeclarations.PowerUps.FireBall))
            {
                var doWeHaveLaserSparks = false;
                // Laser surfaces above speed 5 get sparks, which then replace the generic impact
                // above speed 10.
                if (magnitude > 5 && materialName.StartsWith("Laser"))
                {
                    var impact = TrickPoolManager.Instance.GetLaserImpactSparkles();
                    // Rotates the effect's left axis onto the contact normal.
                    impact.transform.rotation = Quaternion.FromToRotation(Vector3.left, contact.normal);
                    impact.transform.position = contact.point;
                    doWeHaveLaserSparks = true;
                }

                if (magnitude > 10 && !doWeHaveLaserSparks)
                {
                    var impact = TrickPoolManager.Instance.GetImpactParticleByMagnitude(magnitude);
                    impact.transform.rotation = Quaternion.FromToRotation(Vector3.left, contact.normal);
                    impact.transform.position = contact.point;

                    var rend = collision.gameObject.GetComponent<SpriteRenderer>();
                    // A renderer without a sprite gives its sorting to the particles; otherwise
                    // they use the ball's effects renderer.
                    if (rend != null && rend.sprite == null)
                    {
                        HelperMethods.ChangeParticleRendererSortingLayer(impact, rend.sortingLayerID);
                        HelperMethods.ChangeParticleRendererSortOrder(impact, rend.sortingOrder);
                    }
                    else
                    {
                        HelperMethods.ChangeParticleRendererSortingLayer(impact, _effectsSpriteRenderer.sortingLayerID);
                        HelperMethods.ChangeParticleRendererSortOrder(impact, _effectsSpriteRenderer.sortingOrder);
                    }                    
                }
            }

        }
    }

    private void PlaySoundByMaterial(PhysicsMaterial2D material, float magnitude, out string materialName)
    {
        materialName = string.Empty;

        if (material != null)
        {
            materialName = material.name;
        }
        
        // Checked in this order by name prefix; the first match wins and anything else gets the
        // default sound.
        if (materialName.StartsWith("Wall"))
        {
            PlaySoundForWall(magnitude);
        }
        else if (materialName.StartsWith("Metal"))
        {
            PlaySoundForMetal(magnitude);
        }
        else if (materialName.StartsWith("Glass"))
        {
            PlaySoundForGlass(magnitude);
        }
        else if (materialName.StartsWith("Laser"))
        {
            PlaySoundForLaser(magnitude);
        }
        else if (materialName.StartsWith("Flipper"))
        {
            PlaySoundForFlipper(magnitude);
        }
        else
        {
            PlayDefaultSound(magnitude);
        }

    }

    private void PlaySoundForWall(float magnitude)
    {
        // Volume grows with speed: at 15 it is 0.6 + 0.4 × 0.5 = 0.8; above 20 a thud plays
        // instead; above 30 the value goes over 1.
        if (magnitude < 6f)
            return;

        if (magnitude > 20f)
        {
            MusicManager.Instance.PlayImpactThud(0.6f + 0.4f*(magnitude/30f));
        }
        else
        {
            MusicManager.Instance.PlayHitWallSound(0.6f + 0.4f*(magnitude/30f));
        }
    }

    private void PlaySoundForMetal(float magnitude)
    {
        // Metal is silent from 4 to 8 as well, since neither branch below matches there.
        if (magnitude < 4f)
            return;

        if (magnitude > 15f)
        {
            MusicManager.Instance.PlayImpactThud(0.6f + 0.4f*(magnitude/30f));
        }
        else if (magnitude > 8f)
        {
            MusicManager.Instance.PlayHitMetalSound(GetIndexByMagnitude(magnitude));
        }

    }

    private void PlaySoundForGlass(float magnitude)
    {
        if (magnitude < 2f)
            return;

        MusicManager.Instance.PlayHitWallSound(0.6f + 0.4f*(magnitude/30f));
    }

    private void PlaySoundForFlipper(float magnitude)
    {
        if (magnitude < 2f)
            return;

        MusicManager.Instance.PlayHitFlipperSound(0.8f + 0.2f*(magnitude/30f));
    }

    private void PlaySoundForLaser(float magnitude)
    {
        if (magnitude < 2f)
            return;

        // Scales over 40 rather than 30: at 20 the value is 0.4 + 0.6 × 0.5 = 0.7.
        MusicManager.Instance.PlayBorderLaserHit(0.4f + 0.6f*(magnitude/40f));
    }

    private int GetIndexByMagnitude(float magnitude)
    {
        var index = 0;

        // Above 30 gives 2, above 15 gives 1, otherwise 0.
        if (magnitude > 30f)
        {
            index = 2;
        }
        else if (magnitude > 15f)
        {
            index = 1;
        }

        return index;
    }

    private void PlayDefaultSound(float magnitude)
    {
        if (magnitude < 4f)
            return;

        MusicManager.Instance.PlayHitWallSound(0.6f + 0.4f*(magnitude/30f));
    }

    private float LimitSpeed()
    {
        var ballMovement_vector = (_previousPosition - this.transform.position);
        var ballMovement = ballMovement_vector.magnitude;

        // A jump of more than 1000 units is not capped, so a teleported ball keeps its velocity.
        if (System.Math.Abs(ballMovement) > 1000)
        {
            return rigidbody2D.velocity.magnitude;
        }

        // Scales the per-step travel limit to the actual step length relative to the target step.
        var multiplier  = Time.deltaTime / GlobalDeclarations.DeltaTimeTarget;
        var speedLimit = rigidbody2D.velocity.magnitude;

        // Too much travel in one step scales the velocity by the ratio, e.g. a limit of 0.5
        // against a travel of 1.0 halves it.
        if (ballMovement > GlobalDeclarations.BallAccelerationLimit * multiplier)
        {
            var relation = (GlobalDeclarations.BallAccelerationLimit*multiplier)/ballMovement;
            rigidbody2D.velocity = rigidbody2D.velocity * relation;
            speedLimit = rigidbody2D.velocity.magnitude;
        }

        // Then the absolute speed cap: speed 30 against a limit of 20 multiplies the velocity by
        // 2/3.
        if (speedLimit > GlobalDeclarations.BallSpeedLimit)
        {
            rigidbody2D.velocity = rigidbody2D.velocity * (GlobalDeclarations.BallSpeedLimit / speedLimit);
            speedLimit = rigidbody2D.velocity.magnitude;
        }

        return speedLimit;
    }

    private void DoRolling()
    {
        var ballMovement_vector = (_previousPositionForRollingCalculations - this.transform.position);
        var ballMovement = ballMovement_vector.magnitude;

        if (_internalRolling)
        {
            // Normal rolling counts only horizontal movement; sound-only rolling counts movement
            // in any direction.
            var doWeHaveMovement = _previousPositionForRollingCalculations.x != transform.position.x;

            if (_soundOnlyRolling)
                doWeHaveMovement = doWeHaveMovement || !ballMovement.Equals(0);
                    

            if (doWeHaveMovement)
            {
                var speed = _soundOnlyRolling ? Math.Abs(rigidbody2D.velocity.magnitude) : Math.Abs(rigidbody2D.velocity.x);
                // Speed becomes a 0..1 fraction of SpeedForMaxRollingSound; the volume is blended
                // between min and max, e.g. 0.5 with min 0.2 and max 0.8 gives 0.5.
                var relation = HelperMethods.GetInterpolatedPercentage(0, GlobalDeclarations.SpeedForMaxRollingSound, speed);
                
                MusicManager.Instance.SetRollingProperties(relation, relation * (GlobalDeclarations.MaxRollingSoundVolume - GlobalDeclarations.MinRollingSoundVolume) + GlobalDeclarations.MinRollingSoundVolume);    
            }
            else
            {                
                MusicManager.Instance.PauseRolling();                            
            }
        }

        var multiplier = Time.deltaTime/GlobalDeclarations.DeltaTimeTarget;
        // Without visual rolling the texture scrolls under the mask; visual rolling rotates the
        // mask root instead.
        if (!IsRolling || _soundOnlyRolling)
        {
            if (_isPaused)
            {
                _maskedSpriteOffset.AddOffset(_cachedOffset.x, _cachedOffset.y);
            }
            else
            {
                _cachedVelocity = rigidbody2D.velocity;

                // Clears any rotation left from visual rolling before scrolling.
                _maskedSpriteRoot.transform.rotation = Quaternion.identity;
                // A zero displacement is skipped, because GetCorrectedOffset would divide by zero.
                if (!ballMovement.Equals(0))
                {
                    var offsetAfterMovement = GetCorrectedOffset(ballMovement_vector);
                    offsetAfterMovement *= GlobalDeclarations.OffsetRollingMagicNumber * multiplier;

                    _maskedSpriteOffset.AddOffset(offsetAfterMovement.x, offsetAfterMovement.y);
                    _cachedOffset = offsetAfterMovement;
                }
            }
        }
        else
        {
            // The displacement is previous minus current, so it is negated; moving right by a
            // quarter of the circumference gives 90° about Vector3.back.
            var movementOnX = -ballMovement_vector.x;
            var angleByMovement = movementOnX*360/_fullRotationMovementMagnitude;

            _maskedSpriteRoot.Rotate(Vector3.back, angleByMovement, Space.World);
        }
    }

    public void SetIsRolling(bool SoundOnlyRolling)
    {
        // Each call overwrites the sound-only flag, so the most recent surface decides it.
        _soundOnlyRolling = SoundOnlyRolling;
        RollingSurfacesCount++;
        _rollingSurfacesCount++;

        // Only the first surface starts the sound and the delayed switch; later calls just raise
        // the counts.
        if (_internalRolling)
            return;

        _internalRolling = true;

        MusicManager.Instance.PlayBallRolling();
        _coroutineHandles.Add(Timing.RunCoroutine(_SetIsRollingInternal(0.2f)));
    }

    private IEnumerator<float> _SetIsRollingInternal(float delay)
    {
        yield return Timing.WaitForSeconds(delay);
        // Reads the flag after the delay, so if StopRolling cleared it within 0.2 s, IsRolling
        // stays false.
        IsRolling = _internalRolling;
        SetTrailRenderersEnabled(false);
    }

    public void StopRolling()
    {
        if (_rollingSurfacesCount < 1)
            return;

        RollingSurfacesCount--;
        _rollingSurfacesCount--;
        // Cleared on every release, even when other surfaces still hold the ball.
        _soundOnlyRolling = false;
        if (!_rollingSurfacesCount.Equals(0))
            return;
        
        IsRolling = false;
        _internalRolling = false;
        MusicManager.Instance.PauseRolling();
        
        SetTrailRenderersEnabled(true);
    }

    private Vector2 GetCorrectedOffset(Vector2 movementVector)
    {
        Vector2 newOffset = Vector2.zero;
        var xmov = Mathf.Abs(movementVector.x);
        var ymov = Mathf.Abs(movementVector.y);
        // Uses the Manhattan length |x| + |y|, so the ratio below runs from -1 to 1.
        var magnitude = xmov + ymov;
        var xsign = movementVector.x < 0 ? -1 : 1;

        var rotationPercentage = movementVector.y / magnitude;

        // calculate the needed offset
        for (var i = 0; i < GlobalDeclarations.RotationOffsets.Count; i++)
        {
            // Takes the first entry, in the collection's enumeration order, whose key is at least
            // the ratio. With (-0.3, 0.1) the ratio is 0.25 and the size 0.4; if that key were 0.5
            // with value v, the offset would be (-0.4v, 0.2). If no key matches, the offset is
            // zero.
            var kvp = GlobalDeclarations.RotationOffsets.ElementAt(i);

            if (kvp.Key >= rotationPercentage)
            {
                newOffset = new Vector2(kvp.Value * xsign * magnitude, kvp.Key * magnitude);
                break;
            }
        }
        
        return newOffset;
    }

    public void BallLost()
    {
        var remainingBalls = BallGenerator2d.Instance.OnBallLost(this);
    }

    public static void ForceScoreMultiplier(int multiplier, int numberOfEnemies, Vector3 multPos)
    {
        // Compared before overwriting, so the popup at multPos shows only on a rise, while the
        // chain and multiplier are set either way.
        var multiplierAdded = multiplier > GlobalScoreMultiplier;

        GlobalNumberOfEnemiesInChain = numberOfEnemies;
        GlobalScoreMultiplier = multiplier;

        if (multiplierAdded)
        {
            var obj = ScoreManager.Instance.GetMultiplier(GlobalScoreMultiplier);
            obj.transform.position = multPos;
        }

        GameLogic2d.Instance.SetMultiplier(false);
    }

    public int GetScoreMultiplier(int enemiesToAdd)
    {
        // Adds to the shared chain; e.g. with the multiplier at 2 and a new chain value that maps
        // to 3, a popup spawns at the ball and SetMultiplier gets true.
        GlobalNumberOfEnemiesInChain += enemiesToAdd;
        var multiplier = HelperMethods.GetMultiplierFromEnemies(GlobalNumberOfEnemiesInChain);

        var multiplierAdded = multiplier > GlobalScoreMultiplier;

        if (multiplierAdded)
        {
            var obj = ScoreManager.Instance.GetMultiplier(multiplier);
            obj.transform.position = transform.position;
        }
        
        GlobalScoreMultiplier = multiplier;
        GameLogic2d.Instance.SetMultiplier(multiplierAdded);

        return GlobalScoreMultiplier;
    }

    public GlobalDeclarations.InvaderType GetEnergyType()
    {
        return _killingEnergyType;
    }

    public void PauseBall()
    {
        _cachedVelocity = rigidbody2D.velocity;
        rigidbody2D.velocity = Vector2.zero;
        // Zero gravity with zero velocity holds the ball in place; ResumeBall restores the default
        // gravity, not any earlier custom value.
        rigidbody2D.gravityScale = 0;
        _isPaused = true;
    }

    public void ResumeBall()
    {
        rigidbody2D.velocity = _cachedVelocity;
        rigidbody2D.gravityScale = GlobalDeclarations.BallGravity;
        _isPaused = false;
    }

    public void SetNormalTexture()
    {
        if (!_currentBallType.Equals(GlobalDeclarations.PowerUps.NormalBall))
            return;

        _ballTexture.sprite = PrefabManager.Instance.NormalBallTextures[BoardStateManager.Instance.GetBaseState()];
    }

    public void SetNormallBallTrailState()
    {
        var state = BoardStateManager.Instance.GetBaseState();
        // Colors and textures are reassigned only when the base board state changes.
        if (state == _lastRecordedBoardState)
            return;

        _lastRecordedBoardState = state;
        _ballGlow.color = BoardStateManager.Instance.GlowColor[state];

        _particleBasedTrail.TrailColor = BoardStateManager.Instance.TrailColor[state];
        _trailParticlesMaterial.mainTexture = BoardStateManager.Instance.TrailParticles[state].texture;
        _emissionTrailMaterial.mainTexture = BoardStateManager.Instance.SmoothTrailSprites[state].texture;

        _trailRenderer.TrailData.TrailMaterialPrefab = _emissionTrailMaterial;
    }

    public void SetBallType(GlobalDeclarations.PowerUps ballType, float collisionEnableCountdown = 1f, bool InfiniteTime = false)
    {
        _activeSprite.transform.rotation = Quaternion.identity;

        // Every type hides the normal sprite and stops a pending countdown; only NormalBall turns
        // it back on.
        _normalBall.SetActive(false);
        _currentBallType = ballType;

        SetTrailRenderersEnabled(false);

        Timing.KillCoroutines(_restoreNormalBallHandle);
        switch (ballType)
        {
            case GlobalDeclarations.PowerUps.NormalBall:
            {                    
                _normalBall.SetActive(true);

                _ballTexture.sprite = IsHolyBall 
                    ? PrefabManager.Instance.HolyBallTexture 
                    : PrefabManager.Instance.NormalBallTextures[BoardStateManager.Instance.GetBaseState()];
                // Goes around SetTrailRenderersEnabled's duplicate check, so the recorded trail
                // state stays false.
                SetTrailRendererEnabled(true, _trailRenderer);

                _activeSprite = _normalBall;

                break;
            }
        }
    }

    public GlobalDeclarations.DeathType GetDeathCausedType()
    {
        var deathCaused = GlobalDeclarations.DeathType.NormalDeath;

        switch(_currentBallType)
        {
            case GlobalDeclarations.PowerUps.NormalBall:
                break;
            case GlobalDeclarations.PowerUps.FireBall:
                deathCaused = GlobalDeclarations.DeathType.DeathByFire;
                break;
            case GlobalDeclarations.PowerUps.IceBall:
                {
                    // Getting the death type for an ice ball also freezes everything, on every
                    // call.
                    FreezeLogic.Instance.FreezeEverything();
                    deathCaused = GlobalDeclarations.DeathType.NormalDeath;
                    break;
                }
            case GlobalDeclarations.PowerUps.SonicBall:
            {
                deathCaused = GlobalDeclarations.DeathType.NormalDeath; 
                break;
            }
        }

        return deathCaused;
    }

    public GlobalDeclarations.PowerUps GetBallType()
    {
        return _currentBallType;
    }

    public void SetSlowMotion(bool enabled)
    {
        SetTrailRenderersEnabled(!enabled);
    }

    private bool _lastTrailRendererState;
    public void SetTrailRenderersEnabled(bool enabled)
    {
        // Repeated calls with the same value do nothing; on an inactive object the value is
        // recorded but the trail is not touched.
        if (enabled == _lastTrailRendererState)
            return;

        _lastTrailRendererState = enabled;

        if (!gameObject.activeSelf)
            return;

        _coroutineHandles.Add(Timing.RunCoroutine(_EnableTrailNextFrame(enabled, _trailRenderer)));
    }

    public void SetTrailRendererEnabled(bool enabled, SmoothTrail trailRenderer)
    {
        _coroutineHandles.Add(Timing.RunCoroutine(_EnableTrailNextFrame(enabled, trailRenderer)));
    }

    private IEnumerator<float> _EnableTrailNextFrame(bool enabled, SmoothTrail trailRenderer)
    {
        if (trailRenderer.enabled != enabled)
        {
            // The trail is cleared and the change waits one frame. Enabling turns on the component
            // before emission, and disabling stops emission before the component.
            trailRenderer.ClearSystem(true);
            if (enabled)
            {
                yield return 0f;
                trailRenderer.enabled = enabled;
                trailRenderer.Emit = enabled;
            }
            else
            {
                yield return 0f;
                trailRenderer.Emit = enabled;
                trailRenderer.enabled = enabled;
            }
        }
    }

    public void AdjustSpriteRenderersSortOrder(int sortOrderIncrement, string sortingLayerOnRamp, int minSortOrder = 150)
    {
        HelperMethods.AdjustChildrenSortOrder(sortOrderIncrement, this.gameObject, minSortOrder, sortingLayerOnRamp);
    }

    public void SetSpriteRenderersSortOrder(int sortOrder)
    {
        HelperMethods.SetChildrenSortOrder(sortOrder, this.gameObject);
    }

    public void SetEscapingBlackHole(bool isEscaping)
    {
        _escapingBlackHole = isEscaping;
    }
 
 	public bool GetEscapingBlackHole()
    {
        return _escapingBlackHole;
    }

    public void Shine()
    {
        AnimationClip clip = _innerGlow.runtimeAnimatorController.animationClips[0];
        _innerGlow.Play(clip.name, 0, 0f);
    }


    public void FastSwapLayers()
    {
        if (!this.gameObject.layer.Equals(_outsideRampLayer))
            return;

        // Works only from the outside-ramp layer; it moves to layer 30 for 0.05 s, and cancelling
        // first keeps an older pending restore from ending the new window early.
        this.gameObject.layer = 30;
        CancelInvoke("RestoreLayer");
        Invoke("RestoreLayer", 0.05f);
    }

    public void FastDisableCollider()
    {
        collider2D.isTrigger = true;
        // Makes the collider a trigger for 0.05 s.
        Invoke("RestoreCollider", 0.05f);
    }

    public void RestoreCollider()
    {
        collider2D.isTrigger = false;
    }
    
    // ReSharper disable once InconsistentNaming
    public void ChangeLayer(int newLayer)
    {
        // Remembers the layer being left as the restore target, unless the ball is on layer 30 or
        // the layer stays the same; a pending restore is cancelled.
        if (gameObject.layer != 30 && newLayer != gameObject.layer)
        {
            _outsideRampLayer = gameObject.layer;
        }

        gameObject.layer = newLayer;
        CancelInvoke("RestoreLayer");                
    }
    
    // ReSharper disable once InconsistentNaming
    public void RestoreLayer()
    {
        // A restore is skipped while _canOverrideLayer is false.
        if (_canOverrideLayer)
        {
            gameObject.layer = _outsideRampLayer;
        }
    }

    private bool ShouldGlow(string tag)
    {
        if (tag.Equals("TARGET") || tag.Equals("BUMPER") || tag.Equals("BOMB"))
            return true;

        return false;
    }

    private bool ShouldLeavePuff(string tag)
    {
        // A rolling ball makes no puffs and no impact sounds.
        if (IsRolling)
            return false;

        if (tag.Equals("BOARD") || tag.Equals("BOUNDARY") || tag.Equals("FLIPPER") || tag.Equals("INVINCIBLE") ||
            tag.Equals("DESTRUCTIBLE"))
            return true;

        return false;
    }
    
    private IEnumerator<float> _StartNormalBallCountdown(float duration)
    {
        yield return Timing.WaitForSeconds(duration);
        SetBallType(GlobalDeclarations.PowerUps.NormalBall);
    }
}
