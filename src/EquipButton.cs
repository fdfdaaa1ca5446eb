/*
 * Equip button on a power-up list entry. A tap hands the button itself to the
 * ConfigurePowerUpList, and SetEquipped swaps its label between equip and equipped.
 */
using UnityEngine;

public class EquipButton : TrickBehaviour2D
{
    [HideInInspector]
    public GlobalDeclarations.PowerUps PowerUpType;

    [HideInInspector]
    public ConfigurePowerUpList ListConfiguration;

    public GameObject EquipButtonText;
    public GameObject EquippedButtonText;
    public GameObject EntryRoot;


    public void DoTap()
    {
        ListConfiguration.EquipPowerUp(this);
    }

    public void SetEquipped(bool isEquipped)
    {
        // An equipped entry is made non-interactable so it cannot be equipped again until reset.
        if (isEquipped)
        {
            EquipButtonText.SetActive(false);
            EquippedButtonText.SetActive(true);
            gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
        else
        {
            gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
            EquippedButtonText.SetActive(false);
            EquipButtonText.SetActive(true);
        }
    }
}
