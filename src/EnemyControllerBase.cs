/*
 * Holds the Inspector-tuned settings shared by enemy group controllers. These cover counting
 * toward a win, group scale, replacements, shooting timing, block movement and path following,
 * leaving the board, and entrance delays. It also declares what each concrete controller must
 * supply: reacting to an enemy's death, cloning a fallen enemy, changing direction, freezing,
 * unfreezing and registering with the freeze manager. No logic lives here; subclasses read these
 * fields and implement the abstract methods.
 */
using UnityEngine;

public abstract class EnemyControllerBase : TrickBehaviour2D, IFreezeable
{
    /// <summary>
    /// Hidden from the Inspector, so only code sets it.
    /// </summary>
    [HideInInspector]
    public Vector3 CurrentGroupVelocity;

    [Header("Miscellaneous Settings")]
    [Tooltip("Does this group count towards the winning condition?")]
    public bool CountsTowardsWinning;

    [Tooltip("Multiple the GLobal scale settings by this value, Default is Vector.one")]
    public Vector3 GroupScale = Vector3.one;

    [Tooltip("When this group dies, enable the following GameObjects (Must be deactivated in the Scene)")]
    public GameObject[] EnableOnDeath;

    [Tooltip("If possible, Randomize this group's Enemies (unless there's an Enemy Level override")]
    public bool RandomizeEnemies;

    [Tooltip("If so, each time an enemy dies, replace it with a copy")]
    public bool ReplaceFallenChild;

    [Tooltip("How many replacements are allowed")]
    public int ReplacementQuantity;

    [Tooltip("If Light effects on grid need to be present while enemies fly in or only when they are on the board")]
    public bool ActivateEffectsDuringEntrance;

    [Header("Block Shooting Settings")]
    [Tooltip("Does this group Shoot?")]
    public bool Shoots;

    [Tooltip("Should this Block start shotting twice when the number of enemies is below 25%?")]
    public bool EnableDoubleBombsWhenDying;

    [Tooltip("The time to wait between each Shot")]
    public float TimeBetweenShots = 3.5f;

    [Tooltip("Initial Shot delay, used to pad shots when there is more than a group or to delay shooting until the enemies are in the play-field")]
    public float TimeToFirstShot;

    [Tooltip("In Some levels all the Enemies shoot at the same Time")]
    public bool EveryoneShoots;

    [Header("Block Movement Settings")]
    [Tooltip("Is the Movement Activated?")]
    public bool ActivateBlockLevelMovement = true;

    [Tooltip("Starting direction")]
    public GlobalDeclarations.HorizontalDirection StartingHorizontalDirection =
            GlobalDeclarations.HorizontalDirection.Left;

    [Tooltip("Initial speed")]
    public float InitialSpeed = 0.5f;

    [Tooltip("Final speed (speed increases every time an enemy is killed)")]
    public float MaxSpeed = 1f;

    [Tooltip("Ammount of movement on the when reaching a BOUNDARY (Negative Y is down)")]
    public Vector2 MovementPadding = new Vector2(0, 0);

    [Tooltip("Minimum Y position, used to avoid going all the way to the bottom or to stop this Block from moving infinitely")]
    public float MinimumYPosition;

    [Tooltip("Move by following this path")]
    public GameObject EnemyMovementPathTemplate;

    [Tooltip("How long it takes to complete a whole Loop")]
    public float FollowPathDuration;

    [Tooltip("How long it takes to complete a whole Loop")]
    public float FollowPathStartDelay;

    [Header("Enemy Behaviour Settings:")]
    [Tooltip("When time is up, Enemy leaves the board")]
    public bool LeavesBoardAfterTimeUp;

    public bool ShootTwice;


    public float TimeToLeaveBoardMin;

    public float TimeToLeaveBoardMax;

    /// <summary>
    /// Each Min and Max pair is two separate fields; nothing here checks that Min does not exceed
    /// Max.
    /// </summary>
    public float EnemyEntranceDelayMin;
    public float EnemyEntranceDelayMax;

    /// <summary>
    /// A concrete controller decides whether a dead enemy is cloned, using ReplaceFallenChild and
    /// ReplacementQuantity.
    /// </summary>
    public abstract void NotifyDeath(BaseEnemy enemy);

    public abstract void CloneIfNeeded(BaseEnemy enemy);

    public abstract void ChangeDirection();

    public abstract void Freeze();

    public abstract void Unfreeze();

    public abstract void RegisterWithFreezeManager();
}
