/*
 * Each point schedules one star, then raises the shared delay by 0.2 s, so points spawn at 0.2,
 * 0.4, 0.6 s and so on, then destroy themselves.
 */
using UnityEngine;

public class StarSpawnPoint : TrickBehaviour2D
{
    public static float SpawnDelay;
    public bool IsSecondFloor = false;

    #region UnityEvent

    private void Start()
    {
        Invoke("SpawnStar", SpawnDelay);
        SpawnDelay += 0.2f;
    }
    #endregion

    #region EventMethods

    private void SpawnStar()
    {
        StarController.Instance.SpawnAt(transform.position, gameObject.layer,spriteRenderer.sortingLayerID, spriteRenderer.sortingOrder, IsSecondFloor);
        Destroy(gameObject);
    }
    #endregion
}
