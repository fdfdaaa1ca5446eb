/*
 * Keeps a level-start booster slot in sync with the saved equipment, checking on enable and every
 * frame. A locked slot hides all its buttons. An unlocked slot shows either the equipped power-up
 * with change and refill shortcuts, or an assign button. The shortcuts open the selection pop-up,
 * reset the slot to NormalBall, or award a refill for the equipped type.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LevelStartMenuBoosterButton : BaseBoosterButton
{
    public ConfigurePowerUpList PowerUpSelectionPopUp;
    public GameObject ChangeButton;
    public GameObject AssignButton;
    public GameObject RefillButton;
    private GlobalDeclarations.PowerUps _equippedPowerSlot;

    private void Update()
    {
        ConfigButton();
    }

    private void OnEnable()
    {
        ConfigButton();
    }

    private void ConfigButton()
    {
        int numSlots = InventoryManager.GetNumSlots();
        // Locked before the power-up tutorial is passed (both tutorial conditions hold), or when
        // the slot lies beyond the owned count, such as SlotNumber 3 with 2 slots.
        bool slotLocked = (LevelsMap.GetMaxUnlockedLevel() < GlobalDeclarations.PowerUpTutoriallevel + 1 && PlayerPrefs.GetInt(GlobalDeclarations.Tutorial_DeploySaverBall, 0) == 0) || (numSlots < SlotNumber);

        SetButtonState(slotLocked);

        RemoveButton.SetActive(false);

        if (!slotLocked)
        {
            _equippedPowerSlot = InventoryManager.GetEquipmentForSlot(SlotNumber);
            // An equipped type with no PowerUpRefill entry in the redeem list falls through to the
            // assign state.
            ShopItem shopItem = ShopConfig.RedeemTabItems.FirstOrDefault(item => item.ItemType.Equals(GlobalDeclarations.PurchaseType.PowerUpRefill) && item.PowerUpType.Equals(_equippedPowerSlot));

            if (shopItem != null)
            {
                ItemQuantity.text = "x" + InventoryManager.GetBallAmount(shopItem.PowerUpType);
                ItemIcon.GetComponent<Image>().sprite = StoreIcons.Instance.StoreIconsSprites[shopItem.ItemIconIndex];
                ChangeButton.SetActive(true);
                AssignButton.SetActive(false);
                RefillButton.SetActive(true);
            }
            else
            {
                AssignButton.SetActive(true);
                ChangeButton.SetActive(false);
                RefillButton.SetActive(false);
            }
        }
        else
        {
            ChangeButton.SetActive(false);
            AssignButton.SetActive(false);
            RefillButton.SetActive(false);
        }
    }

    public void OpenPowerUpSelection()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        PowerUpSelectionPopUp.gameObject.SetActive(true);
    }

    public void UnequipShortcut()
    {
        InventoryManager.SetEquipmentForSlot(SlotNumber, GlobalDeclarations.PowerUps.NormalBall);
        MusicManager.Instance.PlayUnequipItemSound();
    }

    public void RefillShortCut()
    {
        PurchaseItem purchaseItem = RefillButton.GetComponent<PurchaseItem>();
        // Uses the type cached by the last ConfigButton pass. It then goes straight to the success
        // path, which awards through InventoryManager.AwardPurchase and shows any status pop-up
        // without calling IAPManager.
        purchaseItem.ItemCode = ShopConfig.GetPowerUpRefillIdByType(_equippedPowerSlot);
        purchaseItem.PurchaseSuccessCallback(string.Empty);
    }
}
