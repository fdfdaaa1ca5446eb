using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The power-up selection popup of the level-start menu. It lists one entry per power-up unlocked
/// at the current max level (the power-up refills of ShopConfig.RedeemTabItems) and, each time it
/// opens, shows what slots 1 to 3 hold (PlayerPrefs "Slot{n}", through InventoryManager). Tapping an
/// entry's EquipButton puts that power-up in the first free slot the player owns.
/// </summary>
public class ConfigurePowerUpList : TrickBehaviour2D {
    /// <summary>
    /// Set by the power-up equip tutorial while it waits for the player to equip; the next equip
    /// advances it once.
    /// </summary>
    public static PowerUpEquipTutorial PowerUpEquipTutorial;

    /// <summary>
    /// Entry prefab with the children "Title" (Text), "ItemIcon" (Image), "ItemQty" (Text with
    /// UpdateConsumableQuantity) and "EquipButton" (Button with EquipButton; its EntryRoot is set
    /// to the entry here).
    /// </summary>
    public GameObject EntryPrefab;
    public float EntrySpacing = 200;

    /// <summary>
    /// The popup's slot buttons, slot 1 first.
    /// </summary>
    public BoosterButton[] Slots;

    private List<EquipButton> _entries;

    public override void OnEnable() {
        base.OnEnable();

        // Built on the first opening, when StoreIcons and the unlocked level are known.
        if (_entries == null) {
            BuildEntries();
        }

        ShowEquippedPowerUps();
    }

    public void EquipPowerUp(EquipButton equipButton) {
        int numSlots = InventoryManager.GetNumSlots();
        BoosterButton targetSlot = null;

        for (int i = 0; i < Slots.Length; i++) {
            if (Slots[i].SlotNumber <= numSlots && Slots[i].CurrentlyEquippedEntry == null) {
                targetSlot = Slots[i];
                break;
            }
        }

        // With every owned slot taken, the first one gives its power-up up for the new one.
        if (targetSlot == null) {
            for (int i = 0; i < Slots.Length; i++) {
                if (Slots[i].SlotNumber <= numSlots) {
                    targetSlot = Slots[i];
                    targetSlot.UnequipPowerBallTap();
                    break;
                }
            }
        }

        if (targetSlot == null) {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return;
        }

        targetSlot.AssignPowerUp(equipButton.EntryRoot, equipButton.PowerUpType);
        equipButton.SetEquipped(true);
        MusicManager.Instance.PlayEquipItemSound();

        if (PowerUpEquipTutorial != null) {
            PowerUpEquipTutorial tutorial = PowerUpEquipTutorial;
            PowerUpEquipTutorial = null;
            tutorial.OnEquipSaverBallPressed();
        }
    }

    private void BuildEntries() {
        _entries = new List<EquipButton>();
        int maxUnlockedLevel = LevelsMap.GetMaxUnlockedLevel();

        for (int i = 0; i < ShopConfig.RedeemTabItems.Length; i++) {
            ShopItem shopItem = ShopConfig.RedeemTabItems[i];

            if (!shopItem.ItemType.Equals(GlobalDeclarations.PurchaseType.PowerUpRefill) ||
                maxUnlockedLevel < shopItem.UnlocksAtLevel) {
                continue;
            }

            GameObject entry = Instantiate(EntryPrefab);
            entry.transform.SetParent(transform, false);
            entry.SetActive(true);

            entry.transform.Find("Title").GetComponent<Text>().text = shopItem.ItemName;
            entry.transform.Find("ItemIcon").GetComponent<Image>().sprite = StoreIcons.Instance.StoreIconsSprites[shopItem.ItemIconIndex];
            entry.transform.Find("ItemQty").GetComponent<UpdateConsumableQuantity>().PowerUpType = shopItem.PowerUpType;

            EquipButton equipButton = entry.transform.Find("EquipButton").GetComponent<EquipButton>();
            equipButton.EntryRoot = entry;
            equipButton.PowerUpType = shopItem.PowerUpType;
            equipButton.ListConfiguration = this;

            // Entries stack downwards from where the prefab places the first one.
            Vector3 pos = entry.transform.localPosition;
            pos.y = pos.y - EntrySpacing * _entries.Count;
            entry.transform.localPosition = pos;

            _entries.Add(equipButton);
        }
    }

    /// <summary>
    /// Slots above the owned number are locked; an owned slot shows its saved power-up, and that
    /// power-up's entry shows as equipped.
    /// </summary>
    private void ShowEquippedPowerUps() {
        int numSlots = InventoryManager.GetNumSlots();

        for (int i = 0; i < _entries.Count; i++) {
            _entries[i].SetEquipped(false);
        }

        for (int i = 0; i < Slots.Length; i++) {
            BoosterButton slot = Slots[i];
            slot.CurrentlyEquippedEntry = null;
            slot.PowerUpType = GlobalDeclarations.PowerUps.NormalBall;

            if (slot.SlotNumber > numSlots) {
                slot.SetButtonState(true);
                continue;
            }

            GlobalDeclarations.PowerUps powerUp = InventoryManager.GetEquipmentForSlot(slot.SlotNumber);
            EquipButton entry = _entries.Find(e => e.PowerUpType.Equals(powerUp));

            if (entry != null && !powerUp.Equals(GlobalDeclarations.PowerUps.NormalBall)) {
                slot.AssignPowerUp(entry.EntryRoot, powerUp);
                entry.SetEquipped(true);
            }
            else {
                slot.SetButtonState(false);
            }
        }
    }
}
