using DG.Tweening;
using UnityEngine;

/// <summary>
/// A shot fired by an enemy (tag ENEMYPROJECTILE): a laser spit or a bomb. The ball knocks it
/// about and destroys it after GlobalDeclarations.EnemyShotLife hits; the player's star
/// projectiles lock on to it (CreateTargetLock) and blow it up (Explode).
/// </summary>
public class EnemyProjectile : TrickBehaviour2D {
    public GlobalDeclarations.EnemyProjectileType ProjectileType;

    private GameObject _targetLock;
    private int _life;
    private bool _exploded;

    /// <summary>
    /// Shots come from the pool, so every reuse starts with full life.
    /// </summary>
    public override void OnEnable() {
        base.OnEnable();
        _life = GlobalDeclarations.EnemyShotLife;
        _exploded = false;
    }

    public override void OnDestroy() {
        base.OnDestroy();
        Destroy(_targetLock);
    }

    /// <summary>
    /// Same as BaseEnemy.CreateTargetLock: a lock appears where the incoming projectile is and
    /// slides onto this shot, which carries it until it explodes.
    /// </summary>
    public void CreateTargetLock(GameObject start, Ease easeType = Ease.Linear) {
        _targetLock = TrickPoolManager.Instance.GetTargetLock();

        _targetLock.SetActive(true);
        _targetLock.transform.position = start.transform.position;
        _targetLock.transform.parent = transform;

        _targetLock.transform.DOLocalMove(Vector3.zero, GlobalDeclarations.TargetLockTime).SetEase(easeType);
    }

    /// <summary>
    /// Bursts the shot where it is and hands it back to the pool. A second call does nothing.
    /// </summary>
    public void Explode() {
        if (_exploded)
            return;
        _exploded = true;

        var explosion = TrickPoolManager.Instance.GetProjectileExplosion();
        explosion.transform.position = transform.position;
        explosion.SetActive(true);

        MusicManager.Instance.PlayLightExplosionSound();

        if (_targetLock != null) {
            _targetLock.transform.DOKill();
            Destroy(_targetLock);
            _targetLock = null;
        }

        transform.DOKill();
        // Despawn before deactivating: the pool cannot take back an inactive object.
        TrickPoolManager.Instance.DespawnPooledObject(transform);
        gameObject.SetActive(false);
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (!collision.gameObject.CompareTag("BALL"))
            return;

        _life--;
        if (_life <= 0)
            Explode();
    }
}
