/*
 * Holds the inspector settings for one enemy spawn point and builds an enemy from them. Awake
 * removes the placeholder sprite used in the editor. SpawnEnemy creates the enemy at the fly-in
 * position under the given parent and copies these settings onto its BaseEnemy logic child. It
 * optionally puts the enemy on its own copy of a movement path, and calls Initialize only after
 * everything is set.
 */
using System;
using DG.Tweening;
using UnityEngine;
using System.Linq;

public class SpawnPointSettings : TrickBehaviour2D
{
    [Header("General Settings:")]
    [Tooltip("The sprite we use for editor purposes")]
    public GameObject PlaceholderSprite;
    [Tooltip("Does this Spawn Point keeps spawning enemies?")]
    public bool IsInfiniteSpawnPoint;
    [Tooltip("Delay between enemies")]
    public float SpawnDelay;
    [Tooltip("Stop Spawning if we have more than this number of enemies")]
    public int MaxNumberOfEnemies;
    [Tooltip("If it's a clone then it'll need to fly in to the proper position")]
    public bool IsClone;
    [Tooltip("If Light effects on grid need to be present while enemies fly in or only when they are on the board")]
    public bool ActivateEffectsDuringEntrance;

    [Header("Enemy Graphics:")]
    [Tooltip("The Invader Type that will be used for Sprites and Animations")]
    public GlobalDeclarations.InvaderType InvaderType;

    [Header("Individual Movement Settings:")]
    [Tooltip("Move by following this path")]
    public GameObject EnemyMovementPathTemplate;
    [Tooltip("How long it takes to complete a whole Loop")]
    public float FollowPathDuration;    
    [Tooltip("How long it takes to complete a whole Loop")]
    public float FollowPathStartDelay;
    [Tooltip("Start at a random Point in the Path?")]
    public bool StartAtRandomPoint;
    [Tooltip("Start at a specific point in the path?")]
    public int StartAtPoint;
    

    [Header("Enemy Behaviour Settings:")]   
    [Tooltip("When time is up, Enemy leaves the board")]
    public bool LeavesBoardAfterTimeUp;    
    [Tooltip("How Long until the enemy leaves the board")]
    public float TimeToLeaveBoard;

    public float EnemyEntranceDelay;
    public bool ShootTwice;

    [Tooltip("Initial position from where to start the Fly-In animation")]
    public Vector3 InitialPosition = new Vector3(20, 20, 0);

    public override void Awake()
    {
        base.Awake();

        Destroy(PlaceholderSprite);
    }

    public BaseEnemy SpawnEnemy(Transform parent)
    {
        GameObject newEnemy = Instantiate(EnemyManager.Instance.EnemyTemplate, InitialPosition, Quaternion.identity);
        newEnemy.SetActive(true);
        newEnemy.transform.parent = parent;

        // The template must contain a child named PhysicsAndLogic that carries BaseEnemy. Settings
        // and paths apply to that child, not to the root.
        BaseEnemy enemyLogic = newEnemy.transform.Find("PhysicsAndLogic").GetComponent<BaseEnemy>();        
        // Scale comes from the logic component but is applied to the root object.
        newEnemy.transform.localScale = enemyLogic.GetBaseScale();

        enemyLogic.InvaderType = InvaderType;
        enemyLogic.InitialPosition = InitialPosition;
        // This is the default board position. A movement path below replaces it.
        enemyLogic.SetInitialPosition(transform.position);

        enemyLogic.IsClone = IsClone;
        enemyLogic.ActivateEffectsDuringEntrance = ActivateEffectsDuringEntrance;

        enemyLogic.TimeToLeaveBoard = TimeToLeaveBoard;
        enemyLogic.LeavesBoardAfterTimeUp = LeavesBoardAfterTimeUp;

        enemyLogic.EnemyEntranceDelay = EnemyEntranceDelay;

        enemyLogic.ShootTwice = ShootTwice;

        // Each spawned enemy gets its own path instance, placed at the spawn point. Loop is not
        // set here, so the template's own value stands.
        if (EnemyMovementPathTemplate != null)
        {
            GameObject movementPath = Instantiate(EnemyMovementPathTemplate);
            movementPath.transform.position = transform.position;
            movementPath.SetActive(true);

            IFollowPath followPath = movementPath.GetComponent<IFollowPath>();

            followPath.PathDuration = FollowPathDuration;
            followPath.PathStartDelay = FollowPathStartDelay;
            followPath.StartAtRandomPoint = StartAtRandomPoint;               
            // PutOnPath must come before GetPathInitialPosition. A SquarePath reports the slot
            // that this call filled.
            followPath.PutOnPath(enemyLogic.gameObject, false);

            enemyLogic.SetInitialPosition(followPath.GetPathInitialPosition());         
        }

        // Initialize runs last so the enemy sees all the values copied above.
        enemyLogic.Initialize();

        return enemyLogic;
    }
}
