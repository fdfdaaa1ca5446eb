/*
 * Copies the inspector-set ShopItemId into the sibling PurchaseItem at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetShopItem : TrickBehaviour2D
{
    public string ShopItemId;

    void Start()
    {
        gameObject.GetComponent<PurchaseItem>().ItemCode = ShopItemId;
    }
}
