/*
 * Each frame shows an upgrade entry's level as a row of bars and either its next price or, at the
 * maximum level, the purchased look.
 */
using static GlobalDeclarations;
using UnityEngine;
using UnityEngine.UI;

public class UpdateUpgradeEntry : MonoBehaviour
{
    [HideInInspector]
    public ShopItem ShopItem; //The Shop Item to update

    public GameObject BuyButton;
    public GameObject PurchasedButton;

    private void Start()
    {
        BuyButton.SetActive(true);
        PurchasedButton.SetActive(false);
    }

    private void Update()
    {
        int currentValue = InventoryManager.GetUpgradeCurrentLevel(ShopItem);

        //This is all to check the graphical representation of the personal upgrade bars
        if (currentValue == DefaultUpgradeMaxLevel)
        {
            BuyButton.SetActive(false);
            PurchasedButton.SetActive(true);
            GetComponent<Image>().sprite = StoreIcons.Instance.StoreHorizontalFrames[(int)StoreFramesIndexColors.Blue];
        }
        else
        {
            BuyButton.SetActive(true);
            // The price grows with the owned level: a CoinPrice of 100 at level 2 shows 200, and
            // level 0 shows 0.
            transform.Find("BuyButton/BuyText").GetComponent<Text>().text = (ShopItem.CoinPrice * currentValue).ToString();
        }

        for (int i = 1; i <= DefaultUpgradeMaxLevel; i++)
        {
            // Bars named Level1 up to the maximum are lit for each level reached, so level 2
            // lights Level1 and Level2.
            transform.Find("UpgradeBar/Level" + i).gameObject.SetActive(currentValue >= i);
        }
    }
}
