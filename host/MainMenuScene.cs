// The "MainMenu" scene (main menu and level map in one), built in code: the project's own components on
// named GameObjects with the fields the scene sets, buttons wired to the handlers its OnClick entries call.
// Art is blank (empty sprites, clips with a length).
//
// Names the player types (tap NAME / type NAME TEXT):
//   map:          Level1 .. Level16, ShopButton, LeaderboardButton, MissionStatsButton, CreditsButton
//   level start:  PlayButton, LevelStartClose, Slot1Assign/Slot1Change/Slot1Refill (Slot2.., Slot3..)
//   power-ups:    <PowerUp>/EquipButton (e.g. SaverBall/EquipButton), ListSlot1Remove .. ListSlot3Remove, PowerUpListClose
//   no credits:   PlayWithCreditButton, OutOfCreditsRefill, OutOfCreditsMiniShop, OutOfCreditsClose
//   mini shop:    MiniShopCPack1, MiniShopRefCredits, MiniShopClose
//   purchase:     PurchaseStatusOk
//   store:        ShopTabButton, RedeemTabButton, UpgradesTabButton, RobodexTabButton, <ItemId>/BuyButton
//                 (e.g. CPack1/BuyButton, RefCredits/BuyButton, BaseRed/BuyButton), RestorePurchasesButton,
//                 PowerBallsTabButton, SpecialBallsTabButton, StoreClose
//   leaderboard:  LeaderboardNext, LeaderboardPrevious, LeaderboardRefresh, AllTimeButton, MonthlyButton,
//                 WeeklyButton, LeaderboardLogIn, LeaderboardClose
//   log in:       UsernameInput, PasswordInput (type), LoginButton, LoginCancel, LoginClose
//   stats:        MissionStatsClose
//   tutorials:    MissionSelectNext/MissionSelectSkip, MissionExplainNext/MissionExplainSkip,
//                 PowerUpTutorialNext/PowerUpTutorialSkip/PowerUpTutorialOpenList, FireRobotNext/FireRobotSkip
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Scenes;

public static partial class Scenes {
    /// <summary>
    /// Supplies the body of the partial method Scenes.MainMenu by building the scene in code;
    /// without a body, the compiler would drop every call to that partial method.
    /// </summary>
    static partial void MainMenu() => MainMenuScene.Build();
}

/// <summary>
/// Creates the whole main-menu scene in one pass. Build is the entry point, the Build* methods fill
/// in the store, leaderboard and log-in popups, and the small factories at the end make the
/// repeated pieces.
/// </summary>
public static class MainMenuScene {
    const int MapLevels = 16; // MissionConfig.LevelConfiguration holds 16 levels
    const float PopupClip = 0.25f; // the map's popups open and close in a quarter second

    /// <summary>
    /// Calls to Obj inside this class resolve here and go on to Scenes.Obj, with parent left null
    /// for root objects such as MapCamera or LevelsMap.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null) => Scenes.Obj(name, parent);

    /// <summary>
    /// Objects are created before any field that points at them is set. For example,
    /// powerUpListConfig exists before the level-start slots receive it, and shopButton and hud
    /// exist before the tutorial lambdas read them.
    /// </summary>
    public static void Build() {
        // Services and managers.
        var cameraGo = Obj("MapCamera");
        cameraGo.AddComponent<Camera>();
        cameraGo.AddComponent<MapCamera>().BottomY = 0f;
        // Reflection fills every public AudioClip field of MusicManager with a blank clip named
        // after that field, so a clip field added to MusicManager is covered without changing this
        // code.
        var music = Obj("MusicManager").AddComponent<MusicManager>();
        // Blank sounds for every clip the scene assigns.
        foreach (var field in typeof(MusicManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) field.SetValue(music, Clip(field.Name));
        Obj("InventoryManager").AddComponent<InventoryManager>();
        Obj("IAPManager").AddComponent<IAPManager>();
        Obj("AdManager").AddComponent<AdManager>();
        Obj("LeaderboardsController").AddComponent<LeaderboardsController>();
        var icons = Obj("StoreIcons").AddComponent<StoreIcons>();
        // The icon array gets one sprite per StoreIdsIndex value, so its length follows the enum
        // if ids are added or removed.
        icons.StoreIconsSprites = Sprites(System.Enum.GetValues(typeof(GlobalDeclarations.StoreIdsIndex)).Length);
        icons.StoreVerticalFrames = Sprites(5);
        icons.StoreHorizontalFrames = Sprites(5);

        var canvas = Obj("Canvas");
        var menuGo = Obj("MenuManager", canvas);
        var mainMenu = menuGo.AddComponent<PinballCadetMainMenuManager>();
        // Both menu managers share the MenuManager object under Canvas, and later steps fill in
        // their fields: mainMenu's popup references and mapUi's level-start popup and missions.
        var mapUi = menuGo.AddComponent<MapLevelUIManager>();

        // The level map.
        var mapGo = Obj("LevelsMap");
        var levelsMap = mapGo.AddComponent<LevelsMap>();
        for (int i = 1; i <= MapLevels; i++) {
            // A C# for loop shares one variable across iterations, so a lambda capturing i would
            // see 17 on every button once the loop ends; copying it into level gives Level1
            // through Level16 their own numbers.
            int level = i;
            var levelGo = Btn("Level" + level, mapGo, () => MapLevelUIManager.Instance.SelectLevel(level));
            // Levels are stacked 3 units apart: Level1 at y 0, Level5 at y 12, Level16 at y 45.
            // Each is added to Levels in order, so index 0 is Level1.
            levelGo.transform.localPosition = new Vector3(0f, (level - 1) * 3f, 0f);
            levelsMap.Levels.Add(levelGo);
        }
        var path = Obj("MapPath", mapGo);
        path.AddComponent<Image>();
        path.AddComponent<FillPath>().PathChapter = 1;
        var logo = Obj("ChapterLogo", mapGo);
        // The logo's animator gets the In, Idle and Out clips before ChapterLogoAnimationManager
        // is added to the same object.
        Anim(logo, "In", "Idle", "Out");
        var logoManager = logo.AddComponent<ChapterLogoAnimationManager>();
        logoManager.MinY = -5f;
        logoManager.MaxY = 30f;

        // The map's HUD.
        var hudGo = Obj("Hud", canvas);
        var hud = hudGo.AddComponent<MapHudController>();
        hud.Coins = Obj("Coins", hudGo);
        // Each amount label is a child of its Coins or Credits group. The Credits group also holds
        // the countdown label.
        hud.CoinAmmount = Label("CoinAmount", hud.Coins);
        hud.Credits = Obj("Credits", hudGo);
        hud.CreditAmount = Label("CreditAmount", hud.Credits);
        hud.CreditCountdown = Label("CreditCountdown", hud.Credits);

        // Popups, each with a LevelPanelManager (open/close clips).
        var levelStart = Popup("LevelStartPopUp", canvas, clipLength: PopupClip);
        var outOfCredits = Popup("OutOfCreditsPopUp", canvas, clipLength: PopupClip);
        var miniShop = Popup("MiniShopPopUp", canvas, clipLength: PopupClip);
        var purchaseStatus = Popup("PurchaseStatusPopUp", canvas, clipLength: PopupClip);
        var store = Popup("StorePopUp", canvas, clipLength: PopupClip);
        var leaderboard = Popup("LeaderboardPopUp", canvas, clipLength: PopupClip);
        var logIn = Popup("LogInPopUp", canvas, clipLength: PopupClip);
        // Unlike the popups above, this object gets no LevelPanelManager, so Panel() would return
        // null for it. It is shown and hidden only through SetActive, as its close button does.
        var powerUpList = Obj("PowerUpSelectionPopUp", canvas);
        powerUpList.SetActive(false);

        // The shop button is kept in a variable because the mission-select tutorial points its
        // ShopButton field at it.
        var shopButton = Btn("ShopButton", hudGo, () => Panel(store).OpenPanel());
        Btn("LeaderboardButton", hudGo, () => Panel(leaderboard).OpenPanel());
        // The lambda reads PinballCadetMainMenuManager.Instance when the button is clicked, not
        // while the scene is being built.
        Btn("CreditsButton", hudGo, () => PinballCadetMainMenuManager.Instance.OpenMiniShopPopUp());

        // Scene loader (switched on by PinballCadetMainMenuManager.LoadNextScene).
        var loader = Obj("NextSceneLoader", canvas);
        loader.SetActive(false);
        // TransitionScreen is a child of the loader, so it stays inactive with the loader until
        // the loader is switched on.
        loader.AddComponent<LoadNextScene>().TransitionScreen = Obj("TransitionScreen", loader).AddComponent<Image>();

        // These fields are set only after the popups above exist, so each one refers to a built
        // object.
        mainMenu.LogInPopUp = logIn;
        mainMenu.OutOfCreditsPopUp = outOfCredits;
        mainMenu.MiniShopPopUp = miniShop;
        mainMenu.PurchaseStatusPopUp = purchaseStatus;
        mainMenu.NextSceneLoader = loader;

        // Level-start popup: title, best score, stars, the level's missions, play, booster slots.
        var levelPanel = Panel(levelStart);
        levelPanel.Title = Label("LevelTitle", levelStart);
        levelPanel.Score = Label("LevelScore", levelStart);
        // The stars are created as Star1, Star2 and Star3 in that order, so Stars[0] is Star1.
        levelPanel.Stars = Enumerable.Range(1, 3).Select(i => Obj("Star" + i, levelStart)).ToArray();
        var missionsGo = Obj("LevelMissions", levelStart);
        // Three mission rows, each with Label, Tick and BlockFill children, are created before
        // MapPopUpMissions is added to their parent, so the rows already exist when the component
        // is attached.
        for (int i = 1; i <= 3; i++) {
            var row = Obj("Mission" + i, missionsGo);
            Label("Label", row);
            Obj("Tick", row);
            Obj("BlockFill", row).AddComponent<Image>();
        }
        mapUi.LevelStartPopUp = levelStart;
        mapUi.LevelMissions = missionsGo.AddComponent<MapPopUpMissions>();
        Btn("PlayButton", levelStart, () => MapLevelUIManager.Instance.PlayLevel());
        // The close button is kept in a variable so the tutorial cancel enabler can list it among
        // its CancelButtons.
        var levelStartClose = Btn("LevelStartClose", levelStart, () => levelPanel.ClosePanel());
        var cancelEnabler = levelStart.AddComponent<MissionTutorialCancelButtonEnabler>();
        cancelEnabler.CancelButtons = new[] { levelStartClose };
        cancelEnabler.UIArrowMap = Obj("LevelStartMapArrow", levelStart);
        cancelEnabler.UIArrowMenu = Obj("LevelStartPlayArrow", levelStart);
        cancelEnabler.TutorialExitAnimator = Anim(Obj("LevelStartTutorialExit", levelStart), "Exit");

        var powerUpListConfig = powerUpList.AddComponent<ConfigurePowerUpList>();
        // Builds three booster slots numbered 1 to 3, with child names such as Slot2Qty and
        // Slot2Remove. Every slot shares the one ConfigurePowerUpList component.
        for (int slot = 1; slot <= 3; slot++) {
            var slotGo = Obj("Slot" + slot, levelStart);
            var booster = slotGo.AddComponent<LevelStartMenuBoosterButton>();
            booster.SlotNumber = slot;
            booster.PowerUpSelectionPopUp = powerUpListConfig;
            BoosterParts(booster, "Slot" + slot, slotGo);
            // Change and Assign both open the power-up selection, while Remove and Refill each
            // call their own method on the slot's booster.
            booster.RemoveButton = Btn("Slot" + slot + "Remove", slotGo, () => booster.UnequipShortcut());
            booster.ChangeButton = Btn("Slot" + slot + "Change", slotGo, () => booster.OpenPowerUpSelection());
            booster.AssignButton = Btn("Slot" + slot + "Assign", slotGo, () => booster.OpenPowerUpSelection());
            booster.RefillButton = Btn("Slot" + slot + "Refill", slotGo, () => booster.RefillShortCut());
            // The refill button carries its own PurchaseItem component next to its click listener.
            booster.RefillButton.AddComponent<PurchaseItem>();
        }

        // Power-up selection popup: one entry per unlocked power-up refill, and the three slots.
        var entry = Obj("PowerUpEntry", powerUpList);
        Label("Title", entry);
        Obj("ItemIcon", entry).AddComponent<Image>();
        Label("ItemQty", entry).gameObject.AddComponent<UpdateConsumableQuantity>();
        var equipGo = Obj("EquipButton", entry);
        equipGo.AddComponent<Image>();
        equipGo.AddComponent<Button>();
        var equip = equipGo.AddComponent<EquipButton>();
        equip.EquipButtonText = Obj("EquipText", equipGo);
        equip.EquippedButtonText = Obj("EquippedText", equipGo);
        // A persistent entry is used instead of a listener so that each copy made from the prefab
        // calls DoTap on its own EquipButton, because PersistentCall builds the listener on the
        // copy when it wakes.
        Call(equipGo, equip, nameof(EquipButton.DoTap));
        entry.AddComponent<EntryName>();
        powerUpListConfig.EntryPrefab = Engine.MakePrefab(entry);
        // The Slots array has three places, and slot n is stored at index n - 1; for example,
        // ListSlot2 goes to Slots[1].
        powerUpListConfig.Slots = new BoosterButton[3];
        for (int slot = 1; slot <= 3; slot++) {
            var slotGo = Obj("ListSlot" + slot, powerUpList);
            var booster = slotGo.AddComponent<BoosterButton>();
            booster.SlotNumber = slot;
            booster.ListConfiguration = powerUpListConfig;
            BoosterParts(booster, "ListSlot" + slot, slotGo);
            // This line must come after BoosterParts, which is what sets ItemQuantity; before that
            // call the field would still be null.
            booster.ItemQuantity.gameObject.AddComponent<UpdateConsumableTotalQuantity>();
            booster.RemoveButton = Btn("ListSlot" + slot + "Remove", slotGo, () => booster.UnequipPowerBallTap());
            powerUpListConfig.Slots[slot - 1] = booster;
        }
        // This popup has no LevelPanelManager, so closing it means deactivating it.
        Btn("PowerUpListClose", powerUpList, () => powerUpList.SetActive(false));

        // Out of credits: play with a credit token, refill with coins, or go to the mini shop.
        outOfCredits.AddComponent<AutoCloseOutOfCreditsPopUp>();
        // Btn is given no handler because the PlayWithCredit component exists only once
        // AddComponent returns. The listener is added on the next line, after the component is
        // there.
        var playWithCredit = Btn("PlayWithCreditButton", outOfCredits, null).AddComponent<PlayWithCredit>();
        playWithCredit.GetComponent<Button>().onClick.AddListener(() => playWithCredit.OnPlayWithCredit());
        ShopItemButton("OutOfCreditsRefill", outOfCredits, "RefCredits", true, coins: true);
        Btn("OutOfCreditsMiniShop", outOfCredits, () => PinballCadetMainMenuManager.Instance.OpenMiniShopPopUp());
        Btn("OutOfCreditsClose", outOfCredits, () => MapLevelUIManager.Instance.CloseOutOfCreditsPopUp());

        // Of the three ShopItemButton entries, only CPack1 is passed coins: false; both RefCredits
        // entries pass coins: true.
        ShopItemButton("MiniShopCPack1", miniShop, "CPack1", false, coins: false);
        ShopItemButton("MiniShopRefCredits", miniShop, "RefCredits", false, coins: true);
        Btn("MiniShopClose", miniShop, () => Panel(miniShop).ClosePanel());

        // The dialog's success and failure graphics, title and description are all children of the
        // purchase-status popup.
        var dialog = purchaseStatus.AddComponent<PurchaseResultDialog>();
        dialog.SuccessGraphic = Obj("SuccessGraphic", purchaseStatus);
        dialog.FailedGraphics = Obj("FailedGraphic", purchaseStatus);
        dialog.Title = Label("PurchaseTitle", purchaseStatus);
        dialog.Description = Label("PurchaseDescription", purchaseStatus);
        Btn("PurchaseStatusOk", purchaseStatus, () => Panel(purchaseStatus).ClosePanel());

        // The popups are built after every popup object exists. The leaderboard receives logIn so
        // that its log-in button can open that popup's panel.
        BuildStore(store);
        BuildLeaderboard(leaderboard, logIn);
        BuildLogIn(logIn);

        // Mission stats screen.
        var stats = Obj("MissionStatsScreen", canvas);
        stats.SetActive(false);
        // Nine TextMeshPro labels, one per mission stat, are assigned to PinballCadetMissionUI on
        // a screen that starts inactive.
        var statsUi = stats.AddComponent<PinballCadetMissionUI>();
        statsUi.CollectEnergyLabel = Tmp("CollectEnergy", stats);
        statsUi.HitTargetsLabel = Tmp("HitTargets", stats);
        statsUi.ActivateMultiballLabel = Tmp("ActivateMultiball", stats);
        statsUi.CollectStarsLabel = Tmp("CollectStars", stats);
        statsUi.GetPointsLabel = Tmp("GetPoints", stats);
        statsUi.ActivateLettersLabel = Tmp("ActivateLetters", stats);
        statsUi.DefeatWormLabel = Tmp("DefeatWorm", stats);
        statsUi.ClearTheaterLabel = Tmp("ClearTheater", stats);
        statsUi.SecretMissionLabel = Tmp("SecretMission", stats);
        Btn("MissionStatsClose", stats, () => stats.SetActive(false));
        // The HUD button only activates the stats screen, and its close button deactivates it
        // again.
        Btn("MissionStatsButton", hudGo, () => stats.SetActive(true));

        // Map tutorials and story.
        var tutorials = Obj("MapTutorialsManager", canvas);
        var tutorialsManager = tutorials.AddComponent<MapTutorialsManager>();

        // Each lambda runs inside Tutorial after the shared parts are made and receives the typed
        // component, so it can set the fields that belong to that tutorial class only.
        var select = Tutorial<MissionSelectTutorial>("MissionSelectTutorial", canvas, "MissionSelect", t => {
            t.MissionWindowGraphics = Obj("MissionSelectWindow", t.gameObject);
            t.ShopButton = shopButton;
            t.CoinsLabel = hud.Coins;
            t.NextToContinue = Obj("MissionSelectNextToContinue", t.gameObject);
        });

        var explain = Tutorial<MissionExplainTutorial>("MissionExplainTutorial", canvas, "MissionExplain", t => {
            t.RobotPointing = Obj("MissionExplainPointing", t.gameObject);
            t.MissionGlow = Obj("MissionGlow", t.gameObject);
        });
        // The mission-explain tutorial is reached through this enabler on the level-start popup;
        // it is not among the three objects given to MapTutorialsManager below.
        levelStart.AddComponent<MissionExplainTutorialEnabler>().MissionExplainTutorial = explain.gameObject;
        levelStart.AddComponent<PowerUpEquipTutorialEnabler>();

        var equipTutorial = Tutorial<PowerUpEquipTutorial>("PowerUpEquipTutorial", canvas, "PowerUpTutorial", t => {
            t.PowerUpPopUpArrow = Btn("PowerUpTutorialOpenList", t.gameObject, () => t.OpenPowerUpSelection());
            t.EquipButtonArrow = Obj("PowerUpTutorialEquipArrow", t.gameObject);
            t.ShopArrow = Obj("PowerUpTutorialShopArrow", t.gameObject);
            t.SlotArrow = Obj("PowerUpTutorialSlotArrow", t.gameObject);
            t.NextToContinue = Obj("PowerUpTutorialNextToContinue", t.gameObject);
            // The equip tutorial keeps a reference to the power-up selection popup built earlier
            // in Build.
            t.PowerUpSelectionPopUp = powerUpList;
        });

        var thanks = Tutorial<FireRobotThanksStoryDialog>("FireRobotThanksStoryDialog", canvas, "FireRobot", t => {
            t.ThinkingGraphics = Graphic("FireRobotThinking", t.gameObject);
            t.AgressiveGraphics = Graphic("FireRobotAgressive", t.gameObject);
            t.NextToContinue = Obj("FireRobotNextToContinue", t.gameObject);
        });

        tutorialsManager.MissionSelectTutorial = select.gameObject;
        tutorialsManager.PowerUpEquipTutorial = equipTutorial.gameObject;
        tutorialsManager.FireRobotThanksStoryDialog = thanks.gameObject;
        // MapTutorialsManager.Start shows the story when its query says so.
        thanks.gameObject.SetActive(false);
    }

    // The store: four tabs whose lists are built from ShopConfig, restore, and the credit timer.
    static void BuildStore(GameObject store) {
        // StoreFront switches between four tab objects. Only ShopTab starts active, and the other
        // three are deactivated right after they are created.
        var frontGo = Obj("StoreFront", store);
        var front = frontGo.AddComponent<StoreFront>();
        front.TokenLabel = Label("TokenLabel", frontGo);
        // Only the shop tab's button starts with its Active child shown, which matches ShopTab
        // being the only tab left active.
        front.ShopTabButton = TabButton("ShopTabButton", frontGo, true, () => front.EnableShopTab());
        front.RedeemTabButton = TabButton("RedeemTabButton", frontGo, false, () => front.EnableRedeemTab());
        front.UpgradesTabButton = TabButton("UpgradesTabButton", frontGo, false, () => front.EnableUpgradesTab());
        front.RobodexTabButton = TabButton("RobodexTabButton", frontGo, false, () => front.EnableRobodexTab());

        front.ShopTab = Obj("ShopTab", frontGo);
        var shopTab = front.ShopTab.AddComponent<ConfigureShopTab>();
        shopTab.RowPrefab = RowPrefab();
        // Shop items pass coins: false, so their BuyButton calls DoPurchase. Redeem and upgrade
        // items pass coins: true and call PurchaseSuccessCallback instead.
        var shopItem = ItemPrefab("ShopItem", withPurchased: true, coins: false);
        var updater = shopItem.AddComponent<UpdateShopEntry>();
        // Find relies on the child names ItemPrefab creates. PurchasedButton exists only because
        // withPurchased is true; if Find returned null, reading .gameObject would throw.
        updater.BuyButton = shopItem.transform.Find("BuyButton").gameObject;
        updater.PurchasedButton = shopItem.transform.Find("PurchasedButton").gameObject;
        shopTab.ItemPrefab = Engine.MakePrefab(shopItem);

        front.RedeemTab = Obj("RedeemTab", frontGo);
        front.RedeemTab.SetActive(false);
        var redeemTab = front.RedeemTab.AddComponent<ConfigureRedeemTab>();
        redeemTab.RowPrefab = RowPrefab();
        var redeemItem = ItemPrefab("RedeemItem", withPurchased: true, coins: true);
        redeemItem.transform.Find("ItemQty").gameObject.AddComponent<UpdateConsumableQuantity>();
        redeemItem.AddComponent<UpdateSlotUpgrade>();
        redeemTab.ItemPrefab = Engine.MakePrefab(redeemItem);

        front.UpgradesTab = Obj("UpgradesTab", frontGo);
        front.UpgradesTab.SetActive(false);
        var upgradeTab = front.UpgradesTab.AddComponent<ConfigureUpgradeTab>();
        upgradeTab.RowPrefab = RowPrefab();
        var upgradeItem = ItemPrefab("UpgradeItem", withPurchased: true, coins: true);
        Label("Description", upgradeItem);
        var bar = Obj("UpgradeBar", upgradeItem);
        // The upgrade bar needs as many Level children as the largest of the five maximum upgrade
        // levels. For example, if the largest is 5, the bar gets Level1 through Level5.
        int levels = new[] { GlobalDeclarations.DefaultUpgradeMaxLevel, GlobalDeclarations.BallDurationUpgradeMaxLevel, GlobalDeclarations.BallMaxQtyUpgradeMaxLevel, GlobalDeclarations.HealBallUpgradeMaxLevel, GlobalDeclarations.MaxBaseUpgradeLevel }.Max();
        for (int i = 1; i <= levels; i++) Obj("Level" + i, bar);
        var upgradeUpdater = upgradeItem.AddComponent<UpdateUpgradeEntry>();
        upgradeUpdater.BuyButton = upgradeItem.transform.Find("BuyButton").gameObject;
        upgradeUpdater.PurchasedButton = upgradeItem.transform.Find("PurchasedButton").gameObject;
        upgradeTab.ItemPrefab = Engine.MakePrefab(upgradeItem);

        front.RobodexTab = Obj("RobodexTab", frontGo);
        front.RobodexTab.SetActive(false);
        var robodex = front.RobodexTab.AddComponent<RobodexTabbedMenu>();
        robodex.PowerBallsTab = Obj("PowerBallsTab", front.RobodexTab);
        robodex.SpecialBallsTab = Obj("SpecialBallsTab", front.RobodexTab);
        robodex.SpecialBallsTab.SetActive(false);
        robodex.PowerBallsActiveTab = Obj("PowerBallsActive", front.RobodexTab);
        robodex.SpecialBallsActiveTab = Obj("SpecialBallsActive", front.RobodexTab);
        robodex.SpecialBallsActiveTab.SetActive(false);
        Btn("PowerBallsTabButton", front.RobodexTab, () => robodex.EnablePowerBallsTab());
        Btn("SpecialBallsTabButton", front.RobodexTab, () => robodex.EnableSpecialBallsTab());
        // Each tuple holds the entry name, the level passed to EnableAtLevel and the parent tab.
        // The four power balls go under PowerBallsTab and the holy ball under SpecialBallsTab.
        foreach (var (name, level, tab) in new[] { ("RobodexSaverBall", 4, robodex.PowerBallsTab), ("RobodexHealBall", 11, robodex.PowerBallsTab),
                                                   ("RobodexFireBall", 17, robodex.PowerBallsTab), ("RobodexIceBall", 32, robodex.PowerBallsTab),
                                                   ("RobodexHolyBall", 2, robodex.SpecialBallsTab) }) {
            var entryGo = Obj(name, tab);
            Obj("ItemBg", entryGo);
            Obj("LockIcon", entryGo);
            entryGo.AddComponent<RobodexEntryEnabler>().EnableAtLevel = level;
        }

        // This uses the same pattern as the play-with-credit button: the button is made without a
        // handler, and the listener is added once RestorePurchasesButton exists.
        var restore = Btn("RestorePurchasesButton", frontGo, null).AddComponent<RestorePurchasesButton>();
        restore.GetComponent<Button>().onClick.AddListener(() => restore.DoRestore());
        var ticking = Obj("CreditTicking", frontGo);
        // The CreditTimer object under CreditTicking is passed to DisableCreditTicking as its
        // TickingObjectsRoot.
        ticking.AddComponent<DisableCreditTicking>().TickingObjectsRoot = Obj("CreditTimer", ticking);
        Btn("StoreClose", store, () => Panel(store).ClosePanel());
    }

    static void BuildLeaderboard(GameObject go, GameObject logIn) {
        var board = go.AddComponent<LeaderboardPopUp>();
        // Three pages of ten rows hold 30 ranks in all, and every row starts with its rank number
        // already filled in.
        board.Pages = new GameObject[3];
        for (int p = 0; p < board.Pages.Length; p++) {
            var page = Obj("Page" + (p + 1), go);
            for (int i = 0; i < 10; i++) {
                var row = Obj("RankEntry", page);
                Tmp("Title", row);
                Tmp("Score", row);
                // The rank is p * 10 + i + 1. The first row of page 1 gets 1, the first row of
                // page 2 gets 11, and the last row of page 3 gets 30.
                Tmp("Rank", row).text = (p * 10 + i + 1).ToString();
            }
            board.Pages[p] = page;
        }
        // The page and period buttons store the Button component obtained through GetComponent,
        // while LogInButton below keeps the GameObject itself.
        board.NextButton = Btn("LeaderboardNext", go, () => board.NextPage()).GetComponent<Button>();
        board.PreviousButton = Btn("LeaderboardPrevious", go, () => board.PreviousPage()).GetComponent<Button>();
        board.AllTimeButton = Btn("AllTimeButton", go, () => board.SetAllTimeEnabled()).GetComponent<Button>();
        board.MonthlyButton = Btn("MonthlyButton", go, () => board.SetMonthlyEnabled()).GetComponent<Button>();
        board.WeeklyButton = Btn("WeeklyButton", go, () => board.SetWeeklyEnabled()).GetComponent<Button>();
        Btn("LeaderboardRefresh", go, () => board.RefreshLeaderBoards());
        board.PlayerScore = Tmp("PlayerScore", go);
        board.PlayerName = Tmp("PlayerName", go);
        board.PlayerRank = Tmp("PlayerRank", go);
        board.LoadingIndicator = Obj("LeaderboardLoading", go);
        board.LoadFailed = Obj("LeaderboardLoadFailed", go);
        board.LoginToPost = Obj("LoginToPost", go);
        board.PostingHighScore = Obj("PostingHighScore", go);
        board.LogInButton = Btn("LeaderboardLogIn", go, () => Panel(logIn).OpenPanel());
        board.RegisterButton = Obj("LeaderboardRegister", go);
        // Panel(go) finds a LevelPanelManager here because the leaderboard object was made by
        // Popup.
        Btn("LeaderboardClose", go, () => Panel(go).ClosePanel());
    }

    static void BuildLogIn(GameObject go) {
        var popUp = go.AddComponent<LogInPopUp>();
        // Both fields are TMP_InputField components so that the type command can enter the
        // username and password.
        popUp.UsernameInput = Obj("UsernameInput", go).AddComponent<TMP_InputField>();
        popUp.PasswordInput = Obj("PasswordInput", go).AddComponent<TMP_InputField>();
        popUp.LoadingIndicator = Obj("LoginLoading", go);
        popUp.LogInFailed = Obj("LoginFailed", go);
        popUp.ErrorMessage = Tmp("LoginError", go);
        // Each of the three buttons calls its own handler on LogInPopUp.
        Btn("LoginButton", go, () => popUp.OnPressLoginButton());
        Btn("LoginCancel", go, () => popUp.OnPressCancelButton());
        Btn("LoginClose", go, () => popUp.OnCloseLogInPopUp());
    }

    // Parts shared by the level-start slots and the power-up list's slots.
    static void BoosterParts(BaseBoosterButton booster, string prefix, GameObject slotGo) {
        // The names are built from the prefix, such as Slot2Qty or ListSlot2Qty, so the
        // level-start slots and the list slots never share a name.
        booster.ItemQuantity = Label(prefix + "Qty", slotGo);
        booster.UnlockedBox = Obj(prefix + "Unlocked", slotGo);
        booster.LockedBox = Obj(prefix + "Locked", slotGo);
        booster.ItemIcon = Obj(prefix + "Icon", slotGo);
        booster.ItemIcon.AddComponent<Image>();
        booster.UnequippedIcon = Obj(prefix + "Empty", slotGo);
    }

    // A store list's row and entry prefabs (the children the Configure*Tab scripts look up by name).
    static GameObject RowPrefab() {
        // Each call makes a new ShopRow object and prefab, so every tab gets a RowPrefab of its
        // own.
        var row = Obj("ShopRow");
        row.AddComponent<ShopRow>();
        return Engine.MakePrefab(row);
    }
    // Real-money entries start a store purchase (DoPurchase); coin entries award the item at once, the
    // OnClick entry passing an empty string to PurchaseSuccessCallback (InventoryManager checks the coins).
    static GameObject ItemPrefab(string name, bool withPurchased, bool coins) {
        var item = Obj(name);
        item.AddComponent<Image>();
        Label("Title", item);
        Obj("ItemIcon", item).AddComponent<Image>();
        Label("ItemQty", item);
        var buy = Obj("BuyButton", item);
        buy.AddComponent<Image>();
        buy.AddComponent<Button>();
        var purchase = buy.AddComponent<PurchaseItem>();
        Label("BuyText", buy);
        // The empty string matters because PersistentCall treats a null Argument as a method that
        // takes no argument; passing "" makes it send the string form instead.
        if (coins) Call(buy, purchase, nameof(PurchaseItem.PurchaseSuccessCallback), "");
        else Call(buy, purchase, nameof(PurchaseItem.DoPurchase));
        // The PurchasedButton child with its PurchasedText label exists only when withPurchased is
        // true. The updaters in BuildStore look this child up by name.
        if (withPurchased) Label("PurchasedText", Obj("PurchasedButton", item));
        item.AddComponent<EntryName>();
        return item;
    }

    /// <summary>
    /// Exactly one of the Active and Inactive children is shown when the button is built, chosen by
    /// active.
    /// </summary>
    static GameObject TabButton(string name, GameObject parent, bool active, UnityAction onClick) {
        var go = Btn(name, parent, onClick);
        Obj("Active", go).SetActive(active);
        Obj("Inactive", go).SetActive(!active);
        return go;
    }

    // A map tutorial or story dialog, inactive, with its animator and the parts all four have (each class has its own
    // fields of these names): the bubble with the text, the greeting and worried robots, the blocking layer, and the
    // Next (AdvanceText) and Skip (SkipTutorial) buttons; `parts` adds the tutorial's own pieces before Skip.
    static T Tutorial<T>(string name, GameObject parent, string prefix, System.Action<T> parts) where T : BaseTutorial {
        // The tutorial object starts inactive, and its Enter and Exit animator is set up before
        // the tutorial component is added.
        var go = Obj(name, parent);
        go.SetActive(false);
        Anim(go, "Enter", "Exit");
        var tutorial = go.AddComponent<T>();
        // Going through dynamic lets the same field names be set on each tutorial class at
        // runtime. A missing or renamed field throws a RuntimeBinderException when Build runs, not
        // at compile time.
        dynamic t = tutorial;
        var bubble = Graphic(prefix + "Bubble", go);
        t.TutorialDialogBubble = bubble;
        t.TutorialText = Tmp(prefix + "Text", bubble);
        t.HelloGraphics = Graphic(prefix + "Hello", go);
        // The lambda captures the dynamic t, so AdvanceText is looked up on the tutorial when the
        // button is clicked.
        t.ButtonPlay = Btn(prefix + "Next", go, () => t.AdvanceText());
        t.WorriedGraphics = Graphic(prefix + "Worried", go);
        t.UIBlockingLayer = Obj(prefix + "Blocking", go);
        parts(tutorial);
        Btn(prefix + "Skip", go, () => t.SkipTutorial());
        return tutorial;
    }

    // An object with an animator (robot poses, dialog bubbles).
    static GameObject Graphic(string name, GameObject parent) {
        var go = Obj(name, parent);
        Anim(go, "Idle", "Open");
        return go;
    }

    /// <summary>
    /// GetComponent returns null for an object without a LevelPanelManager, such as the power-up
    /// selection popup.
    /// </summary>
    static LevelPanelManager Panel(GameObject go) => go.GetComponent<LevelPanelManager>();

    // A persistent OnClick entry on a prefab's button (see PersistentCall).
    static void Call(GameObject buttonGo, Component target, string method, string argument = null) {
        // The call is stored on the button object. PersistentCall's Awake turns it into a listener
        // on each copy, and a null argument means the method is called with no parameter.
        var call = buttonGo.AddComponent<PersistentCall>();
        call.Target = target;
        call.Method = method;
        call.Argument = argument;
    }

    /// <summary>
    /// Tmp is public and adds a TextMeshProUGUI on a new child object.
    /// </summary>
    public static TextMeshProUGUI Tmp(string name, GameObject parent) => Obj(name, parent).AddComponent<TextMeshProUGUI>();

}
