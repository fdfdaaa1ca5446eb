// The scenes a Unity build would hold, built in code: the project's own components on named GameObjects with the
// fields a scene would set. Scene builders live in MainMenuScene.cs and BoardScene.cs; the small builders both use are
// here.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes {
    public static void Register() {
        SceneManager.Register("MainMenu", BuildMainMenu);
        SceneManager.Register("Chapter1BaseBoard", BuildBoard);
    }

    static partial void MainMenu();
    static partial void Board();
    static void BuildMainMenu() => MainMenu();
    static void BuildBoard() => Board();

    // A named GameObject under a parent (null: a root of the scene).
    public static GameObject Obj(string name, Transform parent = null, string tag = null) {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }
    public static GameObject Obj(string name, GameObject parent, string tag = null) => Obj(name, parent?.transform, tag);

    // Blank art: sprites, sounds, and animators whose clips have a name and a length.
    public static Sprite[] Sprites(int n) => Enumerable.Range(0, n).Select(i => new Sprite { name = "Sprite" + i }).ToArray();
    public static AudioClip Clip(string name) => new AudioClip { name = name, length = 0.3f };

    public static RuntimeAnimatorController Controller(string prefix, params string[] clips) =>
        new RuntimeAnimatorController { name = prefix, animationClips = clips.Select(c => new AnimationClip { name = prefix + c, length = 0.5f }).ToArray() };

    public static Animator Anim(GameObject go, params string[] clips) {
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = Controller(go.name, clips);
        return animator;
    }

    public static Text Label(string name, GameObject parent, string text = "") {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static GameObject Btn(string name, GameObject parent, UnityAction onClick) {
        var go = Obj(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return go;
    }

    // A button that buys one ShopConfig item (PurchaseItem with SetShopItem, as placed in a scene): with real money
    // (DoPurchase), or with coins (the OnClick entry passes an empty string to PurchaseSuccessCallback).
    public static GameObject ShopItemButton(string name, GameObject parent, string itemId, bool redirectToGame = false, bool coins = false) {
        var go = Btn(name, parent, null);
        var purchase = go.AddComponent<PurchaseItem>();
        purchase.IsRedirectToGame = redirectToGame;
        go.AddComponent<SetShopItem>().ShopItemId = itemId;
        if (coins) go.GetComponent<Button>().onClick.AddListener(() => purchase.PurchaseSuccessCallback(""));
        else go.GetComponent<Button>().onClick.AddListener(purchase.DoPurchase);
        return go;
    }

    // A popup: LevelPanelManager with its opening and closing clips (clipLength seconds each), hidden until opened.
    public static GameObject Popup(string name, GameObject parent, bool withTexts = false, float clipLength = 0.5f) {
        var go = Obj(name, parent);
        foreach (var clip in Anim(go, "Open", "Close").runtimeAnimatorController.animationClips) clip.length = clipLength;
        var panel = go.AddComponent<LevelPanelManager>();
        if (withTexts) {
            panel.Title = Label(name + "Title", go);
            panel.Score = Label(name + "Score", go);
        }
        go.SetActive(false);
        return go;
    }
}
