/*
 * Holds the store catalogue as four static arrays of ShopItem records: real-money items,
 * coin-priced redeemables, coin-priced power-up upgrades, and a lone special entry outside the
 * tabs. Each entry ties an ID to a display name, a price string, an icon index, a purchase type
 * and an unlock level, and coin entries also carry a numeric CoinPrice. Two lookups read these
 * arrays: one finds an entry by ID across all four arrays in a fixed order, the other finds a
 * refill ID in the redeem array by power-up type. Nothing here is readonly, so entries are shared,
 * mutable references.
 */
using System;
using System.Linq;
using UnityEngine;

public static class ShopConfig
{
    /// <summary>
    /// Fixed key strings exposed as static, non-readonly fields, so any code can reassign them at
    /// run time.
    /// </summary>
    public static string ShopRowKey = "ShopRow";
    public static string ShopEntryKey = "ShopEntry";
    /// <summary>
    /// A plain count of 200 with no unit given here; this class only stores it and never reads it.
    /// </summary>
    public static int RowEntryPadding = 200;
    /// <summary>
    /// Real-money entries: ItemPrice is a dollar string and CoinPrice is left at 0. Credits per
    /// dollar rise with pack size, from about 5 for CPack1 (10 for $1.99) through 6.7, 10 and 15 to
    /// about 20 for CPack5 (400 for $19.99). All unlock at level 1 except HolyBall at 2.
    /// </summary>
    public static ShopItem[] ShopTabItems = new[]
    {
        new ShopItem()
        {
            // credits pack 1
            ItemId = "CPack1",
            ItemName = GlobalStrings.CreditPackTitle1,
            ItemDescription = string.Empty,
            ItemPrice = "$1.99",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.CreditPack1,
            ItemQty = 10,
            ItemType = GlobalDeclarations.PurchaseType.CreditsPack,
            UnlocksAtLevel = 1
        },
        new ShopItem()
        {
            // credits pack 2
            ItemId = "CPack2",
            ItemName = GlobalStrings.CreditPackTitle2,
            ItemDescription = string.Empty,
            ItemPrice = "$2.99",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.CreditPack2,
            ItemQty = 20,
            ItemType = GlobalDeclarations.PurchaseType.CreditsPack,
            UnlocksAtLevel = 1,
            FrameColorIndex = GlobalDeclarations.StoreFramesIndexColors.Yellow
        },
        new ShopItem()
        {
            // credits pack 3
            ItemId = "CPack3",
            ItemName = GlobalStrings.CreditPackTitle3,
            ItemDescription = string.Empty,
            ItemPrice = "$4.99",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.CreditPack3,
            ItemQty = 50,
            ItemType = GlobalDeclarations.PurchaseType.CreditsPack,
            UnlocksAtLevel = 1
        },
        new ShopItem()
        {
            // credits pack 4
            ItemId = "CPack4",
            ItemName = GlobalStrings.CreditPackTitle4,
            ItemDescription = string.Empty,
            ItemPrice = "$9.99",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.CreditPack4,
            ItemQty = 150,
            ItemType = GlobalDeclarations.PurchaseType.CreditsPack,
            UnlocksAtLevel = 1
        },
        new ShopItem()
        {
            // credits pack 5
            ItemId = "CPack5",
            ItemName = GlobalStrings.CreditPackTitle5,
            ItemDescription = string.Empty,
            ItemPrice = "$19.99",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.CreditPack5,
            ItemQty = 400,
            ItemType = GlobalDeclarations.PurchaseType.CreditsPack,
            UnlocksAtLevel = 1
        },
        new ShopItem()
        {
            // Infinite Credits
            ItemId = "InfCred",
            ItemName = GlobalStrings.InfiniteCreditsTitle,
            ItemDescription = string.Empty,
            ItemPrice = "$6.99",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.InfiniteCredits,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.InfiniteCredits,
            UnlocksAtLevel = 1,
            FrameColorIndex = GlobalDeclarations.StoreFramesIndexColors.Green
        },
        new ShopItem()
        {
            // Holy Ball
            ItemId = "HolyBall",
            ItemName = GlobalStrings.HolyBallTitle,
            ItemDescription = GlobalStrings.HolyBallDescription,
            ItemPrice = "$1.99",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.HolyBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.HolyBall,
            UnlocksAtLevel = 2,
            FrameColorIndex = GlobalDeclarations.StoreFramesIndexColors.Yellow
        }
    };
    /// <summary>
    /// Coin-priced entries whose ItemPrice string repeats CoinPrice, e.g. "4000" and 4000 for
    /// ThirdSlot; the two are separate fields, so a price change must update both. Entries are
    /// stored in this order rather than by unlock level (IceBall at 32 comes before HealBall at
    /// 11), and the four refills are the only ones with a PowerUpType set.
    /// </summary>
    public static ShopItem[] RedeemTabItems = new[]
    {
        new ShopItem()
        {
            // Saver Ball
            ItemId = "RefSaverBall",
            ItemName = GlobalStrings.SaverBallTitle,
            ItemDescription = string.Empty,
            ItemPrice = "200",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.SaverBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.PowerUpRefill,
            UnlocksAtLevel = 4,
            CoinPrice = 200,
            PowerUpType = GlobalDeclarations.PowerUps.SaverBall
        },
        new ShopItem()
        {
            // Fire Ball
            ItemId = "RefFireBall",
            ItemName = GlobalStrings.FireBallTitle,
            ItemDescription = string.Empty,
            ItemPrice = "200",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.FireBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.PowerUpRefill,
            UnlocksAtLevel = 17,
            CoinPrice = 200,
            PowerUpType = GlobalDeclarations.PowerUps.FireBall
        },
        new ShopItem()
        {
            // Ice Ball
            ItemId = "RefIceBall",
            ItemName = GlobalStrings.IceBallTitle,
            ItemDescription = string.Empty,
            ItemPrice = "200",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.IceBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.PowerUpRefill,
            UnlocksAtLevel = 32,
            CoinPrice = 200,
            PowerUpType = GlobalDeclarations.PowerUps.IceBall
        },
        new ShopItem()
        {
            // Heal Ball
            ItemId = "RefHealBall",
            ItemName = GlobalStrings.HealBallTitle,
            ItemDescription = string.Empty,
            ItemPrice = "200",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.HealBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.PowerUpRefill,
            UnlocksAtLevel = 11,
            CoinPrice = 200,
            PowerUpType = GlobalDeclarations.PowerUps.HealBall
        },
        new ShopItem()
        {
            // Credits Refil
            ItemId = "RefCredits",
            ItemName = GlobalStrings.RefCredTitle,
            ItemDescription = string.Empty,
            ItemPrice = "200",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.CreditsRefill,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.RefillCredits,
            UnlocksAtLevel = 4,
            CoinPrice = 200
        },
        new ShopItem()
        {
            //Second Slot
            ItemId = "SecondSlot",
            ItemName = GlobalStrings.ExtraSlotTitle,
            ItemDescription = string.Empty,
            ItemPrice = "500",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.SecondTripleSlot,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.SecondSlot,
            UnlocksAtLevel = 11,
            CoinPrice = 500,
            FrameColorIndex = GlobalDeclarations.StoreFramesIndexColors.Yellow
        },
        new ShopItem()
        {
            //Third Slot
            ItemId = "ThirdSlot",
            ItemName = GlobalStrings.ThirdSlotTitle,
            ItemDescription = string.Empty,
            ItemPrice = "4000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.SecondTripleSlot,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.ThirdSlot,
            UnlocksAtLevel = 17,
            CoinPrice = 4000,
            FrameColorIndex = GlobalDeclarations.StoreFramesIndexColors.Green
        },
        new ShopItem()
        {
            //Base Upgrade (RED)
            ItemId = "BaseRed",
            ItemName = GlobalStrings.BaseLevelTwoTitle,
            ItemDescription = string.Empty,
            ItemPrice = "0",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.BaseLevelTwo,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.BaseUpgradeLevel2,
            UnlocksAtLevel = 1,
            CoinPrice = 0,
            FrameColorIndex = GlobalDeclarations.StoreFramesIndexColors.Blue
        },
        new ShopItem()
        {
            //Base Upgrade (YELLOW)
            ItemId = "BaseYellow",
            ItemName = GlobalStrings.BaseLevelThreeTitle,
            ItemDescription = string.Empty,
            ItemPrice = "4000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.BaseLevelThree,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.BaseUpgradeLevel3,
            UnlocksAtLevel = 17,
            CoinPrice = 4000,
            FrameColorIndex = GlobalDeclarations.StoreFramesIndexColors.Yellow
        },
        new ShopItem()
        {
            //Base Upgrade (GREEN)
            ItemId = "BaseBlue",
            ItemName = GlobalStrings.BaseLevelFourTitle,
            ItemDescription = string.Empty,
            ItemPrice = "8000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.BaseLevelFour,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.BaseUpgradeLevel4,
            UnlocksAtLevel = 18,
            CoinPrice = 8000,
            FrameColorIndex = GlobalDeclarations.StoreFramesIndexColors.Green
        }
    };
    /// <summary>
    /// Eight 1000-coin upgrades: quantity for all four balls, duration for Saver, Fire and Ice, and
    /// a repair-amount upgrade in place of a Heal duration. Each unlocks at the same level as the
    /// matching refill in RedeemTabItems (Saver 4, Heal 11, Fire 17, Ice 32), so keep both tables
    /// in step when changing one.
    /// </summary>
    public static ShopItem[] UpgradeTabItems = new[]
    {
        new ShopItem()
        {
            //Saver Ball Quantity
            ItemId = "UpgSaverBallQty",
            ItemName = GlobalStrings.SaverBallQuantityUpgradeTitle,
            ItemDescription = GlobalStrings.SaverBallQuantityUpgradeDescription,
            ItemPrice = "1000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.SaverBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.QuantityUpgrade,
            UnlocksAtLevel = 4,
            CoinPrice = 1000,
            PowerUpType = GlobalDeclarations.PowerUps.SaverBall
        },
        new ShopItem()
        {
            //Fire Ball Quantity
            ItemId = "UpgFireBallQty",
            ItemName = GlobalStrings.FireBallQuantityUpgradeTitle,
            ItemDescription = GlobalStrings.FireBallQuantityUpgradeDescription,
            ItemPrice = "1000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.FireBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.QuantityUpgrade,
            UnlocksAtLevel = 17,
            CoinPrice = 1000,
            PowerUpType = GlobalDeclarations.PowerUps.FireBall
        },
        new ShopItem()
        {
            //Ice Ball Quantity
            ItemId = "UpgIceBallQty",
            ItemName = GlobalStrings.IceBallQuantityUpgradeTitle,
            ItemDescription = GlobalStrings.IceBallQuantityUpgradeDescription,
            ItemPrice = "1000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.IceBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.QuantityUpgrade,
            UnlocksAtLevel = 32,
            CoinPrice = 1000,
            PowerUpType = GlobalDeclarations.PowerUps.IceBall
        },
        new ShopItem()
        {
            //Heal Ball Quantity
            ItemId = "UpgHealBallQty",
            ItemName = GlobalStrings.HealBallQuantityUpgradeTitle,
            ItemDescription = GlobalStrings.HealBallQuantityUpgradeDescription,
            ItemPrice = "1000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.HealBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.QuantityUpgrade,
            UnlocksAtLevel = 11,
            CoinPrice = 1000,
            PowerUpType = GlobalDeclarations.PowerUps.HealBall
        },
        new ShopItem()
        {
            //Saver Ball Duration
            ItemId = "UpgSaverBallDur",
            ItemName = GlobalStrings.SaverBallDurationUpgradeTitle,
            ItemDescription = GlobalStrings.SaverBallDurationUpgradeDescription,
            ItemPrice = "1000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.SaverBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.DurationUpgrade,
            UnlocksAtLevel = 4,
            CoinPrice = 1000,
            PowerUpType = GlobalDeclarations.PowerUps.SaverBall
        },
        new ShopItem()
        {
            //Fire Ball Duration
            ItemId = "UpgFireBallDur",
            ItemName = GlobalStrings.FireBallDurationUpgradeTitle,
            ItemDescription = GlobalStrings.FireBallDurationUpgradeDescription,
            ItemPrice = "1000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.FireBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.DurationUpgrade,
            UnlocksAtLevel = 17,
            CoinPrice = 1000,
            PowerUpType = GlobalDeclarations.PowerUps.FireBall
        },
        new ShopItem()
        {
            //Ice Ball Duration
            ItemId = "UpgIceBallDur",
            ItemName = GlobalStrings.IceBallDurationUpgradeTitle,
            ItemDescription = GlobalStrings.IceBallDurationUpgradeDescription,
            ItemPrice = "1000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.IceBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.DurationUpgrade,
            UnlocksAtLevel = 32,
            CoinPrice = 1000,
            PowerUpType = GlobalDeclarations.PowerUps.IceBall
        },
        new ShopItem()
        {
            //Heal Ball RepairAmount
            ItemId = "UpgHealBallAmt",
            ItemName = GlobalStrings.HealBallRepairLevelUpgradeTitle,
            ItemDescription = GlobalStrings.HealBallRepairLevelUpgradeDescription,
            ItemPrice = "1000",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.HealBall,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.HealBallRepariUpgrade,
            UnlocksAtLevel = 11,
            CoinPrice = 1000,
            PowerUpType = GlobalDeclarations.PowerUps.HealBall
        }
    };
    /// <summary>
    /// Sits outside the three tab arrays and is reached here only through GetShopItemById, which
    /// searches it last. It leaves UnlocksAtLevel, CoinPrice, PowerUpType and FrameColorIndex at
    /// their defaults, so its unlock level is 0.
    /// </summary>
    public static ShopItem[] SpecialItems = new[]
    {
        new ShopItem()
        {
            // continuation
            ItemId = "Continue",
            ItemName = GlobalStrings.ContinueTitle,
            ItemDescription = GlobalStrings.ContinueDescription,
            ItemPrice = "$2.99",
            ItemIconIndex = (int)GlobalDeclarations.StoreIdsIndex.Continue,
            ItemQty = 0,
            ItemType = GlobalDeclarations.PurchaseType.Continue
        }
    };
    /// <summary>
    /// Searches ShopTabItems, RedeemTabItems, UpgradeTabItems and SpecialItems in that order and
    /// returns the first entry whose ItemId matches, or null if none does. For example
    /// "RefFireBall" misses the shop array and is found in the redeem array, while "Continue" falls
    /// through three arrays to SpecialItems. All IDs in the arrays are distinct, so the order only
    /// decides the result if a duplicate ID is added. The returned object is the shared catalogue
    /// instance itself, so changes made to it persist for every later lookup.
    /// </summary>
    public static ShopItem GetShopItemById(string itemId)
    {
        // string.Equals is ordinal and case-sensitive, so "cpack1" finds nothing; a null itemId
        // never matches and the method ends up returning null.
        var item = ShopTabItems.FirstOrDefault(si => si.ItemId.Equals(itemId));
        // Each later array is searched only when every earlier one found nothing.
        if (item == null)
        {
            item = RedeemTabItems.FirstOrDefault(si => si.ItemId.Equals(itemId));
        }
        if (item == null)
        {
            item = UpgradeTabItems.FirstOrDefault(si => si.ItemId.Equals(itemId));
        }
        if (item == null)
        {
            item = SpecialItems.FirstOrDefault(si => si.ItemId.Equals(itemId));
        }
        return item;
    }
    /// <summary>
    /// Returns the ItemId of the first RedeemTabItems entry whose PowerUpType equals the argument,
    /// e.g. FireBall gives "RefFireBall". Entries that never set PowerUpType hold the enum's zero
    /// value, so a request for that value matches whichever entry holding it comes first in array
    /// order, refill or not.
    /// </summary>
    public static string GetPowerUpRefillIdByType(GlobalDeclarations.PowerUps powerUpType)
    {
        var item = RedeemTabItems.FirstOrDefault(si => si.PowerUpType.Equals(powerUpType));
        // No match yields an empty string rather than null, so callers test for empty to detect a
        // missing refill.
        return item != null ? item.ItemId : string.Empty;
    }
}

/// <summary>
/// A plain mutable record with public fields and no validation; the catalogue arrays above build
/// their entries with object initializers, and any field left out takes its type default (0, null
/// or the enum's zero value).
/// </summary>
public class ShopItem
{
    /// <summary>
    /// Lookup key for GetShopItemById; distinct across all four arrays.
    /// </summary>
    public string ItemId;
    public string ItemName;
    public string ItemDescription;
    /// <summary>
    /// Display text, not parsed here: a dollar amount such as "$4.99" for real-money entries, or
    /// the bare coin count for coin entries.
    /// </summary>
    public string ItemPrice;
    /// <summary>
    /// Holds a StoreIdsIndex member cast to int, so the enum's member order determines the number
    /// stored.
    /// </summary>
    public int ItemIconIndex;
    /// <summary>
    /// Nonzero only in the credit packs (10, 20, 50, 150, 400); every other entry sets 0 or leaves
    /// it unset.
    /// </summary>
    public int ItemQty;
    /// <summary>
    /// Ranges from 1 to 32 in the tables; the Continue entry omits it and keeps 0.
    /// </summary>
    public int UnlocksAtLevel;
    /// <summary>
    /// Numeric coin cost for redeem and upgrade entries (0 to 8000); dollar-priced entries leave it
    /// 0, so 0 alone does not mean free.
    /// </summary>
    public int CoinPrice;
    /// <summary>
    /// Purchase kind that separates dollar packs, coin refills, upgrades and the continue entry.
    /// </summary>
    public GlobalDeclarations.PurchaseType ItemType;
    /// <summary>
    /// Set only on the power-up refills and upgrades; all others keep the enum's zero value.
    /// </summary>
    public GlobalDeclarations.PowerUps PowerUpType;
    /// <summary>
    /// Assigned on some entries only (Yellow, Green, Blue); the rest keep the enum's zero value.
    /// </summary>
    public GlobalDeclarations.StoreFramesIndexColors FrameColorIndex;
}
