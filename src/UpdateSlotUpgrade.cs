/*
 * Keeps a store entry for an extra ball slot or a base upgrade level in one of three looks each
 * frame: buyable, purchased or locked. Start disables the component for any other purchase type,
 * so Update does nothing for it. Update reads ownership from InventoryManager and keeps the
 * purchase order: a level or slot becomes buyable only once the one before it is owned. Frames
 * tell the states apart: yellow or green for buyable, blue for purchased, red for locked.
 */
using static GlobalDeclarations;
using UnityEngine;
using UnityEngine.UI;

public class UpdateSlotUpgrade : MonoBehaviour
{
    [HideInInspector]
    public PurchaseType PurchaseType; //So we know when to lock or unlock.
    [HideInInspector]
    public GameObject BuyButton;
    [HideInInspector]
    public GameObject PurchasedButton;

    private void Start()
    {
        if (!PurchaseType.Equals(PurchaseType.SecondSlot) &&
            !PurchaseType.Equals(PurchaseType.ThirdSlot) &&
            !PurchaseType.Equals(PurchaseType.BaseUpgradeLevel2) &&
            !PurchaseType.Equals(PurchaseType.BaseUpgradeLevel3) &&
            !PurchaseType.Equals(PurchaseType.BaseUpgradeLevel4))
        {
            // A disabled component gets no more Update calls, so entries of other types keep
            // whatever look their prefab gives them.
            enabled = false;
        }
    }

    private void Update()
    {
        // Base levels are checked first, so the final else only sees the two slot types that Start
        // let through.
        if (PurchaseType.Equals(PurchaseType.BaseUpgradeLevel2))
        {
            if (!InventoryManager.IsBaseLevelTwo())
            {
                BuyButton.SetActive(true);
                PurchasedButton.SetActive(false);
                GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Yellow];
            }
            else
            {
                BuyButton.SetActive(false);
                PurchasedButton.SetActive(true);
                // The purchased button doubles as the locked label, so its PurchasedText child is
                // rewritten each time it is shown.
                PurchasedButton.transform.Find("PurchasedText").GetComponent<Text>().text = GlobalStrings.PurchasePurchased;
                GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Blue];
            }
        }
        else if (PurchaseType.Equals(PurchaseType.BaseUpgradeLevel3))
        {
            // While level two is not owned this branch changes nothing, so the level three entry
            // keeps whatever look it had; unlike level four it is never shown as locked.
            if (InventoryManager.IsBaseLevelTwo())
            {
                if (!InventoryManager.IsBaseLevelThree())
                {
                    BuyButton.SetActive(true);
                    PurchasedButton.SetActive(false);
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Yellow];
                }
                else
                {
                    BuyButton.SetActive(false);
                    PurchasedButton.SetActive(true);
                    PurchasedButton.transform.Find("PurchasedText").GetComponent<Text>().text = GlobalStrings.PurchasePurchased;
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Blue];
                }
            }
        }
        else if (PurchaseType.Equals(PurchaseType.BaseUpgradeLevel4))
        {
            // Level four requires level three; without it the entry shows the locked text in a red
            // frame.
            if (InventoryManager.IsBaseLevelThree())
            {
                if (!InventoryManager.IsBaseLevelFour())
                {
                    BuyButton.SetActive(true);
                    PurchasedButton.SetActive(false);
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Green];
                }
                else
                {
                    BuyButton.SetActive(false);
                    PurchasedButton.SetActive(true);
                    PurchasedButton.transform.Find("PurchasedText").GetComponent<Text>().text = GlobalStrings.PurchasePurchased;
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Blue];
                }
            }
            else
            {
                BuyButton.SetActive(false);
                PurchasedButton.SetActive(true);
                PurchasedButton.transform.Find("PurchasedText").GetComponent<Text>().text = GlobalStrings.PurchaseLocked;
                GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Red];
            }
        }
        else
        {
            // Number of ball slots owned, read once per frame and shared by both slot branches.
            int current = InventoryManager.GetNumSlots();
            if (PurchaseType.Equals(PurchaseType.SecondSlot))
            {
                // Only a count of exactly 1 offers the second slot; any other count, including 0
                // or above 3, shows it as purchased.
                if (current == 1)
                {
                    BuyButton.SetActive(true);
                    PurchasedButton.SetActive(false);
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Yellow];
                }
                else
                {
                    BuyButton.SetActive(false);
                    PurchasedButton.SetActive(true);
                    PurchasedButton.transform.Find("PurchasedText").GetComponent<Text>().text = GlobalStrings.PurchasePurchased;
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Blue];
                }
            }
            else if (PurchaseType.Equals(PurchaseType.ThirdSlot))
            {
                // Example: with 2 slots the second-slot entry shows purchased in blue and this
                // entry buyable in green; with 1 it is locked in red. Counts other than 1, 2 or 3
                // leave the entry unchanged.
                if (current == 1)
                {
                    BuyButton.SetActive(false);
                    PurchasedButton.SetActive(true);
                    PurchasedButton.transform.Find("PurchasedText").GetComponent<Text>().text = GlobalStrings.PurchaseLocked;
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Red];
                }
                else if (current == 2)
                {
                    BuyButton.SetActive(true);
                    PurchasedButton.SetActive(false);
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Green];
                }
                else if (current == 3)
                {
                    BuyButton.SetActive(false);
                    PurchasedButton.SetActive(true);
                    PurchasedButton.transform.Find("PurchasedText").GetComponent<Text>().text = GlobalStrings.PurchasePurchased;
                    GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)StoreFramesIndexColors.Blue];
                }
            }
        }
    }
}
