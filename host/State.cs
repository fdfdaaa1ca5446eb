// The host's `state` command: what the game shows now.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static partial class State {
    /// <summary>
    /// Builds the `state` report line by line: the active scene name first, then the map section
    /// when a MapLevelUIManager exists, then the board section when the active scene is the board.
    /// Both sections print if both conditions hold.
    /// </summary>
    public static string Describe() {
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        if (MapLevelUIManager.Instance != null) MenuState(sb);
        // The board section is chosen by an exact match on the scene name "Chapter1BaseBoard", the
        // name Scenes.Register gives the board builder, not by any instance check.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Chapter1BaseBoard") BoardState(sb);
        // Every line ends with AppendLine's line break; TrimEnd drops the last one so the report
        // ends on its final line.
        return sb.ToString().TrimEnd();
    }

    // The map: wallet, progress, and every open popup or dialog with the texts it shows.
    static void MenuState(StringBuilder sb) {
        // Stars and best scores for each level are read through this progress manager.
        var progress = new PlayerPrefsMapProgressManager();
        int maxLevel = LevelsMap.GetMaxUnlockedLevel();
        // Credits print as INFINITE or a count; the HUD countdown text is added only when
        // MapHudController exists.
        sb.AppendLine("credits: " + (InventoryManager.IsInfiniteCredits() ? "INFINITE" : InventoryManager.GetCredits().ToString())
            + (MapHudController.Instance != null ? " (" + MapHudController.Instance.CreditCountdown.text + ")" : "")
            + ", tokens: " + InventoryManager.Instance.GetCreditsAmount() + ", coins: " + InventoryManager.Instance.GetCoinAmount());
        // Lists levels 1 to maxLevel as "level:stars", adding "/score" only for a positive score,
        // e.g. "1:3/1200 2:1 3:0". With maxLevel 0 the range is empty and so is the list. The path
        // fill prints with two decimals in invariant culture, e.g. 0.5 gives "0.50".
        sb.AppendLine("max unlocked level: " + maxLevel + ", stars: "
            + string.Join(" ", Enumerable.Range(1, maxLevel).Select(l => l + ":" + progress.LoadLevelStarsCount(l) + (progress.LoadLevelScore(l) > 0 ? "/" + progress.LoadLevelScore(l) : "")))
            + (Object.FindObjectOfType<FillPath>() is FillPath path ? ", path filled: " + path.GetComponent<UnityEngine.UI.Image>().fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : ""));
        // Slots are numbered from 1 up to the owned slot count, matching the "Slot{n}" numbering
        // ConfigurePowerUpList uses.
        var slots = Enumerable.Range(1, InventoryManager.GetNumSlots()).Select(s => "Slot" + s + "=" + InventoryManager.GetEquipmentForSlot(s));
        // The player name is read from PlayerPrefs only while LeaderboardsController reports a
        // login; otherwise the line says "no".
        sb.AppendLine("slots: " + string.Join(" ", slots) + ", logged in: " + (LeaderboardsController.Instance != null && LeaderboardsController.Instance.IsPlayerLoggedIn() ? PlayerPrefs.GetString(GlobalDeclarations.PlayerNameKey) : "no"));
        // Collects the objects of four kinds of popup component. FindObjectsOfType skips inactive
        // objects, so a hidden popup is not listed as open.
        var open = Object.FindObjectsOfType<LevelPanelManager>().Select(p => p.gameObject)
            .Concat(Object.FindObjectsOfType<BaseTutorial>().Select(t => t.gameObject))
            .Concat(Object.FindObjectsOfType<ConfigurePowerUpList>().Select(c => c.gameObject))
            .Concat(Object.FindObjectsOfType<PinballCadetMissionUI>().Select(c => c.gameObject));
        // Distinct keeps an object that carries more than one of these components from printing
        // twice.
        foreach (var go in open.Distinct()) {
            // Stars appear only for a LevelPanelManager with a non-empty Stars array; the count is
            // how many star objects are active.
            var stars = go.GetComponent<LevelPanelManager>()?.Stars;
            sb.AppendLine("open: " + go.name + (stars != null && stars.Length > 0 ? " | stars=" + stars.Count(s => s.activeSelf) : "") + Texts(go) + Taps(go));
        }
        var robodex = Object.FindObjectsOfType<RobodexEntryEnabler>();
        // Each entry's state comes from its child "ItemBg": active prints "shown", inactive prints
        // "locked".
        if (robodex.Length > 0) sb.AppendLine("robodex: " + string.Join(", ", robodex.Select(r => r.name + (r.transform.Find("ItemBg").gameObject.activeSelf ? " shown" : " locked"))));
        var hud = GameObject.Find("Hud");
        // Levels 1 to maxLevel are tap targets, joined with the Hud's buttons in one bracket by
        // turning the Hud's " [tap: " into ", ". For example, maxLevel 4 and a Settings button
        // give "map: [tap: Level1..Level4, Settings]".
        sb.AppendLine("map: [tap: Level1" + (maxLevel > 1 ? "..Level" + maxLevel : "") + (hud != null ? Taps(hud).Replace(" [tap: ", ", ") : "]"));
    }

    // The buttons under an object that a tap reaches now (list entries as Entry/Button).
    static string Taps(GameObject go) {
        // Only interactable buttons count. BuyButton and EquipButton repeat in every list entry,
        // so they are prefixed with their parent's name, e.g. "Entry3/EquipButton".
        var names = go.GetComponentsInChildren<UnityEngine.UI.Button>().Where(b => b.interactable)
            .Select(b => b.name == "BuyButton" || b.name == "EquipButton" ? b.transform.parent.name + "/" + b.name : b.name);
        return names.Any() ? " [tap: " + string.Join(", ", names) + "]" : "";
    }

    // The texts shown under an object, "Name=text", in hierarchy order.
    static string Texts(GameObject go) {
        // Every component under the object yields its object's name; only Text, TMP_Text and
        // TMP_InputField yield text. Empty texts are dropped and the rest are trimmed.
        var texts = go.GetComponentsInChildren<Component>()
            .Select(c => (c.name, text: c is UnityEngine.UI.Text t ? t.text : c is TMPro.TMP_Text m ? m.text : c is TMPro.TMP_InputField f ? f.text : null))
            .Where(x => !string.IsNullOrEmpty(x.text))
            .Select(x => x.name + "=" + x.text.Trim());
        // Returns an empty string when nothing shows, so callers can append the result without
        // checking.
        return texts.Any() ? " | " + string.Join(" | ", texts) : "";
    }

    // The board scene's panels and popups the player may see (open when active).
    static readonly string[] BoardPanels = {
        "Level1Tutorial", "ControlsTutorial", "PausePanel", "ConfirmPanel", "MissionFailedPanel", "WinPanel",
        "ExplainObjectivesTutorial", "FireRobotHostageTutorial", "FireRobotTutorial", "OutOfCreditsPopUp", "MiniShopPopUp", "PurchaseStatusPopUp", "HolyBallPopUp", "ResumeCountdown", "SceneTransition"
    };

    // A tutorial counts as open while it shows text (its animator would hide it otherwise).
    public static IEnumerable<string> OpenBoardPanels() => BoardPanels.Where(n => GameObject.Find(n) is GameObject go
        && (!n.EndsWith("Tutorial") || go.GetComponentsInChildren<TMPro.TMP_Text>().Any(t => !string.IsNullOrEmpty(t.text))));

    // The board: score, balls, coins, level, mission goal, multiplier, flippers, launcher and the open panels with
    // their texts and the buttons that can be tapped.
    public static void BoardState(StringBuilder sb) {
        var level = SceneLevelManager.Instance;
        if (level != null) sb.AppendLine("level: " + level.GetCurrentLevel());
        // Without a SceneLevelManager, the best score is looked up for level 1.
        if (ScoreManager.Instance != null) sb.AppendLine("score: " + ScoreManager.Instance.GetCurrentScore() + " (best for this level " + ScoreManager.GetScoreForLevel(level != null ? level.GetCurrentLevel() : 1) + ")");
        var logic = GameLogic2d.Instance;
        if (logic != null) {
            // Balls in play count as 0 when there is no BallGenerator2d.
            sb.AppendLine("balls left: " + logic.GetRemainingBalls() + " of " + logic.InitialNumberOfBalls + ", in play: " + (BallGenerator2d.Instance != null ? BallGenerator2d.Instance.GetNumActiveBalls() : 0)
                          + (BallGenerator2d.Instance != null && BallGenerator2d.Instance.IsMultiBall ? " (multiball)" : ""));
            // The time scale prints with up to two decimals, so a kill cam's slowed time shows
            // here, e.g. 0.25, while normal speed prints "1".
            sb.AppendLine("game state: " + logic.State + ", time scale " + Time.timeScale.ToString("0.##", CultureInfo.InvariantCulture)
                          + (GameLogic2d.AreFlippersDisabled ? ", flippers disabled" : "") + (PauseMenuEnabled.IsPauseMenuEnabled ? "" : ", pause disabled"));
        }
        if (GameHudController.Instance != null)
            sb.AppendLine("coins this round: " + GameHudController.CoinsThisRound + " (hud " + GameHudController.Instance.CoinAmmount.text + "), coins owned: " + (InventoryManager.Instance != null ? InventoryManager.Instance.GetCoinAmount() : 0));
        // The mission line prints even without board instances, since it reads only
        // MissionSystem's static values.
        sb.AppendLine("mission: " + MissionSystem.GetCurrentGoal() + " (kills " + MissionSystem.KillCount + "/" + MissionSystem.TotalEnemies + ", stars now " + MissionSystem.GetStarNumber() + ")");
        sb.AppendLine("multiplier: " + Ball2d.GlobalScoreMultiplier + "x" + (BoardStateManager.Instance != null ? ", board stage " + BoardStateManager.Instance.GetBaseState() : ""));
        var menu = MenuLogic2d.Instance;
        if (menu != null) sb.AppendLine("energy: " + menu.EnergyFillPercentage.text + "%, targets left: " + menu.TotalRemainingEnemiesLabel.text + ", camera shake " + (MenuLogic2d.CamShakeEnabled ? "on" : "off"));
        var board = BoardStateManager.Instance;
        if (board != null) sb.AppendLine("flippers: left " + (board.FlipperLeft.IsUp() ? "up" : "down") + ", right " + (board.FlipperRight.IsUp() ? "up" : "down"));
        var arm = Object.FindObjectOfType<RobotArmAnimation>();
        // A RobotArmAnimation being present at all is reported as the launcher being out.
        if (arm != null) sb.AppendLine("launcher: out, ball in hand (hold / release)");
        if (BallGenerator2d.Instance != null) {
            var ball = BallGenerator2d.Instance.GetMainBall();
            // The main ball's position prints with one decimal and its speed as the magnitude of
            // its Rigidbody2D velocity.
            if (ball != null) sb.AppendLine("ball: " + ball.GetComponent<Ball2d>().GetBallType() + " at " + ball.transform.position.x.ToString("0.#", CultureInfo.InvariantCulture) + ", " + ball.transform.position.y.ToString("0.#", CultureInfo.InvariantCulture)
                                            + ", velocity " + ball.GetComponent<Rigidbody2D>().velocity.magnitude.ToString("0.#", CultureInfo.InvariantCulture));
        }
        if (level != null) {
            // NormalBall marks an empty slot and is skipped. Slot numbers keep their position, so
            // if only PowerUp2 is set the line reads "PowerSlot2 …".
            var slots = new[] { level.PowerUp1, level.PowerUp2, level.PowerUp3 }.Select((p, i) => (p, i))
                .Where(x => x.p != GlobalDeclarations.PowerUps.NormalBall).Select(x => "PowerSlot" + (x.i + 1) + " " + x.p + " x" + InventoryManager.GetBallAmount(x.p));
            if (slots.Any()) sb.AppendLine("power-ups: " + string.Join(", ", slots));
        }
        // The saver ball counts as on only when its root is active in the hierarchy, not merely
        // self-active.
        if (PowerPanelController.SaverBallRoot != null && PowerPanelController.SaverBallRoot.activeInHierarchy) sb.AppendLine("ball saver: on");
        if (GameHudController.Instance != null && GameHudController.Instance.MissionText.text != "") sb.AppendLine("hud text: " + GameHudController.Instance.MissionText.text);
        if (MissionOverlay.Instance != null && MissionOverlay.Instance.TheText.text != "") sb.AppendLine("mission overlay: " + MissionOverlay.Instance.TheText.text);
        // Each panel is looked up again by name. Its texts come from both Text and TMP_Text,
        // quoted and trimmed, followed by its stars as "active/total".
        foreach (var name in OpenBoardPanels()) {
            var panel = GameObject.Find(name);
            var texts = panel.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text)
                             .Concat(panel.GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text))
                             .Where(t => !string.IsNullOrEmpty(t)).Select(t => "\"" + t.Trim() + "\"");
            var stars = panel.GetComponent<LevelPanelManager>()?.Stars;
            // Unlike Taps, button names here carry no parent prefix.
            var buttons = panel.GetComponentsInChildren<UnityEngine.UI.Button>().Where(b => b.interactable).Select(b => b.name);
            sb.AppendLine("open: " + name + (stars != null && stars.Length > 0 ? " (stars " + stars.Count(s => s.activeSelf) + "/" + stars.Length + ")" : "")
                          + ": " + string.Join(" ", texts) + (buttons.Any() ? " [tap: " + string.Join(", ", buttons) + "]" : ""));
        }
    }
}
