/*
 * Shows one booster slot as either locked or unlocked. An unlocked slot shows the item icon and
 * remove button when the inventory holds something other than the normal ball for SlotNumber, and
 * the unequipped icon otherwise.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BaseBoosterButton : TrickBehaviour2D
{
	public int SlotNumber;
	public GameObject RemoveButton;
	public Text ItemQuantity;
	public GameObject UnlockedBox;
	public GameObject LockedBox;
	public GameObject ItemIcon;
	public GameObject UnequippedIcon;
	
	public void SetButtonState(bool isLocked)
	{
		if (isLocked)
		{
			UnlockedBox.SetActive(false);
			LockedBox.SetActive(true);
			RemoveButton.SetActive(false);
			ItemIcon.SetActive(false);
			ItemQuantity.text = string.Empty;
            UnequippedIcon.SetActive(false);
        }
		else
		{
			UnlockedBox.SetActive(true);
			LockedBox.SetActive(false);
			// NormalBall is the value that counts as an empty slot.
			var hasItem = !InventoryManager.GetEquipmentForSlot(SlotNumber).Equals(GlobalDeclarations.PowerUps.NormalBall);
			if (hasItem)
			{
				RemoveButton.SetActive(true);
				ItemIcon.SetActive(true);
                UnequippedIcon.SetActive(false);
            }
            else
			{
				RemoveButton.SetActive(false);
				ItemIcon.SetActive(false);
				UnequippedIcon.SetActive(true);
				ItemQuantity.text = string.Empty;
			}
		}
	}
}
