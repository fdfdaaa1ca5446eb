/*
 * Asks IAPManager to restore purchases. The button stays disabled until the restore callback has
 * shown a RestorePurchases status pop-up on the first available UI manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestorePurchasesButton : TrickBehaviour2D
{
    private Button _button;
    void Start()
    {
        _button = GetComponent<Button>();
    }

    public void DoRestore()
    {
        // Blocks repeated taps while the restore is in progress.
        _button.interactable = false;
        IAPManager.Instance.RestorePurchases(RestoreSuccessCallback);
    }

    public void RestoreSuccessCallback(string param)
    {
        GlobalDeclarations.PurchaseResult result = GlobalDeclarations.PurchaseResult.RestorePurchases;

        if (MapLevelUIManager.Instance != null)
        {
            MapLevelUIManager.Instance.OpenPurchaseStatusPopUp(result);
        }
        else if (MenuLogic2d.Instance != null)
        {
            MenuLogic2d.Instance.OpenPurchaseStatusPopUp(result, null);
        }
        else if (PinballCadetMainMenuManager.Instance != null)
        {
            PinballCadetMainMenuManager.Instance.OpenPurchaseStatusPopUp(result);
        }
        // Re-enabled even when no manager was found to show the pop-up.
        _button.interactable = true;
    }
}
