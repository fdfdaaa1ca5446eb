using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CollateralDamageManager : TrickBehaviour2D {
	public static CollateralDamageManager Instance;

	/// <summary>
	/// Store the instance when awaken
	/// </summary>
	public override void Awake() {
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// Railgun upgrade: It explodes ALL enemies
	/// </summary>
	/// <param name="otherTargets">Other targets to follow, eg: enemy projectiles (bombs)</param>
	public void ExplodeAllEnemies(List<GameObject> otherTargets) {
		BaseEnemy[] invaders = FindObjectsOfType(typeof(BaseEnemy)) as BaseEnemy[];
		int quantity = invaders.Length;

		// The whole invader array is passed; dead or dying entries are skipped later inside
		// GenericExplosion rather than filtered here.
		KillEnemiesDeferred(GlobalDeclarations.DeathType.EndLevel, invaders.ToList(), Vector3.zero, otherTargets);
	}

	/// <summary>
	/// Star Laser/Explosion: It explodes X enemies (either use energy for it or on level up)
	/// </summary>
	/// <param name="quantity">Quantity to explode</param>
	/// <param name="deathType">Death type used in animations</param>
	/// <param name="explosionPosition">Position to use when firing particles</param>
	/// <param name="otherTargets">Other targets to follow, eg: enemy projectiles (bombs)</param>
	public void ExplodeRandomEnemies(int quantity, GlobalDeclarations.DeathType deathType, Vector3 explosionPosition, List<GameObject> otherTargets) {
		BaseEnemy[] invaders = FindObjectsOfType(typeof(BaseEnemy)) as BaseEnemy[];

		// Remove invaders in Destruction-To-Death
		invaders = invaders.Where(x => !x.Dying()).ToArray();

		if (deathType == GlobalDeclarations.DeathType.StarParticle) {
			invaders = invaders.Where(i => !i.Dying()).ToArray();
		}

		// Catch how many enemies may explode and randomize them
		int numberOfEnemies = invaders.Length >= quantity ? quantity : invaders.Length;
		// Shuffles by sorting on a random key per enemy, then takes the first numberOfEnemies; a
		// quantity of zero or less yields an empty list, and with 5 live invaders and quantity 3,
		// three distinct random ones are kept.
		List<BaseEnemy> killedEnemies = invaders.OrderBy(x => Random.Range(0, invaders.Length)).Take(numberOfEnemies).ToList();

		KillEnemiesDeferred(deathType, killedEnemies, explosionPosition, otherTargets);
	}

	/// <summary>
	/// Handle to extra sequences if needed (either regular sequence, by star or load another scene)
	/// </summary>
	/// <param name="deathType">Sequence to perform by </param>
	/// <param name="enemies">Enemies to kill</param>
	/// <param name="explosionPosition">Position to threat the explosion from</param>
	/// <param name="otherTargets">Other targets to threat as secondary hits</param>
	private void KillEnemiesDeferred(GlobalDeclarations.DeathType deathType, List<BaseEnemy> enemies, Vector3 explosionPosition, List<GameObject> otherTargets) {
		// Only StarParticle and EndLevel start a sequence; any other death type falls through and
		// nothing is killed.
		switch (deathType) {
			case GlobalDeclarations.DeathType.StarParticle: {
					StartCoroutine(StarExplosion(enemies, explosionPosition, otherTargets));
					break;
				}
			case GlobalDeclarations.DeathType.EndLevel: {
					StartCoroutine(EndLevelExplosion(enemies, explosionPosition, otherTargets));
					break;
				}
		}
	}

	/// <summary>
	/// Generic explosion that process regular or EndLevelExplosion 
	/// </summary>
	/// <param name="enemies"></param>
	/// <param name="explosionPosition"></param>
	/// <param name="otherTargets"></param>
	private void GenericExplosion(List<BaseEnemy> enemies, Vector3 explosionPosition, List<GameObject> otherTargets) {
		foreach (BaseEnemy enemy in enemies) {
			// Destroyed objects compare equal to null in Unity, and enemies already dying are
			// skipped so their death sequence is not started twice.
			if (enemy == null || enemy.Dying()) {
				continue;
			}

			// Marked before the death sequence starts so the kill is treated as collateral rather
			// than a direct ball hit.
			enemy.CollateralDamage = true;
			// Add this coroutine to the list to control if needed
			_coroutineHandles.Add(MovementEffects.Timing.RunCoroutine(enemy._DeathSequence(Vector3.left, explosionPosition,
				Ball2d.GlobalScoreMultiplier, GlobalDeclarations.DeathType.NormalDeath, 0f, GlobalDeclarations.ProjectileForceMagnitude)));
		}

		foreach (GameObject go in otherTargets) {
			if (go == null) {
				continue;
			}

			// Assumes every entry in otherTargets carries an EnemyProjectile component.
			EnemyProjectile projectile = go.GetComponent<EnemyProjectile>();
			projectile.Explode();
		}
	}

	/// <summary>
	/// Execute_All Sequence: when the player finishes the mission
	/// </summary>
	/// <param name="enemies">All enemies to kill</param>
	/// <param name="OtherTargets">All other targets on board to kill</param>
	/// <returns></returns>
	private IEnumerator EndLevelExplosion(List<BaseEnemy> enemies, Vector3 explosionPosition, List<GameObject> otherTargets) {
		GenericExplosion(enemies, explosionPosition, otherTargets);
		yield return null;
	}

	/// <summary>
	/// Create a directed projectile particle given a type
	/// </summary>
	/// <param name="particleType">The type of particle: star, six-point, etc</param>
	/// <param name="explosionPosition">The position to at which create the particle</param>
	/// <param name="target">The target to follow and ultimately hit</param>
	/// <param name="endPosition">Randomized position to reach outside of the board if target is NULL</param>
	private GameObject CreateProjectile(GlobalDeclarations.DeathType particleType,
		Vector3 explosionPosition, GameObject target, Vector3 endPosition) {
		// Only StarParticle assigns a projectile, so the caller must pass that type for the setup
		// below to have an object to work on.
		GameObject projectile = null;

		switch (particleType) {
			case GlobalDeclarations.DeathType.StarParticle: {
					// Fetch a star from the object pool
					projectile = TrickPoolManager.Instance.GetStarParticle();

					// Decativate to be activated later for precise timing of shooting
					projectile.SetActive(false);
					break;
				}
		}

		// Set up laser behaviour
		projectile.transform.position = explosionPosition;
		PlayerProjectile laser = projectile.GetComponent<PlayerProjectile>();

		// Set enemy or position
		if (target != null) {
			laser.Target = target;
			laser.FollowTarget = true;
		}
		else {
			laser.EndPosition = endPosition;
		}

		// Reactivated only after target or end position is set, so the projectile starts with its
		// path already known.
		projectile.SetActive(true);
		return projectile;
	}

	/// <summary>
	/// Initialize star projectiles (6pointed / Alien)
	/// </summary>
	/// <param name="enemies">List of enemies to fire to</param>
	/// <param name="explosionPositions">A random list of positions (for either case enemies/no enemies)</param>
	/// <param name="otherTargets">any other targets to fire (eg: bombs)</param>
	/// <param name="explosionPerEnemy">Explosions that should be displayed on the board</param>
	/// <param name="explosionPerTarget">Explosions that should be displayed on the board</param>
	/// <param name="particleType">Type of particle to use</param>
	/// <param name="ProjectileStrength">How many projectiles to fire</param>
	private void InitProjectiles(List<BaseEnemy> enemies, Vector3[] explosionPositions, List<GameObject> otherTargets, Dictionary<BaseEnemy, GameObject> explosionPerEnemy,
		Dictionary<EnemyProjectile, GameObject> explosionPerTarget, GlobalDeclarations.DeathType particleType, int ProjectileStrength) {
		// index is shared across enemies, other targets and extra shots, so explosionPositions
		// must hold at least as many entries as all three together.
		int index = 0;
		foreach (BaseEnemy item in enemies) {
			if (item == null) {
				continue;
			}

			GameObject projectile = CreateProjectile(particleType, explosionPositions[index], item.gameObject, Vector3.one);
			// The enemy becomes the dictionary key used later to find its projectile when hitting
			// and killing, so each enemy may appear only once in the list.
			explosionPerEnemy.Add(item, projectile);
			item.CreateTargetLock(projectile);
			index++;
		}

		foreach (GameObject item in otherTargets) {
			GameObject projectile = CreateProjectile(particleType, explosionPositions[index], item.gameObject, Vector3.one);
			EnemyProjectile target = item.GetComponent<EnemyProjectile>();
			explosionPerTarget.Add(target, projectile);
			target.CreateTargetLock(projectile);
			index++;
		}

		// Fire additional projectiles to outside the board
		int extraShots = ProjectileStrength - index;
		int side = -1;
		while (extraShots > 0) {
			GameObject projectile = CreateProjectile(particleType, explosionPositions[index], null,
				HelperMethods.GetRandomOutOfBoardPosition(side));
			extraShots--;
			// side starts at -1 and squaring turns it into 1 after the first shot, so only the
			// first extra shot receives -1.
			side *= side;
		}
	}

	/// <summary>
	/// Activate kill camera for the last enemy death if needed
	/// </summary>
	/// <param name="enemies">Enemies to explode</param>
	/// <param name="explosionPerEnemy">Explosions bound for each enemy</param>
	private bool ActivateKillCamIfNeeded(List<BaseEnemy> enemies, Dictionary<BaseEnemy, GameObject> explosionPerEnemy) {
		// Counts against the level total first; when that total is zero, the current group's
		// remaining invaders are used instead.
		int LevelRemaining = MissionSystem.RemaningEnemiesFromLevelTotal();
		if (LevelRemaining.Equals(0)) {
			LevelRemaining = MissionSystem.RemainingInvadersFromCurrentGroup();
		}

		foreach (BaseEnemy item in enemies) {
			if (item == null) {
				continue;
			}

			// Only enemies that count towards winning are decremented, so the kill cam focuses on
			// the projectile that removes the last one that matters.
			if (item.CountsTowardsWinning) {
				LevelRemaining--;
				if (LevelRemaining.Equals(0)) {
					// Reads the projectile bound in InitProjectiles, so this must run after
					// projectiles are created.
					GameObject explosion = explosionPerEnemy[item];
					GameLogic2d.Instance.ShowKillCam(explosion, item);
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Fire the projectile up until the target is hit
	/// </summary>
	/// <param name="enemies">Enemies to fire</param>
	/// <param name="otherTargets">Other targets to fire</param>
	/// <param name="explosionPerEnemy">Explosions for each enemy</param>
	/// <param name="explosionPerTarget">Explosions</param>
	private void ProjectileHitTargets(List<BaseEnemy> enemies, List<GameObject> otherTargets, Dictionary<BaseEnemy, GameObject> explosionPerEnemy,
		Dictionary<EnemyProjectile, GameObject> explosionPerTarget) {
		// Fire all enemies
		foreach (BaseEnemy item in enemies) {
			if (item == null) {
				continue;
			}

			GameObject projectile = explosionPerEnemy[item];
			PlayerProjectile laser = projectile.GetComponent<PlayerProjectile>();
			laser.DestinationReached();
		}

		// Fire all other targets
		foreach (GameObject item in otherTargets) {
			if (item == null) {
				continue;
			}
			EnemyProjectile target = item.GetComponent<EnemyProjectile>();
			GameObject projectile = explosionPerTarget[target];
			PlayerProjectile laser = projectile.GetComponent<PlayerProjectile>();
			laser.DestinationReached();
		}
	}

	/// <summary>
	/// Kill sequences after the projectile collided with target
	/// </summary>
	/// <param name="enemies">Enemies to fire</param>
	/// <param name="otherTargets">Other targets to fire</param>
	/// <param name="explosionPerEnemy">Explosions for enemies</param>
	/// <param name="explosionPerTarget">Explosions for other targets</param>
	private void ProjectileKillTargets(List<BaseEnemy> enemies, List<GameObject> otherTargets, Dictionary<BaseEnemy, GameObject> explosionPerEnemy,
		Dictionary<EnemyProjectile, GameObject> explosionPerTarget) {
		// Kill all enemies
		foreach (BaseEnemy item in enemies) {
			if (item == null) {
				continue;
			}

			// Set before the collision call so the kill is attributed as collateral damage.
			item.CollateralDamage = true;
			GameObject projectile = explosionPerEnemy[item];
			item.ProjectileCollision(projectile);

			// Add some force to the grid as well
			if (BallInAreaTrigger.IsBallInArea) {
				// An immediate inward pull on the grid, followed 0.2s later by a stronger outward
				// push from ApplyExplosiveForce.
				BoardStateManager.Instance.ApplyForceToGrid(item.transform.position, -GlobalDeclarations.StarGridForce * 2.5f);
			}
			StartCoroutine(ApplyExplosiveForce(item.transform.position));
		}

		// Kill all other targets (eg: enemy projectiles/bombs)
		foreach (GameObject item in otherTargets) {
			if (item == null) {
				continue;
			}

			EnemyProjectile projectile = item.GetComponent<EnemyProjectile>();
			projectile.Explode();
		}
	}

	/// <summary>
	/// Secondary explosion (force) for the grid itself (story fields)
	/// </summary>
	/// <param name="position">Position to threat the explosion from</param>
	private IEnumerator ApplyExplosiveForce(Vector3 position) {
		yield return new WaitForSeconds(0.2f);
		if (BallInAreaTrigger.IsBallInArea) {
			BoardStateManager.Instance.ApplyForceToGrid(position, (GlobalDeclarations.StarGridForce) * 5f);
		}
	}

	private void PostProjectileEffects() {
		AnimationsManager.CameraShake(GlobalDeclarations.LargeImpactShake);
		MusicManager.Instance.PlayStarCollect();
		MusicManager.Instance.PlayStarExplosionSound();
		GameLogic2d.Instance.SleepThread(40);
	}

	/// <summary>
	/// Generic star explosion sequence
	/// </summary>
	/// <param name="enemies">Enemies to fire</param>
	/// <param name="otherTargets">Other targets to fire</param>
	private IEnumerator CommonProjectileExplosion(List<BaseEnemy> enemies, List<GameObject> otherTargets, Dictionary<BaseEnemy, GameObject> explosionPerEnemy,
		Dictionary<EnemyProjectile, GameObject> explosionPerTarget) {
		float deathDelay = GlobalDeclarations.PlayerProjectilePathDuration;

		// Wakes up one kill-camera duration before the projectiles arrive so the zoom can start
		// ahead of impact.
		yield return new WaitForSeconds(deathDelay - GlobalDeclarations.KillCameraDuration);
		if (ActivateKillCamIfNeeded(enemies, explosionPerEnemy)) {
			BallGenerator2d.Instance.PauseAllBalls();
		}

		// The kill-camera window is split 40/60: projectiles land at 40 percent and targets die at
		// the end, so both waits together add up to one kill-camera duration.
		yield return new WaitForSeconds(GlobalDeclarations.KillCameraDuration * 0.4f);
		ProjectileHitTargets(enemies, otherTargets, explosionPerEnemy, explosionPerTarget);

		yield return new WaitForSeconds(GlobalDeclarations.KillCameraDuration * 0.6f);
		ProjectileKillTargets(enemies, otherTargets, explosionPerEnemy, explosionPerTarget);
		PostProjectileEffects();
	}

	/// <summary>
	/// Random enemies explode
	/// </summary>
	/// <param name="enemies">Enemies to explode</param>
	/// <param name="explosionPosition">Position to explode by</param>
	/// <param name="otherTargets">Other targets to explode (Bombs)</param>
	private IEnumerator StarExplosion(List<BaseEnemy> enemies, Vector3 explosionPosition, List<GameObject> otherTargets) {
		Dictionary<BaseEnemy, GameObject> explosionPerEnemy = new Dictionary<BaseEnemy, GameObject>();
		Dictionary<EnemyProjectile, GameObject> explosionPerTarget = new Dictionary<EnemyProjectile, GameObject>();

		// Every projectile starts from the same point, one for each target and each extra shot.
		Vector3[] explosionPositions = new Vector3[Mathf.Max(GlobalDeclarations.StarStrength, enemies.Count + otherTargets.Count)];
		for (int i = 0; i < explosionPositions.Count(); i++) {
			explosionPositions[i] = explosionPosition;
		}

		// Fire projectiles to the enemies and their targets
		InitProjectiles(enemies, explosionPositions, otherTargets, explosionPerEnemy,
			explosionPerTarget, GlobalDeclarations.DeathType.StarParticle, GlobalDeclarations.StarStrength);
		// Runs as a separate coroutine, so StarExplosion finishes at once while the timed hit and
		// kill steps go on.
		StartCoroutine(CommonProjectileExplosion(enemies, otherTargets, explosionPerEnemy, explosionPerTarget));
		yield return null;
	}
}
