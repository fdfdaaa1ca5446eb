/*
 * Keeps the player's inventory in PlayerPrefs: ball counts and upgrade levels keyed by a prefix
 * plus the power-up enum's integer value, equipped slots, credits with a refill timestamp, coins,
 * credit tokens and base upgrade flags. Reads pass a default, so a fresh install sees those
 * defaults without any write. AwardPurchase is the entry point for shop items. It looks up the
 * ShopItem by id and dispatches on its type to an Award method, which checks coins and caps,
 * writes the new state, plays a sound through MusicManager and returns a PurchaseResult to the
 * caller.
 */
using System;
using UnityEngine;

public class InventoryManager : TrickBehaviour2D
{
    public static InventoryManager Instance;
    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void UpdateBallInventory(GlobalDeclarations.PowerUps ballType)
    {
        // The key is the prefix followed by the enum's integer. A missing key counts as
        // DefaultPowerUpQty, so the first use stores DefaultPowerUpQty - 1. The count is not
        // floored at zero here.
        int currentBallQty = PlayerPrefs.GetInt(GlobalDeclarations.PowerUpKey + (int)ballType, GlobalDeclarations.DefaultPowerUpQty);
        PlayerPrefs.SetInt(GlobalDeclarations.PowerUpKey + (int)ballType, currentBallQty - 1);
    }

    public static GlobalDeclarations.PowerUps GetEquipmentForSlot(int slotNum)
    {
        // A slot with nothing stored reads as 0 cast to PowerUps.
        return (GlobalDeclarations.PowerUps)PlayerPrefs.GetInt(GlobalDeclarations.SlotEquipmentKey + slotNum, 0);
    }
    
    public static void SetEquipmentForSlot(int slotNum, GlobalDeclarations.PowerUps ballType)
    {
        PlayerPrefs.SetInt(GlobalDeclarations.SlotEquipmentKey + slotNum, (int)ballType);
    }

    public static bool IsInfiniteCredits()
    {
        // Only a stored 1 counts as true, and nothing in this class clears the flag once it is
        // set.
        return PlayerPrefs.GetInt(GlobalDeclarations.IsInfiniteCredits, 0) == 1;
    }
    
    public static void SetInfiniteCredits()
    {
        PlayerPrefs.SetInt(GlobalDeclarations.IsInfiniteCredits, 1);
    }

    public static bool IsBaseLevelTwo()
    {
        // Unlike the level three and four flags, this one defaults to 1, so level two reads as
        // owned before SetIsBaseLevelTwo is ever called.
        return PlayerPrefs.GetInt(GlobalDeclarations.IsBaseLevelTwo, 1) == 1;
    }
    
    public static void SetIsBaseLevelTwo()
    {
        PlayerPrefs.SetInt(GlobalDeclarations.IsBaseLevelTwo, 1);
    }

    public static bool IsBaseLevelThree()
    {
        return PlayerPrefs.GetInt(GlobalDeclarations.IsBaseLevelThree, 0) == 1;
    }
    
    public static void SetIsBaseLevelThree()
    {
        PlayerPrefs.SetInt(GlobalDeclarations.IsBaseLevelThree, 1);
    }

    public static bool IsBaseLevelFour()
    {
        return PlayerPrefs.GetInt(GlobalDeclarations.IsBaseLevelFour, 0) == 1;
    }

    public static void SetIsBaseLevelFour()
    {
        PlayerPrefs.SetInt(GlobalDeclarations.IsBaseLevelFour, 1);
    }
    
    public static bool IsHolyBallPurchased()
    {
        return PlayerPrefs.GetInt(GlobalDeclarations.IsHolyBallPurchased, 0) == 1;
    }
    
    public static void SetHolyBallPurchased()
    {
        PlayerPrefs.SetInt(GlobalDeclarations.IsHolyBallPurchased, 1);
    }

    public static void IncrementCredits()
    {
        // No cap against MaxCreditQty is applied when adding a credit.
        int credits = GetCredits();
         PlayerPrefs.SetInt(GlobalDeclarations.CreditsKey, credits + 1);
    }
    
    public static void DecrementCredits()
    {
        // GetCredits defaults to MaxCreditQty, so the first decrement on a fresh install stores
        // MaxCreditQty - 1.
        int credits = GetCredits();
        PlayerPrefs.SetInt(GlobalDeclarations.CreditsKey, credits - 1);

        // "0" is the stored default and means no refill is pending. The first spend starts the
        // timer with DateTime.Now.Ticks as a string, and later spends keep that earlier stamp
        // until it is set back to "0".
        if (GetCreditRefillTimestamp() == "0")
        {
            SetCreditRefillTimestamp(DateTime.Now.Ticks.ToString());
        }
    }

    public static string GetCreditRefillTimestamp()
    {
        return PlayerPrefs.GetString(GlobalDeclarations.CredRefTimestamp, "0");
    }

    public static void SetCreditRefillTimestamp(string timestamp)
    {
        PlayerPrefs.SetString(GlobalDeclarations.CredRefTimestamp, timestamp);
    }

    public static int GetCredits()
    {
        // A player with no stored value counts as full, at MaxCreditQty.
        return PlayerPrefs.GetInt(GlobalDeclarations.CreditsKey, GlobalDeclarations.MaxCreditQty);
    }
    
    public static void RefillCredits()
    {
        PlayerPrefs.SetInt(GlobalDeclarations.CreditsKey, GlobalDeclarations.MaxCreditQty);
    }
    
    public static int GetBaseDurability()
    {
        return PlayerPrefs.GetInt(GlobalDeclarations.BaseUpgradeKey, GlobalDeclarations.InitialBaseDurability);
    }
    
    public static void IncreaseBaseDurability()
    {
        int durabilityCurrentLevel = GetBaseDurability();
        // Each call adds one durability level and is not capped against MaxBaseUpgradeLevel.
        PlayerPrefs.SetInt(GlobalDeclarations.BaseUpgradeKey, durabilityCurrentLevel + 1);
    }

    public static int GetNumSlots()
    {
        // The default is one slot. AwardNumSlots writes 2 or 3 directly rather than incrementing.
        return PlayerPrefs.GetInt(GlobalDeclarations.NumerOfSlotsKey, 1);
    }
    
    public void SetNumSlots(int numSlots)
    {
        PlayerPrefs.SetInt(GlobalDeclarations.NumerOfSlotsKey, numSlots);
    }

    public static void SetBallAmount(GlobalDeclarations.PowerUps ballType, int amount)
    {
        PlayerPrefs.SetInt(GlobalDeclarations.PowerUpKey + (int)ballType, amount);
    }

    public static int GetBallAmount(GlobalDeclarations.PowerUps ballType)
    {
        return PlayerPrefs.GetInt(GlobalDeclarations.PowerUpKey + (int)ballType, GlobalDeclarations.DefaultPowerUpQty);
    }

    public static void IncreaseBallAmount(GlobalDeclarations.PowerUps ballType, int amount)
    {
        int qtyNow = GetBallAmount(ballType);
        int powerBallMaxAmount = GetPowerBallMaxAmount(ballType);
        int newQty = qtyNow + amount;
        // The new count is clamped to the current cap. For example, if DefaultPowerUpQty were 3
        // and the quantity level were 2, the cap would be 4, and adding 5 to 3 would store 4. A
        // count already above the cap is also pulled down to it.
        if (newQty > powerBallMaxAmount)
        {
            newQty = powerBallMaxAmount;
        }

        PlayerPrefs.SetInt(GlobalDeclarations.PowerUpKey + (int)ballType, newQty);
            
    }
    
    public static void RefillBallAmount(GlobalDeclarations.PowerUps ballType)
    {
        int powerBallMaxAmount = GetPowerBallMaxAmount(ballType);
        PlayerPrefs.SetInt(GlobalDeclarations.PowerUpKey + (int)ballType, powerBallMaxAmount);
    }
    
    public static int GetPowerBallMaxAmount(GlobalDeclarations.PowerUps ballType)
    {
        // Each quantity upgrade level above 1 adds one ball: level 1 gives DefaultPowerUpQty and
        // level 3 gives DefaultPowerUpQty + 2.
        return GlobalDeclarations.DefaultPowerUpQty + (GetMaxQuantityUpgradeLevel(ballType) - 1);
    }

    public static int GetUpgradeCurrentLevel(ShopItem shopItem)
    {
        // Maps a shop item to the stored level it raises, pairing with GetUpgradeMaxLevel. Items
        // that are not upgrades report 1, matching the default of 1 there.
        switch (shopItem.ItemType)
        {
            case GlobalDeclarations.PurchaseType.DurationUpgrade:
                return GetDurationUpgradeLevel(shopItem.PowerUpType);
            case GlobalDeclarations.PurchaseType.QuantityUpgrade:
                return GetMaxQuantityUpgradeLevel(shopItem.PowerUpType);
            case GlobalDeclarations.PurchaseType.HealBallRepariUpgrade:
                return GetHealRepairUpgradeLevel();
            case GlobalDeclarations.PurchaseType.BaseUpgradeLevel2:
            case GlobalDeclarations.PurchaseType.BaseUpgradeLevel3:
            case GlobalDeclarations.PurchaseType.BaseUpgradeLevel4:
                // All three base upgrade items report the shared durability counter, while the
                // UpgradeBaseToLevel methods below set only their level flags.
                return GetBaseDurability();
            default:
                return 1;
        }
    }

    public static int GetUpgradeMaxLevel(ShopItem shopItem)
    {
        switch (shopItem.ItemType)
        {
            case GlobalDeclarations.PurchaseType.DurationUpgrade:
                return GlobalDeclarations.BallDurationUpgradeMaxLevel;
            case GlobalDeclarations.PurchaseType.QuantityUpgrade:
                return GlobalDeclarations.BallMaxQtyUpgradeMaxLevel;
            case GlobalDeclarations.PurchaseType.HealBallRepariUpgrade:
                return GlobalDeclarations.HealBallUpgradeMaxLevel;
            case GlobalDeclarations.PurchaseType.BaseUpgradeLevel2:
            case GlobalDeclarations.PurchaseType.BaseUpgradeLevel3:
            case GlobalDeclarations.PurchaseType.BaseUpgradeLevel4:
                return GlobalDeclarations.MaxBaseUpgradeLevel;
            default:
                return 1;
        }
    }
    
    public static int GetHealRepairUpgradeLevel()
    {
        // Every upgrade level starts at 1 when nothing is stored. The price multiplier in the
        // upgrade awards uses this, so the first upgrade costs exactly CoinPrice.
        return PlayerPrefs.GetInt(GlobalDeclarations.MaxHealRepairUpgradeKey, 1);
    }

    public static int GetDurationUpgradeLevel(GlobalDeclarations.PowerUps ballType)
    {
        return PlayerPrefs.GetInt(GlobalDeclarations.MaxDurationUpgradeKey + (int)ballType, 1);
    }
    
    private static int GetMaxQuantityUpgradeLevel(GlobalDeclarations.PowerUps ballType)
    {
        return PlayerPrefs.GetInt(GlobalDeclarations.MaxQuantityUpgradeKey + (int)ballType, 1);
    }

    private void IncreaseHealRepairUpgradeLevel()
    {
        // Each increase re-reads the stored level, so one call adds exactly one, starting from the
        // default of 1.
        PlayerPrefs.SetInt(GlobalDeclarations.MaxHealRepairUpgradeKey, GetHealRepairUpgradeLevel() + 1);
    }
    
    private void IncreaseDurationUpgradeLevel(GlobalDeclarations.PowerUps ballType)
    {
        PlayerPrefs.SetInt(GlobalDeclarations.MaxDurationUpgradeKey + (int)ballType, GetDurationUpgradeLevel(ballType) + 1);
    }

    private void IncreaseMaxQuantityUpgradeLevel(GlobalDeclarations.PowerUps ballType)
    {
        PlayerPrefs.SetInt(GlobalDeclarations.MaxQuantityUpgradeKey + (int)ballType, GetMaxQuantityUpgradeLevel(ballType) + 1);
    }

    public int GetCoinAmount()
    {
        // A fresh install starts with 200 coins.
        return PlayerPrefs.GetInt(GlobalDeclarations.CoinsKey, 200);
    }

    public void SetCoinAmount(int amount)
    {
        PlayerPrefs.SetInt(GlobalDeclarations.CoinsKey, amount);
    }

    public void UpdateCoinAmount(int amount)
    {
        // The amount may be negative: the award methods pass -price to charge. This method does
        // not stop the total from going below zero, so the balance checks are in the callers.
        int qtyNow = GetCoinAmount();
        qtyNow += amount;
        SetCoinAmount(qtyNow);
    }
    
    public int GetCreditsAmount()
    {
        // Credit tokens use CreditsTokenKey and start at 0, separate from the CreditsKey count
        // that GetCredits reads.
        return PlayerPrefs.GetInt(GlobalDeclarations.CreditsTokenKey, 0);
    }
    
    public void SetCreditsAmount(int amount)
    {
        PlayerPrefs.SetInt(GlobalDeclarations.CreditsTokenKey, amount);
    }
    
    public void UpdateCreditsAmount(int amount)
    {
        int qtyNow = GetCreditsAmount();
        qtyNow += amount;
        SetCreditsAmount(qtyNow);
    }

    private GlobalDeclarations.PurchaseResult AwardCoinPurchase(ShopItem shopItem)
    {
        // No coin balance is checked: ItemQty coins are granted outright.
        UpdateCoinAmount(shopItem.ItemQty);
        MusicManager.Instance.PlayCoinsClangingSound();
        return GlobalDeclarations.PurchaseResult.SuccessShow;
    }
    
    private GlobalDeclarations.PurchaseResult AwardCreditsPurchase(ShopItem shopItem)
    {
        UpdateCreditsAmount(shopItem.ItemQty);
        MusicManager.Instance.PlayCoinsClangingSound();
        return GlobalDeclarations.PurchaseResult.SuccessShow;
    }
    
    private GlobalDeclarations.PurchaseResult AwardInfiniteCredits(ShopItem shopItem)
    {
        SetInfiniteCredits();
        MusicManager.Instance.PlayCoinsClangingSound();
        return GlobalDeclarations.PurchaseResult.SuccessShow;
    }
    
     private GlobalDeclarations.PurchaseResult AwardHolyBall(ShopItem shopItem)
     {
         SetHolyBallPurchased();
         return GlobalDeclarations.PurchaseResult.SuccessShow;
     }
     
     private GlobalDeclarations.PurchaseResult AwardContinue(ShopItem shopItem)
     {
         // No stored state changes. The Continue result is left for the caller to act on.
         return GlobalDeclarations.PurchaseResult.Continue;
     }

    private GlobalDeclarations.PurchaseResult AwardRefillPowerUpPurchase(ShopItem shopItem)
    {
        int currentQty = GetCoinAmount();
        // Coins are checked before fullness, so a player who is both short of coins and full gets
        // NotEnoughCoins.
        if (currentQty < shopItem.CoinPrice)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.NotEnoughCoins;
        }

        // Equals treats only an exact match as full. A count above the cap passes, is lowered to
        // the cap by the refill, and the price is still charged.
        if (GetBallAmount(shopItem.PowerUpType).Equals(GetPowerBallMaxAmount(shopItem.PowerUpType)))
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.ItemFull;
        }
            
        RefillBallAmount(shopItem.PowerUpType);
        UpdateCoinAmount(-shopItem.CoinPrice);
        MusicManager.Instance.PlayCoinReceivedSound();
        return GlobalDeclarations.PurchaseResult.Success;
    }
    
    private GlobalDeclarations.PurchaseResult AwardRefillCreditsPurchase(ShopItem shopItem)
    {
        int currentQty = GetCoinAmount();
        if (currentQty < shopItem.CoinPrice)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.NotEnoughCoins;
        }

        if (GetCredits().Equals(GlobalDeclarations.MaxCreditQty))
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.ItemFull;
        }
            
        // Credits go back to MaxCreditQty for the flat CoinPrice, however many were missing.
        RefillCredits();
        UpdateCoinAmount(-shopItem.CoinPrice);
        MusicManager.Instance.PlayCoinReceivedSound();
        return GlobalDeclarations.PurchaseResult.Success;
    }

    private GlobalDeclarations.PurchaseResult AwardQuantityUpgradePurchase(ShopItem shopItem)
    {
        int currentQty = GetCoinAmount();
        int currentUpgradeLevel = GetMaxQuantityUpgradeLevel(shopItem.PowerUpType);

        // The max level is checked before coins, so a maxed item reports MaxLevel even with no
        // coins.
        if (currentUpgradeLevel >= GlobalDeclarations.BallMaxQtyUpgradeMaxLevel)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.MaxLevel;
        }

        // The price scales with the level being left. With CoinPrice 100, going from level 1 to 2
        // costs 100 and going from level 3 to 4 costs 300.
        int multipliedCoinPrice = shopItem.CoinPrice * currentUpgradeLevel;
        if (currentQty < multipliedCoinPrice)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.NotEnoughCoins;
        }

        IncreaseMaxQuantityUpgradeLevel(shopItem.PowerUpType);
        UpdateCoinAmount(-multipliedCoinPrice);
        MusicManager.Instance.PlayCoinReceivedSound();
        return GlobalDeclarations.PurchaseResult.Success;
    }
    
    private GlobalDeclarations.PurchaseResult AwardDurationUpgradePurchase(ShopItem shopItem)
    {
        int currentQty = GetCoinAmount();
        // This follows the quantity upgrade pattern, using the per-ball duration level and its own
        // max level.
        int currentUpgradeLevel = GetDurationUpgradeLevel(shopItem.PowerUpType);

        if (currentUpgradeLevel >= GlobalDeclarations.BallDurationUpgradeMaxLevel)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.MaxLevel;
        }

        int multipliedCoinPrice = shopItem.CoinPrice * currentUpgradeLevel;

        if (currentQty < multipliedCoinPrice)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.NotEnoughCoins;
        }

        IncreaseDurationUpgradeLevel(shopItem.PowerUpType);
        UpdateCoinAmount(-multipliedCoinPrice);
        MusicManager.Instance.PlayCoinReceivedSound();
        return GlobalDeclarations.PurchaseResult.Success;
    }
    
    private GlobalDeclarations.PurchaseResult AwardHealBallRepairUpgradePurchase(ShopItem shopItem)
    {
        int currentQty = GetCoinAmount();
        // There is one heal repair level for all balls, so it is not keyed by ball type.
        int currentUpgradeLevel = GetHealRepairUpgradeLevel();

        if (currentUpgradeLevel >= GlobalDeclarations.HealBallUpgradeMaxLevel)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.MaxLevel;
        }

        int multipliedCoinPrice = shopItem.CoinPrice * currentUpgradeLevel;
        if (currentQty < multipliedCoinPrice)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.NotEnoughCoins;
        }

        IncreaseHealRepairUpgradeLevel();
        UpdateCoinAmount(-multipliedCoinPrice);
        MusicManager.Instance.PlayCoinReceivedSound();
        return GlobalDeclarations.PurchaseResult.Success;
    }

    private GlobalDeclarations.PurchaseResult AwardNumSlots(ShopItem shopItem, int numSlots)
    {
        int currentQty = GetCoinAmount();
        if (currentQty < shopItem.CoinPrice)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.NotEnoughCoins;
        }
            
        // The slot count is set outright, so buying ThirdSlot gives three slots even without
        // SecondSlot.
        SetNumSlots(numSlots);
        UpdateCoinAmount(-shopItem.CoinPrice);
        MusicManager.Instance.PlayCoinReceivedSound();
        return GlobalDeclarations.PurchaseResult.Success;
    }
    
    private GlobalDeclarations.PurchaseResult UpgradeBaseToLevel2(ShopItem shopItem)
    {
        int currentQty = GetCoinAmount();
        // Only the coin balance is checked before the flag is set and the price is taken.
        if (currentQty < shopItem.CoinPrice)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.NotEnoughCoins;
        }
            
        SetIsBaseLevelTwo();
        UpdateCoinAmount(-shopItem.CoinPrice);
        MusicManager.Instance.PlayCoinReceivedSound();
        return GlobalDeclarations.PurchaseResult.Success;
    }
    
    private GlobalDeclarations.PurchaseResult UpgradeBaseToLevel3(ShopItem shopItem)
    {
        int currentQty = GetCoinAmount();
        if (currentQty < shopItem.CoinPrice)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.NotEnoughCoins;
        }
            
        SetIsBaseLevelThree();
        UpdateCoinAmount(-shopItem.CoinPrice);
        MusicManager.Instance.PlayCoinReceivedSound();
        return GlobalDeclarations.PurchaseResult.Success;
    }
    
    private GlobalDeclarations.PurchaseResult UpgradeBaseToLevel4(ShopItem shopItem)
    {
        int currentQty = GetCoinAmount();
        if (currentQty < shopItem.CoinPrice)
        {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return GlobalDeclarations.PurchaseResult.NotEnoughCoins;
        }
            
        SetIsBaseLevelFour();
        UpdateCoinAmount(-shopItem.CoinPrice);
        MusicManager.Instance.PlayCoinReceivedSound();
        return GlobalDeclarations.PurchaseResult.Success;
    }

    public GlobalDeclarations.PurchaseResult AwardPurchase(string purchaseCode)
    {
        // purchaseCode is the game-side id. IAPManager passes the ProductsIds key it finds for the
        // store id. A type with no case here returns Cancelled.
        ShopItem shopItem = ShopConfig.GetShopItemById(purchaseCode);
        switch (shopItem.ItemType)
        {
            case GlobalDeclarations.PurchaseType.CreditsPack:
                return AwardCreditsPurchase(shopItem);
            case GlobalDeclarations.PurchaseType.CoinPack:
                return AwardCoinPurchase(shopItem);
            case GlobalDeclarations.PurchaseType.PowerUpRefill:
                return AwardRefillPowerUpPurchase(shopItem);
            case GlobalDeclarations.PurchaseType.RefillCredits:
                return AwardRefillCreditsPurchase(shopItem);
            case GlobalDeclarations.PurchaseType.DurationUpgrade:
                return AwardDurationUpgradePurchase(shopItem);
            case GlobalDeclarations.PurchaseType.HealBallRepariUpgrade:
                return AwardHealBallRepairUpgradePurchase(shopItem);
            case GlobalDeclarations.PurchaseType.QuantityUpgrade:
                return AwardQuantityUpgradePurchase(shopItem);
            case GlobalDeclarations.PurchaseType.SecondSlot:
                return AwardNumSlots(shopItem, 2);
            case GlobalDeclarations.PurchaseType.ThirdSlot:
                return AwardNumSlots(shopItem, 3);
            case GlobalDeclarations.PurchaseType.InfiniteCredits:
                return AwardInfiniteCredits(shopItem);
            case GlobalDeclarations.PurchaseType.HolyBall:
                return AwardHolyBall(shopItem);
            case GlobalDeclarations.PurchaseType.Continue:
                return AwardContinue(shopItem);
            case GlobalDeclarations.PurchaseType.BaseUpgradeLevel2:
                return UpgradeBaseToLevel2(shopItem);
            case GlobalDeclarations.PurchaseType.BaseUpgradeLevel3:
                return UpgradeBaseToLevel3(shopItem);
            case GlobalDeclarations.PurchaseType.BaseUpgradeLevel4:
                return UpgradeBaseToLevel4(shopItem);
            default:
                return GlobalDeclarations.PurchaseResult.Cancelled;

        }
    }
}
