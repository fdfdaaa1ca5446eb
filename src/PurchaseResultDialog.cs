/*
 * Shows the outcome of a purchase, ad or reward operation. SetStatus maps a PurchaseResult to one
 * of two graphics (success or failed) and to a title and description taken from GlobalStrings.
 * Both graphics are hidden first, so after any call exactly one of them is active. The dialog only
 * displays the outcome; the caller decides the result before calling SetStatus.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseResultDialog : TrickBehaviour2D
{
    public GameObject SuccessGraphic;
    public GameObject FailedGraphics;
    public Text Title;
    public Text Description;

    /// <summary>
    /// Can be called many times on the same dialog instance, because each call fully resets the
    /// graphics and overwrites both texts. SuccessGraphic, FailedGraphics, Title and Description
    /// must all be assigned.
    /// </summary>
    public void SetStatus(GlobalDeclarations.PurchaseResult result)
    {
        // Without this reset, showing Success and then NotEnoughCoins would leave both graphics
        // visible.
        SuccessGraphic.SetActive(false);
        FailedGraphics.SetActive(false);

        // The failed graphic appears only for VideoSkipped, VideoFailedToLoad, NotFunded and
        // NotEnoughCoins. Every other outcome uses the success graphic, including purely
        // informational ones such as ItemFull, MaxLevel and RewardDuplicated.
        switch (result)
        {
            case GlobalDeclarations.PurchaseResult.Continue:
                SuccessGraphic.SetActive(true);
                Title.text = GlobalStrings.PurchaseContinueTitle;
                Description.text = GlobalStrings.PurchaseContinueDescription;
                break;
            case GlobalDeclarations.PurchaseResult.VideoSkipped:
                FailedGraphics.SetActive(true);
                Title.text = GlobalStrings.AdSkippedTitle;
                Description.text = GlobalStrings.AdSkippedDescription;
                break;
            case GlobalDeclarations.PurchaseResult.VideoFailedToLoad:
                FailedGraphics.SetActive(true);
                Title.text = GlobalStrings.AdFailedToLoadTitle;
                Description.text = GlobalStrings.AdFailedToLoadDescription;
                break;
            // Both refill sources show the same texts, so the dialog gives no sign of whether
            // credits came from a video or from the social option.
            case GlobalDeclarations.PurchaseResult.CreditsRefillVideo:
            case GlobalDeclarations.PurchaseResult.CreditsRefillSocial:
                SuccessGraphic.SetActive(true);
                Title.text = GlobalStrings.CreditsRefillTitle;
                Description.text = GlobalStrings.CreditsRefillDescription;
                break;
            // Success and SuccessShow produce the same display; any difference between them has to
            // be handled by the caller.
            case GlobalDeclarations.PurchaseResult.Success:
            case GlobalDeclarations.PurchaseResult.SuccessShow:
                SuccessGraphic.SetActive(true);
                Title.text = GlobalStrings.PurchaseSuccessTitle;
                Description.text = GlobalStrings.PurchaseSuccessDescription;
                break;
            case GlobalDeclarations.PurchaseResult.ItemFull:
                SuccessGraphic.SetActive(true);
                Title.text = GlobalStrings.PurchaseFullTitle;
                Description.text = GlobalStrings.PurchaseFullDescription;
                break;
            case GlobalDeclarations.PurchaseResult.MaxLevel:
                SuccessGraphic.SetActive(true);
                Title.text = GlobalStrings.PurchaseUpgradeMaxTitle;
                Description.text = GlobalStrings.PurchaseUpgradeMaxDescription;
                break;
            case GlobalDeclarations.PurchaseResult.NotFunded:
                FailedGraphics.SetActive(true);
                Title.text = GlobalStrings.PurchaseNotFundedTitle;
                Description.text = GlobalStrings.PurchaseNotFundedDescription;
                break;
            case GlobalDeclarations.PurchaseResult.NotEnoughCoins:
                FailedGraphics.SetActive(true);
                Title.text = GlobalStrings.PurchaseNotEnoughCoinsTitle;
                Description.text = GlobalStrings.PurchaseNotEnoughCoinsDescription;
                break;
            case GlobalDeclarations.PurchaseResult.RewardDuplicated:
                SuccessGraphic.SetActive(true);
                Title.text = GlobalStrings.RewardDuplicatedTitle;
                Description.text = GlobalStrings.RewardDuplicatedDescription;
                break;
            case GlobalDeclarations.PurchaseResult.ExtraBallAwarded:
                SuccessGraphic.SetActive(true);
                Title.text = GlobalStrings.ExtraBallAwardedTitle;
                Description.text = GlobalStrings.ExtraBallAwardedDescription;
                break;
            // Any result not listed above, such as a newly added enum member, quietly shows the
            // generic purchase-success texts with the success graphic rather than an error.
            default:
                SuccessGraphic.SetActive(true);
                Title.text = GlobalStrings.PurchaseSuccessTitle;
                Description.text = GlobalStrings.PurchaseSuccessDescription;
                break;
        }
    }
}
