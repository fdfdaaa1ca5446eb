// The host's form of two things a Unity scene file holds for prefabs: a Button's persistent OnClick entry
// (target component and method name, which Instantiate points at the copy, unlike a listener delegate) and
// a readable name for a copied list entry (the player types it, e.g. `tap RefCredits/BuyButton`).
using UnityEngine;
using UnityEngine.UI;

// A persistent OnClick entry: on waking, the copy's Button gets its own listener calling Method on Target.
public class PersistentCall : MonoBehaviour {
    public Component Target;
    public string Method;
    // The entry's string argument (null: the method takes none).
    public string Argument;

    void Awake() {
        var button = GetComponent<Button>();
        // The copied Button shares the prefab's event object: give the copy its own.
        button.onClick = new Button.ButtonClickedEvent();
        Component target = Target;
        string method = Method, argument = Argument;
        button.onClick.AddListener(() => { if (argument == null) Engine.Send(target, method); else Engine.Send(target, method, argument); });
    }
}

// Names a copied store or power-up list entry after what it sells once its list has filled it in.
public class EntryName : MonoBehaviour {
    void Start() {
        var purchase = transform.Find("BuyButton")?.GetComponent<PurchaseItem>();
        if (purchase != null && !string.IsNullOrEmpty(purchase.ItemCode)) { name = purchase.ItemCode; return; }
        var equip = transform.Find("EquipButton")?.GetComponent<EquipButton>();
        if (equip != null) name = equip.PowerUpType.ToString();
    }
}
