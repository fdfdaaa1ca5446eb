using System;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

/// <summary>
/// A Block of invaders: spawns an enemy from each child spawn point, moves them together from side
/// to side, steps them on every boundary hit, shoots from them and replaces the fallen ones.
/// </summary>
public class EnemyBlockController : EnemyControllerBase
{
    private readonly List<BaseEnemy> _enemies = new List<BaseEnemy>();
    private readonly Dictionary<BaseEnemy, SpawnPointSettings> _spawnPoints = new Dictionary<BaseEnemy, SpawnPointSettings>();

    private GlobalDeclarations.HorizontalDirection _direction;
    private float _speed;
    private int _groupSize;
    private int _replacements;
    private int _lastDirectionChangeFrame = -1;
    private bool _frozen;
    private bool _finished;

    private void Start()
    {
        _direction = StartingHorizontalDirection;
        _speed = InitialSpeed;
        UpdateGroupVelocity();

        var spawnPoints = GetComponentsInChildren<SpawnPointSettings>();
        _groupSize = spawnPoints.Length;

        foreach (var spawnPoint in spawnPoints)
        {
            ApplyGroupSettings(spawnPoint);
            Spawn(spawnPoint);
        }

        RegisterWithFreezeManager();

        if (Shoots)
        {
            _coroutineHandles.Add(Timing.RunCoroutine(_Shoot()));
        }
    }

    private void Update()
    {
        if (_frozen)
        {
            return;
        }

        // Enemies still flying in or frozen are left out; ManualUpdate leaves dying ones to physics.
        for (int i = 0; i < _enemies.Count; i++)
        {
            if (_enemies[i] != null && _enemies[i].ShouldMove)
            {
                _enemies[i].ManualUpdate(CurrentGroupVelocity);
            }
        }
    }

    /// <summary>
    /// The Block's settings take the place of the spawn point's own where the Block sets them.
    /// </summary>
    private void ApplyGroupSettings(SpawnPointSettings spawnPoint)
    {
        if (RandomizeEnemies)
        {
            // As BaseEnemy's own randomizing, the first type (Other) is never picked.
            var types = Enum.GetValues(typeof(GlobalDeclarations.InvaderType));
            spawnPoint.InvaderType = (GlobalDeclarations.InvaderType) types.GetValue(UnityEngine.Random.Range(1, types.Length));
        }

        if (EnemyMovementPathTemplate != null)
        {
            spawnPoint.EnemyMovementPathTemplate = EnemyMovementPathTemplate;
            spawnPoint.FollowPathDuration = FollowPathDuration;
            spawnPoint.FollowPathStartDelay = FollowPathStartDelay;
        }

        if (LeavesBoardAfterTimeUp)
        {
            spawnPoint.LeavesBoardAfterTimeUp = true;
            spawnPoint.TimeToLeaveBoard = UnityEngine.Random.Range(TimeToLeaveBoardMin, TimeToLeaveBoardMax);
        }

        if (EnemyEntranceDelayMax > 0)
        {
            spawnPoint.EnemyEntranceDelay = UnityEngine.Random.Range(EnemyEntranceDelayMin, EnemyEntranceDelayMax);
        }

        spawnPoint.ShootTwice |= ShootTwice;
        spawnPoint.ActivateEffectsDuringEntrance |= ActivateEffectsDuringEntrance;
    }

    private BaseEnemy Spawn(SpawnPointSettings spawnPoint)
    {
        var enemy = spawnPoint.SpawnEnemy(transform);
        enemy.MyManager = this;
        enemy.CountsTowardsWinning = CountsTowardsWinning;
        enemy.transform.parent.localScale = Vector3.Scale(enemy.transform.parent.localScale, GroupScale);

        // The Block starts moving an enemy once it has flown into its place.
        enemy.InitializeFromBlock(enemy.EnemyEntranceDelay + enemy.MoveIntoPositionDuration / enemy.EntrySpeedFactor);

        _enemies.Add(enemy);
        _spawnPoints[enemy] = spawnPoint;
        return enemy;
    }

    private void UpdateGroupVelocity()
    {
        CurrentGroupVelocity = ActivateBlockLevelMovement
            ? new Vector3((int) _direction * _speed, 0, 0)
            : Vector3.zero;
    }

    public override void NotifyDeath(BaseEnemy enemy)
    {
        if (!_enemies.Remove(enemy))
        {
            return;
        }

        _spawnPoints.Remove(enemy);

        // The fewer enemies are left, the closer the Block gets to its final speed.
        _speed = Mathf.Lerp(InitialSpeed, MaxSpeed, 1f - (float) _enemies.Count / Mathf.Max(1, _groupSize));
        UpdateGroupVelocity();

        if (_enemies.Count > 0 || _finished)
        {
            return;
        }

        _finished = true;
        StopMyCoroutines();

        foreach (var toEnable in EnableOnDeath)
        {
            toEnable.SetActive(true);
        }
    }

    public override void CloneIfNeeded(BaseEnemy enemy)
    {
        SpawnPointSettings spawnPoint;
        if (!ReplaceFallenChild || _replacements >= ReplacementQuantity || !_spawnPoints.TryGetValue(enemy, out spawnPoint))
        {
            return;
        }

        _replacements++;

        // A clone flies in to take the fallen enemy's place; enemies on a path keep their spawn point.
        if (enemy.FollowingPath == null)
        {
            spawnPoint.transform.position = enemy.GetInitialPosition();
        }

        spawnPoint.IsClone = true;
        Spawn(spawnPoint);
    }

    public override void ChangeDirection()
    {
        // Every enemy touching the boundary reports it; the Block turns once.
        if (!ActivateBlockLevelMovement || _lastDirectionChangeFrame == Time.frameCount)
        {
            return;
        }

        _lastDirectionChangeFrame = Time.frameCount;
        _direction = (GlobalDeclarations.HorizontalDirection) (-(int) _direction);

        var step = new Vector3(MovementPadding.x * (int) _direction, MovementPadding.y, 0);

        var moving = _enemies.FindAll(enemy => enemy != null && enemy.ShouldMove && !enemy.Dying());

        // Downward steps stop at MinimumYPosition.
        if (step.y < 0)
        {
            var lowest = float.MaxValue;
            moving.ForEach(enemy => lowest = Mathf.Min(lowest, enemy.transform.position.y));
            step.y = Mathf.Max(step.y, Mathf.Min(0, MinimumYPosition - lowest));
        }

        moving.ForEach(enemy => enemy.transform.position += step);

        UpdateGroupVelocity();
    }

    private IEnumerator<float> _Shoot()
    {
        yield return Timing.WaitForSeconds(TimeToFirstShot);

        while (!_finished)
        {
            if (!_frozen && GameLogic2d.IsShootingEnabled)
            {
                ShootVolley();
            }

            yield return Timing.WaitForSeconds(TimeBetweenShots);
        }
    }

    private void ShootVolley()
    {
        var shooters = _enemies.FindAll(enemy => enemy != null && !enemy.Dying() && !enemy.IsEntering());
        if (shooters.Count == 0)
        {
            return;
        }

        if (EveryoneShoots)
        {
            shooters.ForEach(enemy => enemy.Shoot());
            return;
        }

        // Under a quarter of the Block left, two shots a volley.
        var shots = EnableDoubleBombsWhenDying && _enemies.Count < _groupSize * 0.25f ? 2 : 1;
        for (int i = 0; i < shots; i++)
        {
            shooters[UnityEngine.Random.Range(0, shooters.Count)].Shoot();
        }
    }

    /// <summary>
    /// The enemies freeze through their own registration with FreezeLogic; the Block stops moving
    /// and shooting meanwhile.
    /// </summary>
    public override void Freeze()
    {
        _frozen = true;

        foreach (var enemy in _enemies)
        {
            if (enemy != null && enemy.ShouldMove)
            {
                enemy.SetVelocity(Vector3.zero);
            }
        }
    }

    public override void Unfreeze()
    {
        _frozen = false;
    }

    public override void RegisterWithFreezeManager()
    {
        FreezeLogic.Instance.RegisterWithFreezeManager(gameObject);
    }
}
