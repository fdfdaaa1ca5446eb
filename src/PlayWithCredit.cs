/*
 * Spends one credit to play. With credits available, it deducts one, disables the button and hands
 * off to whichever menu manager exists. With none, it opens that manager's mini shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayWithCredit : TrickBehaviour2D
{
    public void OnPlayWithCredit()
    {
        int currentCredits = InventoryManager.Instance.GetCreditsAmount();

        if (currentCredits >= 1)
        {
            currentCredits -= 1;
            InventoryManager.Instance.SetCreditsAmount(currentCredits);
            CompletePlayWithCredit(string.Empty);
        }
        else
        {
            // The main menu manager takes precedence; if neither exists, nothing happens.
            if (PinballCadetMainMenuManager.Instance != null)
            {
                PinballCadetMainMenuManager.Instance.OpenMiniShopPopUp();
            }
            else if (MenuLogic2d.Instance != null)
            {
                MenuLogic2d.Instance.OpenMiniShopPopUp();
            }
        }
    }

    private void CompletePlayWithCredit(string param)
    {
        // Disabled first so a further tap cannot spend another credit.
        GetComponent<Button>().interactable = false;

        if (PinballCadetMainMenuManager.Instance != null)
        {
            PinballCadetMainMenuManager.Instance.CloseOutOfCreditsPopUp(false);
            PinballCadetMainMenuManager.Instance.LoadNextScene();
        }
        else if (MenuLogic2d.Instance != null)
        {
            MenuLogic2d.Instance.CloseOutOfCreditsPopUp();
            MenuLogic2d.Instance.ForceReload();
        }
    }
}
