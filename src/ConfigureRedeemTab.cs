/*
 * Builds the redeem tab's grid at start from ShopConfig.RedeemTabItems, three entries per row.
 * Items above the player's highest unlocked level are skipped, and so is the credits refill when
 * credits are infinite; skipped items take no grid cell. Each entry gets its frame, title, icon,
 * price and purchase id. Slot and base upgrades are wired to UpdateSlotUpgrade, and power-up
 * refills show a live current/max count instead of a fixed quantity.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigureRedeemTab : StoreTabBase
{
    public override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        // Starting at 3 makes the first shown item open a new row; the counter then cycles 0, 1, 2
        // within each row, so seven shown items give rows of 3, 3 and 1.
        int rowIndex = 3;
        int numSlots = InventoryManager.GetNumSlots();
        GameObject currentRow = null;
        int maxUnlockedLevel = LevelsMap.GetMaxUnlockedLevel();
        for (int i = 0; i < ShopConfig.RedeemTabItems.Length; i++)
        {
            ShopItem shopItem = ShopConfig.RedeemTabItems[i];

            if (maxUnlockedLevel < shopItem.UnlocksAtLevel)
            {
                continue;
            }

            if (InventoryManager.IsInfiniteCredits() && shopItem.ItemType.Equals(GlobalDeclarations.PurchaseType.RefillCredits))
            {
                continue;
            }

            if (rowIndex == 3)
            {
                currentRow = Instantiate(RowPrefab);
                currentRow.transform.parent = transform;
                rowIndex = 0;
            }

            GameObject shopButton = Instantiate(ItemPrefab);
            shopButton.transform.parent = currentRow.transform;
            shopButton.SetActive(true);

            shopButton.GetComponent<Image>().sprite = StoreIcons.Instance.StoreVerticalFrames[(int)shopItem.FrameColorIndex];
            shopButton.transform.Find("Title").GetComponent<Text>().text = shopItem.ItemName;
            shopButton.transform.Find("ItemIcon").GetComponent<Image>().sprite = StoreIcons.Instance.StoreIconsSprites[shopItem.ItemIconIndex];
            shopButton.transform.Find("BuyButton/BuyText").GetComponent<Text>().text = shopItem.ItemPrice;
            shopButton.transform.Find("BuyButton").GetComponent<PurchaseItem>().ItemCode = shopItem.ItemId;

            SetOneTimeUpgrades(shopItem, shopButton);

            shopButton.transform.Find("PurchasedButton").gameObject.SetActive(false);
            // A quantity of zero or less leaves the label empty instead of showing x0.
            shopButton.transform.Find("ItemQty").GetComponent<Text>().text = shopItem.ItemQty > 0 ? "x" + shopItem.ItemQty : string.Empty;

            if (shopItem.ItemType.Equals(GlobalDeclarations.PurchaseType.PowerUpRefill))
            {
                // Refills replace that text with owned and maximum counts: 3 owned of 10 reads
                // 3/10. The updater is told which power-up to track.
                shopButton.transform.Find("ItemQty").GetComponent<Text>().text = InventoryManager.GetBallAmount(shopItem.PowerUpType) + "/" + InventoryManager.GetPowerBallMaxAmount(shopItem.PowerUpType);
                shopButton.transform.Find("ItemQty").GetComponent<UpdateConsumableQuantity>().PowerUpType = shopItem.PowerUpType;
            }
            else
            {
                // Disabled for other items so the static quantity text set above stays.
                shopButton.transform.Find("ItemQty").GetComponent<UpdateConsumableQuantity>().enabled = false;
            }

            Vector3 pos = shopButton.transform.localPosition;
            // Shifts the entry right by its place in the row: with padding 200, the third entry
            // (rowIndex 2) moves 400 units.
            pos.x = pos.x + ShopConfig.RowEntryPadding * (rowIndex);
            shopButton.transform.localPosition = pos;

            rowIndex++;
        }
    }

    /// <summary>
    /// Only slot and base-upgrade purchases get their buy and purchased buttons handed to
    /// UpdateSlotUpgrade; other item types are left as they are.
    /// </summary>
    private void SetOneTimeUpgrades(ShopItem shopItem, GameObject shopEntry)
    {
        if (shopItem.ItemType.Equals(GlobalDeclarations.PurchaseType.SecondSlot) ||
            shopItem.ItemType.Equals(GlobalDeclarations.PurchaseType.ThirdSlot) ||
            shopItem.ItemType.Equals(GlobalDeclarations.PurchaseType.BaseUpgradeLevel2) ||
            shopItem.ItemType.Equals(GlobalDeclarations.PurchaseType.BaseUpgradeLevel3) ||
            shopItem.ItemType.Equals(GlobalDeclarations.PurchaseType.BaseUpgradeLevel4))
        {
            GameObject purchasedButton = shopEntry.transform.Find("PurchasedButton").gameObject;
            GameObject buyButton = shopEntry.transform.Find("BuyButton").gameObject;

            UpdateSlotUpgrade updateSlotUpgrade = shopEntry.GetComponent<UpdateSlotUpgrade>();
            updateSlotUpgrade.BuyButton = buyButton;
            updateSlotUpgrade.PurchasedButton = purchasedButton;
            updateSlotUpgrade.PurchaseType = shopItem.ItemType;
        }
    }
}
