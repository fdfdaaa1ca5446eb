/*
 * Acts as a scene-wide entry point to one PathologicalGames SpawnPool. Awake publishes the
 * component through the static Instance and looks up the main pool, so every spawning call depends
 * on Awake having run first. Most getters spawn a named prefab at the origin with no rotation
 * through InstantiatePooledObject, and some also schedule a timed despawn. LeaveSplatter builds a
 * parent object holding one or more splatter sprites, each set up by InternalLeaveSplatter from
 * the colliding object's surface settings plus a random tint, size and angle. The static
 * CurrentSplatterOrder grows by one on each LeaveSplatter call, so later splatters on a surface
 * get a larger sort order value.
 */
using UnityEngine;
using System;
using PathologicalGames;
using Random = UnityEngine.Random;

public class TrickPoolManager : TrickBehaviour2D
{
    /// <summary>
    /// Assigned in Awake and null before that; if several instances awaken, the last one to run
    /// Awake is kept.
    /// </summary>
    public static TrickPoolManager Instance = null;

    #region Internal Vars
    /// <summary>
    /// Indicate current splatter order to broaden the range in sorting layer
    /// </summary>
    public static int CurrentSplatterOrder = 0;
    #endregion

    #region Exposed vars
    /// <summary>
    /// The Spawn pool that will manage objects of type MainPoolName
    /// </summary>
    [HideInInspector]
    public SpawnPool MainSpawnPool;
    #endregion

    public override void Awake()
    {
        base.Awake();

        Instance = this;
        // MainSpawnPool is assigned only here, so the pool named MainPoolName must already be
        // registered in PoolManager.Pools when this Awake runs.
        MainSpawnPool = PoolManager.Pools[GlobalDeclarations.MainPoolName];
    }

    /// <summary>
    /// Puts if possible a piece of splatter sprite
    /// </summary>
    /// <param name="point">Where should be located the splatter in global coordinates</param>
    /// <param name="scale">Size to use, one is the normal</param>
    /// <param name="collidingObject">Which object did the ball collides with</param>
    public GameObject LeaveSplatter(Color baseColor, Vector3 point, float scale, GameObject collidingObject, bool randomSize, GlobalDeclarations.InvaderType invaderType = GlobalDeclarations.InvaderType.Other, float fadeDelay = 0.0f, int splatterNumber = 1)
    {
        // The counter is incremented before any sprite is built, so each call gets a new offset;
        // nothing in this class resets it.
        CurrentSplatterOrder++; // Add 1 so splatters can come behind their global parents
        GameObject rootGO = new GameObject();
        rootGO.name = "Splatter";
        GameObject biggestGO = null;

        // Worked example: alpha 0.6 with splatterNumber 3 gives 0.2 per sprite, so three stacked
        // sprites do not turn nearly opaque. splatterNumber must be at least one, otherwise no
        // sprite is made and biggestGO stays null below.
        baseColor.a = baseColor.a / splatterNumber; // To avoid so much translucent superimposition

        // The MaxAlpha clamp is applied after the division, so it limits each sprite's alpha.
        baseColor.a = baseColor.a > GlobalDeclarations.MaxAlpha ? GlobalDeclarations.MaxAlpha : baseColor.a;

        // Each sprite shares the same point and base scale but gets its own random tint, size and
        // rotation in InternalLeaveSplatter.
        for (int i = 0; i < splatterNumber; i++)
        {
            var generatedSplatter = InternalLeaveSplatter(baseColor, point, scale, randomSize, collidingObject, invaderType, fadeDelay);
            // Setting transform.parent keeps the sprite's world position, so every sprite stays at
            // point while grouped under rootGO.
            generatedSplatter.transform.parent = rootGO.transform;

            // On equal scale magnitudes the earlier sprite is kept as the biggest.
            if (biggestGO == null || biggestGO.transform.localScale.magnitude < generatedSplatter.transform.localScale.magnitude)
                biggestGO = generatedSplatter;

            // InternalLeaveSplatter returns the sprite inactive, so it is enabled only after it
            // has been configured and parented.
            generatedSplatter.SetActive(true);
        }

        var biggestSplatter = biggestGO.GetComponent<SpriteRenderer>();
        // Only the single largest sprite is raised, and only by one, on top of whatever order its
        // renderer already had.
        biggestSplatter.sortingOrder += 1; // to avoid that big splatters stay below a small at the center

        // The whole group becomes a child of the hit object, so the splatters follow it when it
        // moves.
        rootGO.transform.parent = collidingObject.transform;
        // The caller receives the root, not the individual sprites.
        return rootGO;
    }

    /// <summary>
    /// Puts a piece of splatter sprite
    /// </summary>
    /// <param name="point">Where should be located the splatter in global coordinates</param>
    /// <param name="scale">Size to use, one is the normal</param>
    /// <param name="collidingObject">Which object did the ball collides with</param>
    private GameObject InternalLeaveSplatter(Color baseColor, Vector3 point, float scale, bool randomScale, GameObject collidingObject, GlobalDeclarations.InvaderType invaderType, float fadeDelay = 0.0f)
    {
        // Save Original Alpha
        float originalAlpha = baseColor.a;
        // Multiplying a Color scales all four channels, alpha included, which is why alpha is
        // restored next. Example: (1, 0.5, 0.2, 0.4) times 0.8 gives (0.8, 0.4, 0.16, 0.32), and
        // alpha is then reset to 0.4.
        baseColor *= Random.Range(GlobalDeclarations.MaxColorIntensity, GlobalDeclarations.MinColorIntensity);
        baseColor.a = originalAlpha;

        // The surface component is optional; without it SortOrder stays null, the layer stays 0
        // and the pooled default prefab is used.
        var sortSurfaceId = collidingObject.GetComponent<SplatSurfaceSortingOrder>();
        int? newSortLayerOrder = null;
        int sortingLayer = 0;

        GameObject replacementPrefab = null;

        if (sortSurfaceId != null)
        {
            // Example: a surface order of 10 with CurrentSplatterOrder at 5 gives 15.
            newSortLayerOrder = sortSurfaceId.SortingLayerOrder + CurrentSplatterOrder;
            sortingLayer = sortSurfaceId.SortingLayer;
            replacementPrefab = sortSurfaceId.ReplaceWithThisPrefab;
        }

        //Here We will get The Prefab And Randomly Add To it A Color
        GameObject targetSplatter = null;

        // A replacement prefab is created with Instantiate rather than taken from MainSpawnPool,
        // so it is outside the pool's bookkeeping.
        if (replacementPrefab == null)
            targetSplatter = GetSplatter();
        else
            targetSplatter = Instantiate(replacementPrefab);

        // The object is deactivated before its Splatter fields are written, and LeaveSplatter
        // activates it again after parenting.
        targetSplatter.SetActive(false);
        var splatter = targetSplatter.GetComponent<Splatter>();
        splatter.SplatterColor = baseColor;
        // The sprite is picked by invader type, so different invaders can leave different splat
        // shapes.
        splatter.SplatterSprite = EnemyManager.Instance.GetRandomSplatSprite(invaderType);
        splatter.SortOrder = newSortLayerOrder;
        splatter.SortingLayer = sortingLayer;
        splatter.IsActiveInScene = true;
        // FadeDuration receives the fadeDelay argument as given; the default of zero is passed
        // through unchanged.
        splatter.FadeDuration = fadeDelay;

        if (randomScale)
        {
            var randomScaleApplierValue = Random.Range(GlobalDeclarations.MinSplatterRange, GlobalDeclarations.MaxSplatterRange);
            // Example: a random factor of 1.2 with scale 0.5 gives 0.6.
            scale = randomScaleApplierValue * scale;
        }

        // This multiplies the object's current local scale instead of replacing it.
        targetSplatter.transform.localScale *= scale;

        Vector3 targetEulerAngles = targetSplatter.transform.eulerAngles;
        // Only the z angle is randomized, which spins the sprite in the 2D plane and keeps its
        // other angles.
        targetEulerAngles.z = Random.Range(GlobalDeclarations.MinSplatterAngle, GlobalDeclarations.MaxSplatterAngle);
        targetSplatter.transform.eulerAngles = targetEulerAngles;

        // The position is set last, in world coordinates, while the object has no parent yet.
        targetSplatter.transform.position = point;

        return targetSplatter;
    }

    private GameObject GetNormalCollisionByMagnitude(float collisionMagnitude)
    {
        GameObject returnObject = null;

        // The thresholds are strict: a magnitude above 30 gives large sparkles and above 15 up to
        // 30 gives medium. Otherwise small is used, so 30 picks medium, 15 picks small and 20
        // picks medium.
        if (collisionMagnitude > 30)
        {
            returnObject = GetImpactSparklesLarge();
        }
        else if (collisionMagnitude > 15)
        {
            returnObject = GetImpactSparklesMedium();
        }
        else
        {
            returnObject = GetImpactSparklesSmall();
        }

        return returnObject;
    }

    /// <summary>
    /// The name must match a prefab managed by MainSpawnPool. A despawnIn of zero or less schedules
    /// nothing, so the caller must despawn the object itself.
    /// </summary>
    public Transform InstantiatePooledObject(string name, Vector3 position, Quaternion rotation, float despawnIn = 0)
    {
        Transform toReturn = MainSpawnPool.Spawn(name, position, rotation);

        // The delayed despawn is requested right after spawning, so the object returns to the pool
        // despawnIn seconds later unless it is despawned earlier.
        if (despawnIn > 0)
            DespawnPooledObject(toReturn, despawnIn);

        return toReturn;
    }

    /// <summary>
    /// This was made to bridge the object will all this spawning pools stuff.
    /// If the object is deactivated then it will fail to despawn.
    /// </summary>
    /// <param name="toDespawn"></param>
    public void DespawnPooledObject(Transform toDespawn, float delay = 0)
    {
        // Any exception thrown by the pool calls is caught and ignored, so a despawn that cannot
        // be done leaves the object in place without reporting anything.
        try
        {
            // A transform this pool does not currently list as spawned is skipped, so a second
            // despawn request for the same object returns early.
            if (!MainSpawnPool.IsSpawned(toDespawn))
                return;

            MainSpawnPool.Despawn(toDespawn, delay);
        }
        catch (Exception)
        {
        }
    }

    #region Pooled Instantiators
    /// <summary>
    /// The getters spawn at the origin with no rotation, so callers position the object afterwards.
    /// Getters passing no delay, like this one, leave despawning to the caller.
    /// </summary>
    public GameObject GetCoin()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.CoinPrefab, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    public GameObject GetEnergyBall()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.EnergyBallPrefab, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    public GameObject GetRedCoin()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.RedCoinPrefab, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    /// <summary>
    /// The value -1000 acts as a sentinel meaning the prefab's own particle sort order is kept, so
    /// that exact order cannot be requested. Any other value, for example 5, is applied to the
    /// particle renderers.
    /// </summary>
    public GameObject GetCoinAppearanceParticle(int sortOrder = -1000)
    {
        // The coin appearance particles return to the pool on their own after 3.5 seconds.
        var result = InstantiatePooledObject(GlobalDeclarations.CoinAppearanceParticles, Vector3.zero, Quaternion.identity, 3.5f);

        if (sortOrder != -1000)
            HelperMethods.ChangeParticleRendererSortOrder(result.gameObject, sortOrder);

        return result.gameObject;
    }

    public GameObject GetFlyingCoinEffect(int sortOrder = -1000)
    {
        var result = InstantiatePooledObject(GlobalDeclarations.FlyingCoinParticles, Vector3.zero, Quaternion.identity, 1.5f);

        if (sortOrder != -1000)
            HelperMethods.ChangeParticleRendererSortOrder(result.gameObject, sortOrder);

        return result.gameObject;
    }

    public GameObject GetCoinCollectParticle(int sortOrder = -1000)
    {
        var result = InstantiatePooledObject(GlobalDeclarations.CoinCollectParticles, Vector3.zero, Quaternion.identity, 1.5f);

        if (sortOrder != -1000)
            HelperMethods.ChangeParticleRendererSortOrder(result.gameObject, sortOrder);

        return result.gameObject;
    }

    public GameObject GetStarParticle()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.StarCollectParticle, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    public GameObject GetStarExplosion()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.StarExplosionParticles, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    public GameObject GetProjectileExplosion()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.SpitExplosionParticles, Vector3.zero, Quaternion.identity, 1.5f);
        return result.gameObject;
    }

    public GameObject GetTargetLock()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.TargetLockPrefab, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    public GameObject GetSplatter()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.SplatterPrefab, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    public GameObject GetSpitParticles()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.SpitParticles, Vector3.zero, Quaternion.identity, 1.5f);
        return result.gameObject;
    }

    public GameObject GetBlockShardsByRemainingLife(int remainingLife)
    {
        // The pool name is built by appending the remaining life to BlockLifeBase. Example:
        // remainingLife 2 requests the same prefab as GetGreenShards below.
        var result = InstantiatePooledObject(GlobalDeclarations.BlockLifeBase + remainingLife, Vector3.zero, Quaternion.identity, 2);
        return result.gameObject;
    }

    /// <summary>
    /// The colour shard getters use fixed suffixes: 0 red, 1 yellow, 2 green and 3 blue. All of
    /// them despawn after 2 seconds.
    /// </summary>
    public GameObject GetGreenShards()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.BlockLifeBase + "2", Vector3.zero, Quaternion.identity, 2);
        return result.gameObject;
    }

    public GameObject GetYellowShards()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.BlockLifeBase + "1", Vector3.zero, Quaternion.identity, 2);
        return result.gameObject;
    }

    public GameObject GetRedShards()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.BlockLifeBase + "0", Vector3.zero, Quaternion.identity, 2);
        return result.gameObject;
    }

    public GameObject GetBlueShards()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.BlockLifeBase + "3", Vector3.zero, Quaternion.identity, 2);
        return result.gameObject;
    }

    public GameObject GetIceBlockMelt()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.IceBlockMelt, Vector3.zero, Quaternion.identity, 2);
        return result.gameObject;
    }

    public GameObject GetIceBlockShards()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.IceBlockPrefab, Vector3.zero, Quaternion.identity, 2);
        return result.gameObject;
    }

    public GameObject GetScore()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.ScoreRootPrefab, Vector3.zero, Quaternion.identity, 1.5f);
        return result.gameObject;
    }

    public GameObject GetMultiplier()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.MultiplierRootPrefab, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    public GameObject GetBalVsEnemyEffect()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.NormalBallVsEnemy, Vector3.zero, Quaternion.identity, 1.5f);
        return result.gameObject;
    }

    public GameObject GetGrabStarEffect()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.GrabStarEffect, Vector3.zero, Quaternion.identity, 1.5f);
        return result.gameObject;
    }

    public GameObject GetImpactSparklesSmall()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.ImpactSparklesSmall, Vector3.zero, Quaternion.identity, 1F);
        return result.gameObject;
    }

    public GameObject GetImpactSparklesMedium()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.ImpactSparklesMedium, Vector3.zero, Quaternion.identity, 1F);
        return result.gameObject;
    }

    public GameObject GetImpactSparklesLarge()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.ImpactSparklesLarge, Vector3.zero, Quaternion.identity, 1F);
        return result.gameObject;
    }

    public GameObject GetGreenLaserImpactSparkles()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.LaserImpactSparkleGreen, Vector3.zero, Quaternion.identity, 1F);
        return result.gameObject;
    }

    public GameObject GetRedLaserImpactSparkles()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.LaserImpactSparkleRed, Vector3.zero, Quaternion.identity, 1F);
        return result.gameObject;
    }

    public GameObject GetYellowLaserImpactSparkles()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.LaserImpactSparkleYellow, Vector3.zero, Quaternion.identity, 1F);
        return result.gameObject;
    }

    public GameObject GetLaserImpactSparkles()
    {
        // The prefab name is read from BoardStateManager on every call, so the sparkle follows the
        // board's current laser state.
        var result = InstantiatePooledObject(BoardStateManager.Instance.GetCurrentLaserSparkleName(), Vector3.zero, Quaternion.identity, 1F);
        return result.gameObject;
    }

    public GameObject GetFireBallTransformation()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.FireBallTransformation, Vector3.zero, Quaternion.identity, 2F);
        return result.gameObject;
    }

    public GameObject GetImpactParticleByMagnitude(float collisionMagnitude)
    {
        // This only forwards to GetNormalCollisionByMagnitude, which chooses between the small,
        // medium and large sparkles.
        var result = GetNormalCollisionByMagnitude(collisionMagnitude);
        return result;
    }

    public GameObject GetBaseExplosion()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.BaseExplosion, Vector3.zero, Quaternion.identity, 1F);
        return result.gameObject;
    }

    public GameObject GetBasePieces()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.BasePieces, Vector3.zero, Quaternion.identity, 2F);
        return result.gameObject;
    }

    public GameObject GetBaseShortCircuit()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.BaseShortCircuit, Vector3.zero, Quaternion.identity, 2F);
        return result.gameObject;
    }

    public GameObject GetRockHitPieces()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.RockHitEffect, Vector3.zero, Quaternion.identity, 2F);
        return result.gameObject;
    }

    public GameObject GetRockHitSplatter()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.RockHitSplatter, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    public GameObject GetBallExplosionAnimation()
    {
        // At 0.5 seconds, the ball explosion has the shortest automatic despawn of these getters.
        var result = InstantiatePooledObject(GlobalDeclarations.BallExplosionAnimation, Vector3.zero, Quaternion.identity, 0.5F);
        return result.gameObject;
    }

    public GameObject GetInteractiveLightsCollectedEffect()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.InteractableLightsActivate, Vector3.zero, Quaternion.identity, 1);
        return result.gameObject;
    }

    public GameObject GetBasicEnemyProjectile()
    {
        // The projectile gets no timed despawn, so whoever fires it must return it with
        // DespawnPooledObject.
        var result = InstantiatePooledObject(GlobalDeclarations.SpitShot, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    /// <summary>
    /// The box and worm below also schedule no despawn and stay spawned until the caller returns
    /// them.
    /// </summary>
    public GameObject GetBox()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.BoxPrefab, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }

    public GameObject GetWorm()
    {
        var result = InstantiatePooledObject(GlobalDeclarations.WormPrefab, Vector3.zero, Quaternion.identity);
        return result.gameObject;
    }
    #endregion Poolables Instantiators
}
