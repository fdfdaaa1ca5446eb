/*
 * Drives the store screen's four tabs and its token count. Each Enable method plays a press sound,
 * turns everything off through DisableAllTabs and then turns its own tab and its button's "Active"
 * child back on, so one tab is marked at a time. The token label is rewritten from
 * InventoryManager in Start, OnEnable and every frame, and Awake publishes the component as the
 * static Instance.
 */
using static GlobalDeclarations;
using UnityEngine;
using UnityEngine.UI;

public class StoreFront : TrickBehaviour2D
{
    public GameObject ShopTabButton;   //The shop row button
    public GameObject RedeemTabButton; //The redeem row button
    public GameObject UpgradesTabButton;
    public GameObject RobodexTabButton;
    public GameObject ShopTab;         //The gameObject to enable/disable when clicked
    public GameObject RedeemTab;       //The gameObject to enable/disable when clicked
    public GameObject UpgradesTab;     //The gameObject to enable/disable when clicked
    public GameObject RobodexTab;      //The gameObject to enable/disable when clicked

    public Text TokenLabel; //The Clinky tokens text label.

    /// <summary>
    /// Set in Awake; if more than one StoreFront wakes, the last one wins.
    /// </summary>
    public static StoreFront Instance;

    public override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    /// <summary>
    /// Polling each frame keeps the label current after any change to the coin amount without
    /// anyone calling SetCoinLabel.
    /// </summary>
    void Update()
    {
        SetCoinLabel();
    }

    // Use this for initialization
    void Start()
    {
        SetCoinLabel();
    }

    void OnEnable()
    {
        SetCoinLabel();
    }

    // Set the Clinky tokens text label.
    public void SetCoinLabel()
    {
        TokenLabel.text = InventoryManager.Instance.GetCoinAmount().ToString();
    }

    public void EnableShopTab()
    {
        MusicManager.Instance.PlayButtonPressedSound();

        DisableAllTabs();
        ShopTab.SetActive(true);
        // Transform.Find returns null when the button has no direct child named exactly "Active"
        // or "Inactive", and the SetActive call then throws.
        ShopTabButton.transform.Find("Active").gameObject.SetActive(true);
        ShopTabButton.transform.Find("Inactive").gameObject.SetActive(false);
    }

    public void EnableRedeemTab()
    {
        MusicManager.Instance.PlayButtonPressedSound();

        DisableAllTabs();
        RedeemTab.SetActive(true);
        RedeemTabButton.transform.Find("Active").gameObject.SetActive(true);
        RedeemTabButton.transform.Find("Inactive").gameObject.SetActive(false);
    }

    public void EnableUpgradesTab()
    {
        MusicManager.Instance.PlayButtonPressedSound();

        DisableAllTabs();
        UpgradesTab.SetActive(true);
        UpgradesTabButton.transform.Find("Active").gameObject.SetActive(true);
        UpgradesTabButton.transform.Find("Inactive").gameObject.SetActive(false);
    }

    public void EnableRobodexTab()
    {
        MusicManager.Instance.PlayButtonPressedSound();

        DisableAllTabs();
        RobodexTab.SetActive(true);
        RobodexTabButton.transform.Find("Active").gameObject.SetActive(true);
        RobodexTabButton.transform.Find("Inactive").gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets all four tabs and buttons to the off look; callers must run it before enabling their
    /// own tab, or their changes would be undone.
    /// </summary>
    private void DisableAllTabs()
    {
        ShopTab.SetActive(false);
        RedeemTab.SetActive(false);
        UpgradesTab.SetActive(false);
        RobodexTab.SetActive(false);
        ShopTabButton.transform.Find("Active").gameObject.SetActive(false);
        RedeemTabButton.transform.Find("Active").gameObject.SetActive(false);
        UpgradesTabButton.transform.Find("Active").gameObject.SetActive(false);
        RobodexTabButton.transform.Find("Active").gameObject.SetActive(false);

        ShopTabButton.transform.Find("Inactive").gameObject.SetActive(true);
        RedeemTabButton.transform.Find("Inactive").gameObject.SetActive(true);
        UpgradesTabButton.transform.Find("Inactive").gameObject.SetActive(true);
        RobodexTabButton.transform.Find("Inactive").gameObject.SetActive(true);
    }
}
