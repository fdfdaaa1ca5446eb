/*
 * Sells a continue for credits at a price that doubles after each purchase, and grants three extra
 * balls. The label is rewritten every frame from the current price. The button is re-enabled on
 * enable after a purchase disables it.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class PurchaseContinue : TrickBehaviour2D
{
    /// <summary>
    /// Static, so all instances share one price; Start resets it to 1.
    /// </summary>
    private static int _currentCost;
    private Button _button;
    private TextMeshProUGUI _buttonLabel;

    void Start()
    {
        _button = GetComponent<Button>();
        _currentCost = 1;
        _buttonLabel = transform.Find("Label").GetComponent<TextMeshProUGUI>();
    }
    private void OnEnable()
    {
        GetComponent<Button>().interactable = true;
    }

    void Update()
    {
        if (_currentCost == 1)
        {
            _buttonLabel.text = string.Format(GlobalStrings.SingleCreditCost, _currentCost);
        }
        else
        {
            _buttonLabel.text = string.Format(GlobalStrings.MultipleCreditCost, _currentCost);
        }
    }

    public void OnPurchaseContinue()
    {
        int currentCredits = InventoryManager.Instance.GetCreditsAmount();

        if (currentCredits >= _currentCost)
        {
            currentCredits -= _currentCost;
            InventoryManager.Instance.SetCreditsAmount(currentCredits);
            // Doubles after each paid continue: 1, 2, 4, 8. With 5 credits at cost 2, the player
            // keeps 3 and the next continue costs 4.
            _currentCost *= 2;
            CompleteContinuePurchase(string.Empty);
        }
        else
        {
            MenuLogic2d.Instance.OpenMiniShopPopUp();
        }
    }

    private void CompleteContinuePurchase(string param)
    {
        GetComponent<Button>().interactable = false;
        MenuLogic2d.Instance.ActivateNewBalls(3);
        GameLogic2d.Instance.ContinueWithExtraBalls(3);
    }
}
