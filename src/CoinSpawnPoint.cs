/*
 * Replaces itself with a pooled coin, red or regular according to IsRedCoin, that copies its
 * parent, layer, position, scale and sprite sorting, then destroys the placeholder object.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class CoinSpawnPoint : TrickBehaviour2D
{

    public bool IsRedCoin;
    public override void Awake()
    {
        base.Awake();
        GameObject coin = IsRedCoin ? TrickPoolManager.Instance.GetRedCoin() : TrickPoolManager.Instance.GetCoin();

        coin.SetActive(true);
        coin.transform.parent = transform.parent;
        coin.layer = gameObject.layer;
        coin.GetComponent<Coin2d>()
            .SetInitialValues(transform.position, spriteRenderer.sortingOrder, transform.localScale,
                              spriteRenderer.sortingLayerID, IsRedCoin);

        Destroy(gameObject);
    }
}
