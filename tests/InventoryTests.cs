// The shop's coin purchases (InventoryManager.AwardPurchase), the credits the map refills over time
// (MapHudController) and the store stand-in's refusal of real-money purchases (IAPManager).
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Result = GlobalDeclarations.PurchaseResult;

public class InventoryTests : GameTest {
    readonly InventoryManager _inventory;

    public InventoryTests() {
        Make<MusicManager>();
        _inventory = Make<InventoryManager>();
    }

    static int Coins => PlayerPrefs.GetInt("CoinAmmount", -1);

    [Theory]
    [InlineData(200, 2, Result.Success, 5, 0)]
    [InlineData(199, 2, Result.NotEnoughCoins, 2, 199)]
    [InlineData(200, 5, Result.ItemFull, 5, 200)]
    public void CreditRefillNeedsCoinsAndAnEmptySlot(int coins, int credits, Result expected, int creditsAfter, int coinsAfter) {
        PlayerPrefs.SetInt("CoinAmmount", coins);
        PlayerPrefs.SetInt("CredQty", credits);
        Assert.Equal(expected, _inventory.AwardPurchase("RefCredits"));
        Assert.Equal(creditsAfter, PlayerPrefs.GetInt("CredQty"));
        Assert.Equal(coinsAfter, Coins);
    }

    [Fact]
    public void SlotsAreBoughtWithCoins() {
        PlayerPrefs.SetInt("CoinAmmount", 499);
        Assert.Equal(Result.NotEnoughCoins, _inventory.AwardPurchase("SecondSlot"));
        Assert.Equal(1, InventoryManager.GetNumSlots());

        PlayerPrefs.SetInt("CoinAmmount", 4500);
        Assert.Equal(Result.Success, _inventory.AwardPurchase("SecondSlot"));
        Assert.Equal(2, PlayerPrefs.GetInt("NumSlots"));
        Assert.Equal(Result.Success, _inventory.AwardPurchase("ThirdSlot"));
        Assert.Equal(3, PlayerPrefs.GetInt("NumSlots"));
        Assert.Equal(0, Coins);
    }

    // Keys end in the power-up (FireBall is 1). Each level costs the item's price times the level reached so far; level 5 is the last.
    [Theory]
    [InlineData("UpgFireBallQty", "MQtyUpg1")]
    [InlineData("UpgFireBallDur", "MDurUpg1")]
    [InlineData("UpgHealBallAmt", "MRepUpg")]
    public void UpgradePriceRisesWithTheLevelUpToTheLast(string item, string key) {
        PlayerPrefs.SetInt("CoinAmmount", 2999);
        Assert.Equal(Result.Success, _inventory.AwardPurchase(item));
        Assert.Equal(2, PlayerPrefs.GetInt(key));
        Assert.Equal(1999, Coins);

        Assert.Equal(Result.NotEnoughCoins, _inventory.AwardPurchase(item));
        Assert.Equal(2, PlayerPrefs.GetInt(key));

        PlayerPrefs.SetInt(key, 5);
        PlayerPrefs.SetInt("CoinAmmount", 100000);
        Assert.Equal(Result.MaxLevel, _inventory.AwardPurchase(item));
        Assert.Equal(100000, Coins);
    }

    [Fact]
    public void PowerUpRefillFillsUpToTheUpgradedQuantity() {
        PlayerPrefs.SetInt("CoinAmmount", 3200);
        Assert.Equal(Result.ItemFull, _inventory.AwardPurchase("RefFireBall"));

        _inventory.AwardPurchase("UpgFireBallQty");
        _inventory.AwardPurchase("UpgFireBallQty");
        _inventory.UpdateBallInventory(GlobalDeclarations.PowerUps.FireBall);
        Assert.Equal(Result.Success, _inventory.AwardPurchase("RefFireBall"));
        Assert.Equal(3, PlayerPrefs.GetInt("PowerUp1"));
        Assert.Equal(0, Coins);

        _inventory.UpdateBallInventory(GlobalDeclarations.PowerUps.FireBall);
        Assert.Equal(Result.NotEnoughCoins, _inventory.AwardPurchase("RefFireBall"));
        Assert.Equal(2, PlayerPrefs.GetInt("PowerUp1"));
    }

    MapHudController MapHud() => Make<MapHudController>(hud => {
        hud.CoinAmmount = Child("Coins", hud).AddComponent<Text>();
        hud.CreditAmount = Child("Credits", hud).AddComponent<Text>();
        hud.CreditCountdown = Child("Countdown", hud).AddComponent<Text>();
    });

    [Fact]
    public void SpendingACreditStartsTheRefillClock() {
        InventoryManager.DecrementCredits();
        Assert.Equal(4, PlayerPrefs.GetInt("CredQty"));
        Assert.NotEqual("0", PlayerPrefs.GetString("CredTime", "0"));

        var hud = MapHud();
        Engine.Run(0.1f);
        Assert.Equal("4", hud.CreditAmount.text);
        Assert.Equal("Next In: 7:00", hud.CreditCountdown.text);
    }

    // One credit for every full 7 minutes since the clock started, at most 5; the rest of the time is kept.
    [Theory]
    [InlineData(2, 15, "4", "Next In: 6:00")]
    [InlineData(3, 30, "5", "FULL")]
    public void CreditsComeBackEverySevenMinutesUpToFive(int credits, int minutesAgo, string shown, string countdown) {
        PlayerPrefs.SetInt("CredQty", credits);
        PlayerPrefs.SetString("CredTime", DateTime.Now.AddMinutes(-minutesAgo).Ticks.ToString());
        var hud = MapHud();
        Engine.Run(0.1f);
        Assert.Equal(shown, hud.CreditAmount.text);
        Assert.Equal(countdown, hud.CreditCountdown.text);
        Assert.Equal(int.Parse(shown), PlayerPrefs.GetInt("CredQty"));
        if (shown == "5") Assert.Equal("0", PlayerPrefs.GetString("CredTime"));
    }

    [Fact]
    public void InfiniteCreditsPurchaseStopsTheCount() {
        PlayerPrefs.SetInt("CredQty", 0);
        Assert.Equal(Result.SuccessShow, _inventory.AwardPurchase("InfCred"));
        var hud = MapHud();
        Engine.Run(0.1f);
        Assert.Equal("INFINITE", hud.CreditAmount.text);
        Assert.Equal("", hud.CreditCountdown.text);
    }

    [Fact]
    public void RealMoneyPurchaseIsRefusedAndItsFailureCallbackRuns() {
        var iap = Make<IAPManager>();
        string ok = null, failed = null;
        iap.AttemtPurchase("CPack1", s => ok = s, s => failed = s);
        Assert.Null(ok);
        Assert.Equal("", failed);
        Assert.Equal(0, PlayerPrefs.GetInt("CredTokenQty"));
    }
}
