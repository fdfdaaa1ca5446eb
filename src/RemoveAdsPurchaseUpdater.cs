/*
 * Checks each frame whether credits are infinite; once they are, the purchase button is swapped
 * for the purchased button.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsPurchaseUpdater : TrickBehaviour2D
{
    public Button PurchaseButton;

    public Button PurchasedButton;

    void Update()
    {
        if (InventoryManager.IsInfiniteCredits())
        {
            PurchaseButton.interactable = false;
            PurchasedButton.gameObject.SetActive(true);
            PurchaseButton.gameObject.SetActive(false);
        }
        else
        {
            // Otherwise the purchased marker is hidden and the purchase button is made
            // interactable.
            PurchasedButton.gameObject.SetActive(false);
            PurchaseButton.interactable = true;
        }
    }
}
