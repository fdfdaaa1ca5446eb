// The host's `state` command: what the game shows now.
using System.Linq;
using System.Text;
using UnityEngine;

public static partial class State {
    public static string Describe() {
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        if (MapLevelUIManager.Instance != null) MenuState(sb);
        return sb.ToString().TrimEnd();
    }

    // The map: wallet, progress, and every open popup or dialog with the texts it shows.
    static void MenuState(StringBuilder sb) {
        var progress = new PlayerPrefsMapProgressManager();
        int maxLevel = LevelsMap.GetMaxUnlockedLevel();
        sb.AppendLine("credits: " + (InventoryManager.IsInfiniteCredits() ? "INFINITE" : InventoryManager.GetCredits().ToString())
            + (MapHudController.Instance != null ? " (" + MapHudController.Instance.CreditCountdown.text + ")" : "")
            + ", tokens: " + InventoryManager.Instance.GetCreditsAmount() + ", coins: " + InventoryManager.Instance.GetCoinAmount());
        sb.AppendLine("max unlocked level: " + maxLevel + ", stars: "
            + string.Join(" ", Enumerable.Range(1, maxLevel).Select(l => l + ":" + progress.LoadLevelStarsCount(l) + (progress.LoadLevelScore(l) > 0 ? "/" + progress.LoadLevelScore(l) : "")))
            + (Object.FindObjectOfType<FillPath>() is FillPath path ? ", path filled: " + path.GetComponent<UnityEngine.UI.Image>().fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : ""));
        var slots = Enumerable.Range(1, InventoryManager.GetNumSlots()).Select(s => "Slot" + s + "=" + InventoryManager.GetEquipmentForSlot(s));
        sb.AppendLine("slots: " + string.Join(" ", slots) + ", rewarded video loaded: " + (AdManager.Instance != null && AdManager.Instance.IsRewardedVideoAvailable() ? "yes" : "no")
            + ", logged in: " + (LeaderboardsController.Instance != null && LeaderboardsController.Instance.IsPlayerLoggedIn() ? PlayerPrefs.GetString(GlobalDeclarations.PlayerNameKey) : "no"));
        var open = Object.FindObjectsOfType<LevelPanelManager>().Select(p => p.gameObject)
            .Concat(Object.FindObjectsOfType<BaseTutorial>().Select(t => t.gameObject))
            .Concat(Object.FindObjectsOfType<ConfigurePowerUpList>().Select(c => c.gameObject))
            .Concat(Object.FindObjectsOfType<PinballCadetMissionUI>().Select(c => c.gameObject));
        foreach (var go in open.Distinct()) {
            var stars = go.GetComponent<LevelPanelManager>()?.Stars;
            sb.AppendLine("open: " + go.name + (stars != null && stars.Length > 0 ? " | stars=" + stars.Count(s => s.activeSelf) : "") + Texts(go));
        }
    }

    // The texts shown under an object, "Name=text", in hierarchy order.
    static string Texts(GameObject go) {
        var texts = go.GetComponentsInChildren<Component>()
            .Select(c => (c.name, text: c is UnityEngine.UI.Text t ? t.text : c is TMPro.TMP_Text m ? m.text : c is TMPro.TMP_InputField f ? f.text : null))
            .Where(x => !string.IsNullOrEmpty(x.text))
            .Select(x => x.name + "=" + x.text.Trim());
        return texts.Any() ? " | " + string.Join(" | ", texts) : "";
    }
}
