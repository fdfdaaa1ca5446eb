/*
 * Builds the upgrade tab at start from the ShopConfig.UpgradeTabItems that the player's highest
 * unlocked level has reached, with one horizontal entry per row. Each entry shows a price scaled
 * by the upgrade's current level and lights one bar segment per level reached. The ShopItem is
 * passed to UpdateUpgradeEntry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigureUpgradeTab : StoreTabBase
{
    public override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        // Starting at 1 and resetting to 0 makes every shown item open its own row, so no
        // horizontal offset is needed.
        int rowIndex = 1;
        GameObject currentRow = null;
        int maxUnlockedLevel = LevelsMap.GetMaxUnlockedLevel();
        for (int i = 0; i < ShopConfig.UpgradeTabItems.Length; i++)
        {
            ShopItem shopItem = ShopConfig.UpgradeTabItems[i];

            if (maxUnlockedLevel < shopItem.UnlocksAtLevel)
            {
                continue;
            }

            if (rowIndex == 1)
            {
                currentRow = Instantiate(RowPrefab);
                currentRow.transform.parent = transform;
                rowIndex = 0;
            }

            GameObject shopButton = Instantiate(ItemPrefab);
            shopButton.transform.parent = currentRow.transform;
            int upgradeLevel = InventoryManager.GetUpgradeCurrentLevel(shopItem);

            shopButton.SetActive(true);
            shopButton.GetComponent<Image>().sprite = StoreIcons.Instance.StoreHorizontalFrames[(int)shopItem.FrameColorIndex];
            shopButton.transform.Find("Title").GetComponent<Text>().text = shopItem.ItemName;
            shopButton.transform.Find("Description").GetComponent<Text>().text = shopItem.ItemDescription;
            shopButton.transform.Find("ItemIcon").GetComponent<Image>().sprite = StoreIcons.Instance.StoreIconsSprites[shopItem.ItemIconIndex];
            // The price grows with the current level: a CoinPrice of 100 at level 2 shows 200.
            shopButton.transform.Find("BuyButton/BuyText").GetComponent<Text>().text = (shopItem.CoinPrice * upgradeLevel).ToString();
            shopButton.transform.Find("BuyButton").GetComponent<PurchaseItem>().ItemCode = shopItem.ItemId;
            shopButton.transform.Find("ItemQty").GetComponent<Text>().text = shopItem.ItemQty > 0 ? "x" + shopItem.ItemQty : string.Empty;

            // Segments Level1 up to the maximum level are on while the current level reaches them;
            // at level 2 of 4, Level1 and Level2 show and Level3 and Level4 hide.
            for (int levelIndex = 1; levelIndex <= InventoryManager.GetUpgradeMaxLevel(shopItem); levelIndex++)
            {
                shopButton.transform.Find("UpgradeBar/Level" + levelIndex).gameObject.SetActive(upgradeLevel >= levelIndex);
            }

            shopButton.GetComponent<UpdateUpgradeEntry>().ShopItem = shopItem;

            rowIndex++;
        }
    }
}
