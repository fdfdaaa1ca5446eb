/*
 * Shows a shop entry as buyable at Start, then each frame switches it to the purchased look with a
 * blue frame once the infinite-credits or holy-ball purchase is owned. Nothing switches it back,
 * and other purchase types stay buyable.
 */
using static GlobalDeclarations;
using UnityEngine;
using UnityEngine.UI;

public class UpdateShopEntry : MonoBehaviour
{
    [HideInInspector]
    public PurchaseType PurchaseType; //So we know when to lock or unlock.

    public GameObject BuyButton;
    public GameObject PurchasedButton;

    private void Start()
    {
        BuyButton.SetActive(true);
        PurchasedButton.SetActive(false);
    }

    private void Update()
    {
        switch (PurchaseType)
        {
            case PurchaseType.InfiniteCredits:
                if (InventoryManager.IsInfiniteCredits())
                {
                    BuyButton.SetActive(false);
                    PurchasedButton.SetActive(true);
                    // The frame sprite is picked by casting the color enum to an index into the
                    // vertical frames of StoreIcons.
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Blue];
                }
                break;
            case PurchaseType.HolyBall:
                if (InventoryManager.IsHolyBallPurchased())
                {
                    BuyButton.SetActive(false);
                    PurchasedButton.SetActive(true);
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Blue];
                }
                break;
        }
    }
}
