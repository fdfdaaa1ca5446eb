// The shop's coin purchases (InventoryManager.AwardPurchase) and the credits the map refills over time
// (MapHudController).
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Result = GlobalDeclarations.PurchaseResult;

/// <summary>
/// Each test gets a fresh scene and emptied PlayerPrefs from the GameTest constructor, which runs
/// before this one, so every saved key starts unset.
/// </summary>
public class InventoryTests : GameTest {
    readonly InventoryManager _inventory;

    public InventoryTests() {
        Make<MusicManager>();
        _inventory = Make<InventoryManager>();
    }

    /// <summary>
    /// The -1 default shows when no coin amount was ever written, so it is not confused with a
    /// spent-down 0.
    /// </summary>
    static int Coins => PlayerPrefs.GetInt("CoinAmmount", -1);

    [Fact]
    public void CreditRefillNeedsAnEmptySlot() {
        // Five credits is full here: the refill is refused and neither the credits nor the coins
        // change.
        PlayerPrefs.SetInt("CoinAmmount", 200);
        PlayerPrefs.SetInt("CredQty", 5);
        Assert.Equal(Result.ItemFull, _inventory.AwardPurchase("RefCredits"));
        Assert.Equal(5, PlayerPrefs.GetInt("CredQty"));
        Assert.Equal(200, Coins);
    }

    [Fact]
    public void SlotsAreBoughtWithCoins() {
        // 499 coins are too few for the second slot, and GetNumSlots reports 1 while NumSlots is
        // unset.
        PlayerPrefs.SetInt("CoinAmmount", 499);
        Assert.Equal(Result.NotEnoughCoins, _inventory.AwardPurchase("SecondSlot"));
        Assert.Equal(1, InventoryManager.GetNumSlots());

        // 4500 coins buy the second and third slots and leave 0, so the two slots together cost
        // exactly 4500.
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
        // The first level costs 1000 (2999 leaves 1999) and raises the key from unset to 2. The
        // next costs 1000 × 2 = 2000, one more than is left, so it is refused and the key stays 2.
        PlayerPrefs.SetInt("CoinAmmount", 2999);
        Assert.Equal(Result.Success, _inventory.AwardPurchase(item));
        Assert.Equal(2, PlayerPrefs.GetInt(key));
        Assert.Equal(1999, Coins);

        Assert.Equal(Result.NotEnoughCoins, _inventory.AwardPurchase(item));
        Assert.Equal(2, PlayerPrefs.GetInt(key));

        // At level 5 a MaxLevel answer must come before any coin check, since 100000 coins stay
        // untouched.
        PlayerPrefs.SetInt(key, 5);
        PlayerPrefs.SetInt("CoinAmmount", 100000);
        Assert.Equal(Result.MaxLevel, _inventory.AwardPurchase(item));
        Assert.Equal(100000, Coins);
    }

    [Fact]
    public void PowerUpRefillFillsUpToTheUpgradedQuantity() {
        // With nothing upgraded and nothing used, the fire ball stock is already full.
        PlayerPrefs.SetInt("CoinAmmount", 3200);
        Assert.Equal(Result.ItemFull, _inventory.AwardPurchase("RefFireBall"));

        // The two quantity upgrades cost 1000 + 2000, leaving 200 of the 3200. After
        // UpdateBallInventory takes one ball, the refill spends exactly those 200 and fills
        // PowerUp1 to 3.
        _inventory.AwardPurchase("UpgFireBallQty");
        _inventory.AwardPurchase("UpgFireBallQty");
        _inventory.UpdateBallInventory(GlobalDeclarations.PowerUps.FireBall);
        Assert.Equal(Result.Success, _inventory.AwardPurchase("RefFireBall"));
        Assert.Equal(3, PlayerPrefs.GetInt("PowerUp1"));
        Assert.Equal(0, Coins);

        // One more ball used brings PowerUp1 down to 2, and with 0 coins the refill is refused.
        _inventory.UpdateBallInventory(GlobalDeclarations.PowerUps.FireBall);
        Assert.Equal(Result.NotEnoughCoins, _inventory.AwardPurchase("RefFireBall"));
        Assert.Equal(2, PlayerPrefs.GetInt("PowerUp1"));
    }

    /// <summary>
    /// The texts are assigned inside Make, so they are set before the controller's Awake reads
    /// them.
    /// </summary>
    MapHudController MapHud() => Make<MapHudController>(hud => {
        hud.CoinAmmount = Child("Coins", hud).AddComponent<Text>();
        hud.CreditAmount = Child("Credits", hud).AddComponent<Text>();
        hud.CreditCountdown = Child("Countdown", hud).AddComponent<Text>();
    });

    [Fact]
    public void SpendingACreditStartsTheRefillClock() {
        // With CredQty unset, spending a credit leaves 4, so an unset count acts as 5.
        InventoryManager.DecrementCredits();
        Assert.Equal(4, PlayerPrefs.GetInt("CredQty"));
        Assert.NotEqual("0", PlayerPrefs.GetString("CredTime", "0"));

        var hud = MapHud();
        Engine.Run(0.1f);
        Assert.Equal("4", hud.CreditAmount.text);
        Assert.Equal("Next In: 7:00", hud.CreditCountdown.text);
    }

    // One credit for every full 7 minutes since the clock started, at most 5; full, the clock stops.
    [Fact]
    public void CreditsComeBackEverySevenMinutesUpToFive() {
        PlayerPrefs.SetInt("CredQty", 3);
        // 30 minutes hold four full 7-minute periods, so 3 + 4 = 7, which is capped at 5.
        PlayerPrefs.SetString("CredTime", DateTime.Now.AddMinutes(-30).Ticks.ToString());
        var hud = MapHud();
        Engine.Run(0.1f);
        Assert.Equal("5", hud.CreditAmount.text);
        Assert.Equal("FULL", hud.CreditCountdown.text);
        Assert.Equal(5, PlayerPrefs.GetInt("CredQty"));
        Assert.Equal("0", PlayerPrefs.GetString("CredTime"));
    }

    // Coins added on the map stay through the frames that reread the saved amount, and are saved once when stored.
    [Fact]
    public void CoinsAddedOnTheMapAreKeptUntilStored() {
        // 200 saved plus the 50 added on the map gives 250 once stored.
        PlayerPrefs.SetInt("CoinAmmount", 200);
        var hud = MapHud();
        hud.AddCoinAmmount(50);
        Engine.Run(0.1f);
        hud.StoreEarnedCoins();
        Engine.Run(0.1f);
        Assert.Equal(250, Coins);
        Assert.Equal("250", hud.CoinAmmount.text);
    }

    [Fact]
    public void InfiniteCreditsPurchaseStopsTheCount() {
        PlayerPrefs.SetInt("CredQty", 0);
        // SuccessShow is the answer for infinite credits, even when the count is at 0.
        Assert.Equal(Result.SuccessShow, _inventory.AwardPurchase("InfCred"));
        var hud = MapHud();
        Engine.Run(0.1f);
        Assert.Equal("INFINITE", hud.CreditAmount.text);
        Assert.Equal("", hud.CreditCountdown.text);
    }
}
