/*
 * Fills a booster slot with a chosen power-up and empties it again. AssignPowerUp records the list
 * entry and type, saves the choice for SlotNumber in InventoryManager, and copies the entry's icon
 * and owned count onto the button. UnequipPowerBallTap resets the slot to NormalBall and flips the
 * entry's EquipButton back to its unequipped look.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterButton : BaseBoosterButton
{
    public ConfigurePowerUpList ListConfiguration;

    [HideInInspector]
    public GameObject CurrentlyEquippedEntry;

    [HideInInspector]
    public GlobalDeclarations.PowerUps PowerUpType;

    public void AssignPowerUp(GameObject equippedEntry, GlobalDeclarations.PowerUps powerUpType)
    {
        CurrentlyEquippedEntry = equippedEntry;
        PowerUpType = powerUpType;

        InventoryManager.SetEquipmentForSlot(SlotNumber, powerUpType);

        SetButtonState(false);
        ItemQuantity.text = "x" + InventoryManager.GetBallAmount(powerUpType);
        ItemIcon.GetComponent<Image>().sprite = equippedEntry.transform.Find("ItemIcon").GetComponent<Image>().sprite;

        // Points the quantity label's updater at the new power-up so later count changes follow
        // it.
        ItemQuantity.gameObject.GetComponent<UpdateConsumableTotalQuantity>().PowerUpType = powerUpType;
    }

    public void UnequipPowerBallTap()
    {
        // Fetched before the reference is cleared; a power-up must be assigned, since
        // CurrentlyEquippedEntry is dereferenced here.
        EquipButton equipButton = CurrentlyEquippedEntry.transform.Find("EquipButton").GetComponent<EquipButton>();

        CurrentlyEquippedEntry = null;
        equipButton.SetEquipped(false);
        PowerUpType = GlobalDeclarations.PowerUps.NormalBall;
        ItemQuantity.gameObject.GetComponent<UpdateConsumableTotalQuantity>().PowerUpType = GlobalDeclarations.PowerUps.NormalBall;
        InventoryManager.SetEquipmentForSlot(SlotNumber, PowerUpType);
        MusicManager.Instance.PlayUnequipItemSound();

        SetButtonState(false);
    }
}
