/*
 * Builds the shop tab at start from ShopConfig.ShopTabItems in rows of three. Items above the
 * player's highest unlocked level are skipped without using a grid cell. Each entry gets its
 * frame, title, icon, price, purchase id and quantity, and its UpdateShopEntry is told the item's
 * purchase type.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigureShopTab : StoreTabBase
{
    public override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        // Starting at 3 makes the first shown item open a new row; each row then takes indices 0
        // to 2.
        int rowIndex = 3;
        GameObject currentRow = null;
        int maxUnlockedLevel = LevelsMap.GetMaxUnlockedLevel();
        for (int i = 0; i < ShopConfig.ShopTabItems.Length; i++)
        {
            ShopItem shopItem = ShopConfig.ShopTabItems[i];

            if (maxUnlockedLevel < shopItem.UnlocksAtLevel)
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
            shopButton.transform.Find("ItemQty").GetComponent<Text>().text = shopItem.ItemQty > 0 ? "x" + shopItem.ItemQty : string.Empty;
            shopButton.GetComponent<UpdateShopEntry>().PurchaseType = shopItem.ItemType;

            Vector3 pos = shopButton.transform.localPosition;
            // Offsets each entry by padding times its index in the row, so the first stays at its
            // prefab position.
            pos.x = pos.x + ShopConfig.RowEntryPadding * rowIndex;
            shopButton.transform.localPosition = pos;

            rowIndex++;
        }
    }
}
