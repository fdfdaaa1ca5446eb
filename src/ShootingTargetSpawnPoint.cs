/*
 * Replaces this marker with a target from the manager's template at the same pose and parent.
 */
using DG.Tweening;
using UnityEngine;

public class ShootingTargetSpawnPoint : TrickBehaviour2D
{
    void Start()
    {   
        GameObject target = GameObject.Instantiate(EnemyManager.Instance.ShootingTargetTemplate, transform.position, transform.rotation, transform.parent);

        Destroy(gameObject);
    }
}
