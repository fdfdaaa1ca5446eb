/*
 * Checks each frame whether the holy ball is purchased; once it is, the purchase button is swapped
 * for the purchased button.
 */
using UnityEngine;
using UnityEngine.UI;

public class HolyBallPurchaseUpdater : TrickBehaviour2D
{
    public Button PurchaseButton;

    public Button PurchasedButton;

    void Update()
    {
        if (InventoryManager.IsHolyBallPurchased())
        {
            PurchaseButton.interactable = false;
            PurchasedButton.gameObject.SetActive(true);
            PurchaseButton.gameObject.SetActive(false);
        }
        else
        {
            PurchasedButton.gameObject.SetActive(false);
            PurchaseButton.interactable = true;
        }
    }
}
