// One test for each thing a player does on the main menu and map, in the shop, with leaderboards and in the map
// tutorials (the rewarded ad is shown on the board's win panel): the "MainMenu" scene built and opened as the host does,
// the play driven with the host's commands, its result read from the game's own state.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, so the shared PlayerPrefs and the
/// running game are never used by two tests at once; each test gets a new instance, which is
/// disposed when it ends.
/// </summary>
[Collection("game")]
public class MapPlayTests : IDisposable {
    // Saved progress the test needs, then the host's start: in-memory PlayerPrefs, "MainMenu" opened.
    static void Open(Action prefs = null) {
        PlayerPrefs.FilePath = null;
        // The wipe runs before the test's own prefs and both run before Program.Start, so the
        // scene opens on exactly the seeded values and nothing left by an earlier test.
        PlayerPrefs.DeleteAll();
        // With no callback the game starts on empty progress, as on a first launch.
        prefs?.Invoke();
        Program.Start(null);
    }

    /// <summary>
    /// Stopping the game after every test lets the next test's Open start it again from
    /// Program.Start.
    /// </summary>
    public void Dispose() => Program.Stop();

    static void Run(params string[] lines) {
        // Lines run in the order given, each as one host command such as "tap Level1" or "wait 3".
        foreach (var line in lines) Commands.Run(line);
    }

    // Levels before `level` won with one star, so the map unlocks up to `level`.
    static void UnlockTo(int level) {
        var progress = new PlayerPrefsMapProgressManager();
        // For level 5 this stores one star for levels 1 to 4; a level of 1 or below stores
        // nothing. Tests call it inside Open's callback, so it lands after the wipe and before the
        // start.
        for (int l = 1; l < level; l++) progress.SaveLevelStarsCount(l, 1);
    }

    // Active in the scene; "Parent/Child" as the host's commands take it.
    static bool Shown(string name) {
        // Both a null result and an ArgumentException from Commands.Find count as not shown, so a
        // test can ask about objects that may not exist.
        try { return Commands.Find(name) != null; } catch (ArgumentException) { return false; }
    }
    /// <summary>
    /// GameObject.Find returns only active objects, so reading a hidden or absent one fails the
    /// test with a null reference instead of returning stale text.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Same lookup as Text, for TextMeshPro labels instead of legacy UI text.
    /// </summary>
    static string Tmp(string name) => GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text;
    /// <summary>
    /// The -1 default marks a key that was never written, which is what the assertions of -1 check.
    /// </summary>
    static int Pref(string key) => PlayerPrefs.GetInt(key, -1);
    static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    // Taps, each round, the first of the buttons that shows, until the dialog has closed.
    static void TapThrough(string dialog, params string[] buttons) {
        // Rounds stop once the dialog is gone or after 60 rounds, each ending with a one-second
        // wait; a dialog that never closes leaves the loop and fails the test's next assertion.
        for (int i = 0; i < 60 && Shown(dialog); i++) {
            // The buttons' order sets priority: the first one shown wins; a round with none shown
            // only waits.
            var button = buttons.FirstOrDefault(Shown);
            if (button != null) Commands.Run("tap " + button);
            Commands.Run("wait 1");
        }
    }

    [Fact]
    public void SelectLevelShowsItsMissionsAndPlayLoadsTheBoard() {
        Open();
        Run("tap Level2");
        // Level 2 has no saved stars before it, so tapping it opens no start popup.
        Assert.False(Shown("LevelStartPopUp")); // locked

        Run("tap Level1");
        Assert.Equal("MISSION 1", Text("LevelTitle"));
        Assert.Contains(GlobalStrings.GenericGoalText, GameObject.Find("LevelMissions").GetComponentsInChildren<Text>().Select(t => t.text));

        // Three seconds leave time for the board scene to load before its name is read.
        Run("tap PlayButton", "wait 3");
        Assert.Equal(1, Pref("LevelNumber"));
        Assert.Equal(4, Pref("CredQty"));
        Assert.Equal("Chapter1BaseBoard", Scene);
    }

    [Fact]
    public void CreditsComeBackWhileTheMapIsOpen() {
        Open(() => {
            PlayerPrefs.SetInt("CredQty", 2);
            // CredTime holds DateTime ticks as a string; set 15 minutes back with 2 credits, the
            // count reaches 4 within a tenth of a second, so time passed before the map opened is
            // counted.
            PlayerPrefs.SetString("CredTime", DateTime.Now.AddMinutes(-15).Ticks.ToString());
        });
        Run("wait 0.1");
        Assert.Equal(4, Pref("CredQty"));
        Assert.Equal("4", Text("CreditAmount"));
        Assert.StartsWith("Next In: ", Text("CreditCountdown"));
    }

    [Fact]
    public void OutOfCreditsPlaysWithATokenOrOpensTheMiniShop() {
        Open(() => {
            PlayerPrefs.SetInt("CredQty", 0);
            // CredTime set to now lets no credit come back during the test, so the popup is
            // certain.
            PlayerPrefs.SetString("CredTime", DateTime.Now.Ticks.ToString());
            PlayerPrefs.SetInt("CredTokenQty", 1);
        });
        Run("tap Level1", "tap PlayButton");
        Assert.True(Shown("OutOfCreditsPopUp"));
        Assert.Equal("MainMenu", Scene);

        Run("tap OutOfCreditsMiniShop");
        Assert.True(Shown("MiniShopPopUp"));

        Run("tap MiniShopClose", "wait 1", "tap PlayWithCreditButton", "wait 3");
        // The token pays for the play: CredTokenQty goes 1 to 0 while CredQty stays at 0.
        Assert.Equal(0, Pref("CredTokenQty"));
        Assert.Equal(0, Pref("CredQty"));
        Assert.Equal(1, Pref("LevelNumber"));
        Assert.Equal("Chapter1BaseBoard", Scene);
    }

    [Fact]
    public void EquipAPowerUpIntoASlotBeforeALevel() {
        Open(() => { UnlockTo(5); PlayerPrefs.SetInt(GlobalDeclarations.PowerUpKey + (int)GlobalDeclarations.PowerUps.SaverBall, 0); });
        Run("tap Level5", "tap Slot1Assign");
        Assert.True(Shown("PowerUpSelectionPopUp"));

        Run("tap SaverBall/EquipButton", "tap PowerUpListClose");
        Assert.Equal((int)GlobalDeclarations.PowerUps.SaverBall, Pref("Slot1"));
        Assert.True(Shown("Slot1Change")); // the level-start slot shows the equipped ball
        // Amounts are read before the refill so the checks below test a change, not fixed numbers.
        int balls = InventoryManager.GetBallAmount(GlobalDeclarations.PowerUps.SaverBall), coins = InventoryManager.Instance.GetCoinAmount();
        Run("tap Slot1Refill"); // its refill, bought with coins
        Assert.True(InventoryManager.GetBallAmount(GlobalDeclarations.PowerUps.SaverBall) > balls);
        Assert.True(InventoryManager.Instance.GetCoinAmount() < coins);
    }

    [Fact]
    public void MissionStatsShowTheSavedCounts() {
        Open(() => {
            PlayerPrefs.SetInt(GlobalDeclarations.CollectStars, 3);
            PlayerPrefs.SetInt(GlobalDeclarations.DefeatWorm, 2);
        });
        Run("tap MissionStatsButton");
        Assert.Equal("3", Tmp("CollectStars"));
        Assert.Equal("2", Tmp("DefeatWorm"));
        Assert.Equal("0", Tmp("HitTargets"));
    }

    [Fact]
    public void StoreTabsListWhatTheReachedLevelUnlocks() {
        Open(() => UnlockTo(4));
        Run("tap ShopButton");
        Assert.True(Shown("CPack1/BuyButton"));

        Run("tap RedeemTabButton");
        Assert.False(Shown("ShopTab"));
        Assert.True(Shown("RefCredits/BuyButton"));
        Assert.True(Shown("RefSaverBall/BuyButton"));
        Assert.False(Shown("RefHealBall/BuyButton")); // unlocks at level 11

        Run("tap UpgradesTabButton");
        Assert.True(Shown("UpgSaverBallQty/BuyButton"));
        Assert.False(Shown("UpgFireBallQty/BuyButton")); // unlocks at level 17
    }

    [Fact]
    public void RealMoneyPurchaseIsRefusedAndTheFailurePopupShows() {
        Open();
        Run("tap ShopButton", "tap CPack1/BuyButton");
        Assert.True(Shown("FailedGraphic"));
        Assert.False(Shown("SuccessGraphic"));
        Assert.Equal(GlobalStrings.PurchaseNotFundedTitle, Text("PurchaseTitle"));
        // The key stays unwritten, so the refused purchase gave nothing.
        Assert.Equal(-1, Pref("CredTokenQty"));
    }

    [Fact]
    public void CoinPurchaseRefillsCreditsAndTakesTheCoins() {
        Open(() => {
            UnlockTo(4);
            PlayerPrefs.SetInt("CoinAmmount", 500);
            PlayerPrefs.SetInt("CredQty", 2);
            PlayerPrefs.SetString("CredTime", DateTime.Now.Ticks.ToString());
        });
        Run("tap ShopButton", "tap RedeemTabButton", "tap RefCredits/BuyButton");
        // From 500 coins and 2 credits to 5 credits and 300 coins: this refill costs 200 coins.
        Assert.Equal(5, Pref("CredQty"));
        Assert.Equal(300, Pref("CoinAmmount"));
    }

    [Fact]
    public void RestoreAnswersWithTheResultPopupAndRestoresNothingUnbought() {
        Open();
        Run("tap ShopButton", "tap RestorePurchasesButton");
        Assert.True(Shown("SuccessGraphic"));
        // The restore button is usable again once the result has come back.
        Assert.True(Commands.Find("RestorePurchasesButton").GetComponent<Button>().interactable);
        // Neither purchase key is written, since nothing was bought.
        Assert.Equal(-1, Pref("InfCredPurch"));
        Assert.Equal(-1, Pref("HolyPurch"));
    }

    [Fact]
    public void PurchaseResultPopupTellsOfMissingCoinsAndCloses() {
        Open(() => {
            UnlockTo(4);
            // 100 coins is below the 200 the credit refill costs, so the purchase is turned down.
            PlayerPrefs.SetInt("CoinAmmount", 100);
            PlayerPrefs.SetInt("CredQty", 2);
            PlayerPrefs.SetString("CredTime", DateTime.Now.Ticks.ToString());
        });
        Run("tap ShopButton", "tap RedeemTabButton", "tap RefCredits/BuyButton");
        Assert.Equal(GlobalStrings.PurchaseNotEnoughCoinsTitle, Text("PurchaseTitle"));
        Assert.True(Shown("FailedGraphic"));
        // Credits stay at 2 when the coins fall short.
        Assert.Equal(2, Pref("CredQty"));

        Run("tap PurchaseStatusOk", "wait 1");
        Assert.False(Shown("PurchaseStatusPopUp"));
    }

    [Fact]
    public void RobodexShowsEntriesUpToTheReachedLevel() {
        Open(() => UnlockTo(4));
        Run("tap ShopButton", "tap RobodexTabButton");
        Assert.True(Shown("RobodexSaverBall/ItemBg"));
        Assert.True(Shown("RobodexHealBall/LockIcon"));
        Assert.False(Shown("RobodexHealBall/ItemBg"));

        Run("tap SpecialBallsTabButton");
        Assert.False(Shown("PowerBallsTab"));
        Assert.True(Shown("RobodexHolyBall/ItemBg"));
    }

    [Fact]
    public void ABoardMissionDoneSendsItsAnalyticsEvent() {
        Open(() => {
            UnlockTo(2);
            PlayerPrefs.SetInt("T1CC", 1);
            PlayerPrefs.SetInt("T2MSC", 1);
        });
        // Clearing first makes the Contains check below see only events from this play.
        UnityEngine.Analytics.Analytics.Events.Clear();
        Run("tap Level2", "tap PlayButton", "wait 8", "hold", "wait 1", "release", "wait 2",
            "enter Star1", "wait 1", "enter Star2", "wait 1", "enter Star3", "wait 2");
        // Collecting the three stars raises the CollectStars count from no key to 1.
        Assert.Equal(1, Pref(GlobalDeclarations.CollectStars));
        Assert.Contains("mission_stars", UnityEngine.Analytics.Analytics.Events.Select(e => e.Key));
    }

    [Theory]
    [InlineData(Program.LeaderboardPassword, true)]
    [InlineData("wrong", false)]
    public void LogInKeepsThePlayerOnlyWithTheRightPassword(string password, bool loggedIn) {
        Open();
        Run("tap LeaderboardButton", "tap LeaderboardLogIn", "type UsernameInput " + Program.LeaderboardUser,
            "type PasswordInput " + password, "tap LoginButton", "wait 1");
        // A login counts as kept only when both the id and the token are stored.
        Assert.Equal(loggedIn, PlayerPrefs.HasKey("PId") && PlayerPrefs.HasKey("PToken"));
        if (loggedIn) Assert.Equal(Program.LeaderboardUser, PlayerPrefs.GetString("PName"));
        // A failed login leaves the popup open with its error text; a good one closes it.
        Assert.Equal(!loggedIn, Shown("LogInPopUp"));
        if (!loggedIn) Assert.Equal(GlobalStrings.EmailOrPassIncorrect, Tmp("LoginError"));
    }

    // The first row's name and score on the leaderboard page shown.
    static (string name, string score) FirstRow() {
        // Only a child named "RankEntry" counts; First throws if the page has none, failing the
        // test.
        var row = GameObject.Find("Page1").transform.Cast<Transform>().First(t => t.name == "RankEntry");
        return (row.Find("Title").GetComponent<TMPro.TMP_Text>().text, row.Find("Score").GetComponent<TMPro.TMP_Text>().text);
    }

    // The rows shown on the leaderboard page, "name score".
    static string[] Rows() => GameObject.Find("Page1").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
        .Select(t => t.Find("Title").GetComponent<TMPro.TMP_Text>().text + " " + t.Find("Score").GetComponent<TMPro.TMP_Text>().text).ToArray();

    [Fact]
    public void LeaderboardsShowTheServersScores() {
        Open();
        Run("tap LeaderboardButton", "wait 3");
        // After three seconds the loading indicator is gone and the rows are filled.
        Assert.False(Shown("LeaderboardLoading"));
        Assert.Equal(("ace", "91000"), FirstRow());
        Assert.Equal(new[] { "ace 91000", "orbit 64000", "nova 42000", "comet 17000" }, Rows());

        Run("tap WeeklyButton");
        // Switching to weekly hides the page until the new scores arrive, which the six-second
        // wait allows for.
        Assert.False(Shown("Page1"));
        Run("wait 6");
        Assert.Equal(("ace", "91000"), FirstRow());
    }

    [Fact]
    public void HighScoreIsPostedAfterLogInAndShowsOnTheBoard() {
        Open(() => {
            PlayerPrefs.SetInt("SScores", 50000);
            PlayerPrefs.SetInt("MaxScoreNoCont", 50000);
            // A dirty flag of 1 makes the saved best score wait for posting; the login and post
            // set it back to 0.
            PlayerPrefs.SetInt("MSCoreNoContDirty", 1);
        });
        Run("tap LeaderboardButton", "tap LeaderboardLogIn", "type UsernameInput " + Program.LeaderboardUser,
            "type PasswordInput " + Program.LeaderboardPassword, "tap LoginButton", "wait 6");
        Assert.Equal(0, Pref("MSCoreNoContDirty"));

        Run("tap LeaderboardRefresh", "wait 3");
        Assert.Contains(Program.LeaderboardUser + " 50000", Rows());
        // 50000 falls between orbit's 64000 and nova's 42000, so after ace and orbit the player
        // ranks #3.
        Assert.Equal("#3", Tmp("PlayerRank"));
    }

    [Fact]
    public void MissionSelectTutorialLeadsFromTheWonFirstLevelToTheNext() {
        Open(() => {
            UnlockTo(2);
            PlayerPrefs.SetInt("T1CC", 1);
        });
        // Three seconds let the tutorial open on its first line before it is read.
        Run("wait 3");
        Assert.Equal(GlobalStrings.MissionSelectTutorial[0], Tmp("MissionSelectText").Trim());

        for (int i = 0; i < 12; i++) {
            Run("wait 1");
            // Next is tapped only when shown, and each round waits a second first, so every line
            // can finish before moving on.
            if (Shown("MissionSelectNext")) Run("tap MissionSelectNext");
        }
        Assert.Equal(GlobalStrings.MissionSelectTutorial.Last(), Tmp("MissionSelectText").Trim());
        Run("tap Level2", "wait 1.5");
        Assert.True(Shown("LevelStartPopUp"));
        // During the tutorial the popup offers no close, only Play.
        Assert.False(Shown("LevelStartClose")); // only Play leads on
        Assert.True(Shown("LevelStartPlayArrow"));
    }

    [Fact]
    public void MissionSelectTutorialSkippedWhileTypingCloses() {
        Open(() => {
            UnlockTo(2);
            PlayerPrefs.SetInt("T1CC", 1);
        });
        // Skip is tapped three tenths of a second after Next, while the next line is still typing;
        // the following Next must then close the tutorial.
        Run("wait 3", "tap MissionSelectNext", "wait 0.3", "tap MissionSelectSkip", "wait 0.1", "tap MissionSelectNext", "wait 1");
        Assert.False(Shown("MissionSelectTutorial"));
    }

    [Fact]
    public void MissionExplainTutorialRunsOnLevelSevensPopup() {
        Open(() => UnlockTo(7));
        Run("tap Level7", "wait 1.5");
        Assert.True(Shown("MissionExplainTutorial"));

        TapThrough("MissionExplainTutorial", "MissionExplainNext");
        Assert.False(Shown("MissionExplainTutorial"));
        // Finishing the tutorial stores its flag as 1.
        Assert.Equal(1, Pref("T4MEC"));
    }

    [Fact]
    public void PowerUpEquipTutorialEquipsTheSaverBall() {
        Open(() => {
            UnlockTo(11);
            PlayerPrefs.SetInt("T5HBU", 1);
        });
        Run("tap Level11", "wait 0.5");
        Assert.True(Shown("PowerUpEquipTutorial"));
        // Before the tutorial the first slot holds the Heal Ball; at the end it holds the Saver
        // Ball.
        Assert.Equal((int)GlobalDeclarations.PowerUps.HealBall, Pref("Slot1"));

        // The arrow points at the list's equip button once the tutorial waits for it; the player reads the line first.
        for (int i = 0; i < 40 && Shown("PowerUpEquipTutorial"); i++) {
            // The arrow takes priority: once it shows, the test waits a second and equips from the
            // list.
            if (Shown("PowerUpTutorialEquipArrow")) Run("wait 1", "tap SaverBall/EquipButton");
            else if (new[] { "PowerUpTutorialNext", "PowerUpTutorialOpenList" }.FirstOrDefault(Shown) is string button) Run("tap " + button);
            Run("wait 1");
        }
        Assert.False(Shown("PowerUpEquipTutorial"));
        Assert.Equal(1, Pref("T6PUE"));
        Assert.Equal((int)GlobalDeclarations.PowerUps.SaverBall, Pref("Slot1"));
    }

    [Fact]
    public void FireRobotThanksStoryShowsOnceLevelSixteenIsReached() {
        Open(() => UnlockTo(16));
        Run("wait 4");
        // Reaching level 16 opens the story by itself within four seconds, on its first line.
        Assert.Equal(GlobalStrings.FireRobotThanks[0], Tmp("FireRobotText").Trim());

        TapThrough("FireRobotThanksStoryDialog", "FireRobotNext");
        Assert.False(Shown("FireRobotThanksStoryDialog"));
        // Closing the story stores its flag as 1.
        Assert.Equal(1, Pref("SFRT"));
    }
}
