/*
 * Store button that runs an in-app purchase for ItemCode through IAPManager and reacts to the
 * result. The optional Foreground overlay shows while the purchase is pending. On success, the
 * item is awarded through InventoryManager. For results that need it, a status pop-up opens on the
 * first of MapLevelUIManager, MenuLogic2d or PinballCadetMainMenuManager that exists. The failure
 * path reports NotFunded, and recovery callbacks can grant a continue or move the player into the
 * game.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseItem : TrickBehaviour2D
{
    [HideInInspector]
    public string ItemCode;

    public GameObject Foreground;
    /// <summary>
    /// When true, the status pop-up's recovery button sends the player into the game, replacing a
    /// continue grant.
    /// </summary>
    public bool IsRedirectToGame;

    /// <summary>
    /// Hides the overlay so a reopened button does not show a stale pending state.
    /// </summary>
    private void OnEnable()
    {
        if (Foreground != null)
        {
            Foreground.SetActive(false);
        }
    }

    public void DoPurchase()
    {
        if (Foreground != null)
        {
            Foreground.SetActive(true);
        }

        IAPManager.Instance.AttemtPurchase(ItemCode, PurchaseSuccessCallback, PurchaseFailCallback);
    }

    public void PurchaseFailCallback(string param)
    {
        if (Foreground != null)
        {
            Foreground.SetActive(false);
        }

        // No recovery action is offered after a failed purchase.
        Action<string> onRecoverButtonTapped = null;

        if (MapLevelUIManager.Instance != null)
        {
            MapLevelUIManager.Instance.OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult.NotFunded, onRecoverButtonTapped);
        }
        else if (MenuLogic2d.Instance != null)
        {
            MenuLogic2d.Instance.OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult.NotFunded, onRecoverButtonTapped);
        }
        else if (PinballCadetMainMenuManager.Instance != null)
        {
            PinballCadetMainMenuManager.Instance.OpenPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult.NotFunded, onRecoverButtonTapped);
        }
    }

    public void PurchaseSuccessCallback(string param)
    {
        if (Foreground != null)
        {
            Foreground.SetActive(false);
        }

        GlobalDeclarations.PurchaseResult result = InventoryManager.Instance.AwardPurchase(ItemCode);

        // Results outside the listed set only reach the log.
        if (MustShowPurchaseStatusPopUp(result))
        {
            if (MapLevelUIManager.Instance != null)
            {
                // The map screen gets no recovery callback.
                MapLevelUIManager.Instance.OpenPurchaseStatusPopUp(result);
            }
            else if (MenuLogic2d.Instance != null)
            {
                Action<string> onRecoverButtonTapped = null;

                if (result.Equals(GlobalDeclarations.PurchaseResult.Continue))
                {
                    onRecoverButtonTapped = CompleteContinuePurchase;
                }

                // Checked after the continue case, so redirecting wins when both apply.
                if (IsRedirectToGame)
                {
                    onRecoverButtonTapped = RedirectToGame;
                }

                MenuLogic2d.Instance.OpenPurchaseStatusPopUp(result, onRecoverButtonTapped);
            }
            else if (PinballCadetMainMenuManager.Instance != null)
            {
                Action<string> onRecoverButtonTapped = null;

                if (IsRedirectToGame)
                {
                    onRecoverButtonTapped = RedirectToGame;
                }

                PinballCadetMainMenuManager.Instance.OpenPurchaseStatusPopUp(result, onRecoverButtonTapped);
            }
        }

        Debug.Log("Purchase result: " + result);
    }

    /// <summary>
    /// Same grant as PurchaseContinue: disable the button and continue with three new balls.
    /// </summary>
    private void CompleteContinuePurchase(string param)
    {
        GetComponent<Button>().interactable = false;
        MenuLogic2d.Instance.ActivateNewBalls(3);
        GameLogic2d.Instance.ContinueWithExtraBalls(3);
    }

    /// <summary>
    /// The main menu loads the next scene; the in-game menu reloads instead.
    /// </summary>
    private void RedirectToGame(string param)
    {
        if (PinballCadetMainMenuManager.Instance != null)
        {
            PinballCadetMainMenuManager.Instance.CloseOutOfCreditsPopUp(false);
            PinballCadetMainMenuManager.Instance.LoadNextScene();
        }
        else if (MenuLogic2d.Instance != null)
        {
            MenuLogic2d.Instance.ForceReload();
        }
    }

    /// <summary>
    /// Six results show a pop-up; every other result is silent.
    /// </summary>
    private bool MustShowPurchaseStatusPopUp(GlobalDeclarations.PurchaseResult result)
    {
        bool showPopUp = false;

        switch (result)
        {
            case GlobalDeclarations.PurchaseResult.NotFunded:
            case GlobalDeclarations.PurchaseResult.SuccessShow:
            case GlobalDeclarations.PurchaseResult.NotEnoughCoins:
            case GlobalDeclarations.PurchaseResult.ItemFull:
            case GlobalDeclarations.PurchaseResult.MaxLevel:
            case GlobalDeclarations.PurchaseResult.Continue:
                showPopUp = true;
                break;
            default:
                showPopUp = false;
                break;
        }

        return showPopUp;
    }
}
