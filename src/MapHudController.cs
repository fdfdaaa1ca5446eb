/*
 * Keeps the map HUD's coin and credit labels current. Update rebuilds the coin figure each frame
 * from the saved total plus _earnedCoins, so an AddCoinAmmount amount stays on screen until
 * StoreEarnedCoins saves it and clears _earnedCoins. Credits refill over time from a stored tick
 * timestamp, where "0" means no refill is running.
 */
using DG.Tweening;

public class MapHudController : TrickBehaviour2D {
    public static MapHudController Instance;
    public static string TimeToNextCredit;
    public UnityEngine.GameObject Coins;
    public UnityEngine.GameObject Credits;
    public UnityEngine.UI.Text CoinAmmount;
    public UnityEngine.UI.Text CreditAmount;
    public UnityEngine.UI.Text CreditCountdown;
    private int _currentCoinAmmount;
    private int _earnedCoins;

    public override void Awake() {
        base.Awake();
        Instance = this;
    }

    private void Update() {
        _currentCoinAmmount = InventoryManager.Instance.GetCoinAmount() + _earnedCoins;
        SetCoinAmmount(_currentCoinAmmount);
        SetCreditAmount();
    }

    public void Initialize() {
        Coins.SetActive(true);
        _currentCoinAmmount = InventoryManager.Instance.GetCoinAmount();
        SetCoinAmmount(_currentCoinAmmount);
    }

    public void SetCreditAmount() {
        // Cleared on each call and set again only while a countdown is running.
        TimeToNextCredit = string.Empty;
        if (InventoryManager.IsInfiniteCredits()) {
            CreditAmount.text = "INFINITE";
            CreditCountdown.text = string.Empty;
            return;
        }

        int creditQty = InventoryManager.GetCredits();
        CreditAmount.text = creditQty.ToString();
        if (creditQty < GlobalDeclarations.MaxCreditQty) {
            string timestamp = InventoryManager.GetCreditRefillTimestamp();
            // Starts the refill clock on the first call below the maximum; the countdown text
            // stays unchanged until the next call.
            if (timestamp == "0") {
                InventoryManager.SetCreditRefillTimestamp(System.DateTime.Now.Ticks.ToString());
                return;
            }

            System.DateTime lastLifeGivenTimestamp = new System.DateTime(long.Parse(timestamp));
            System.DateTime now = System.DateTime.Now;
            double timeElapsedInSeconds = (now - lastLifeGivenTimestamp).TotalSeconds;
            int timePerLife = GlobalDeclarations.MinutesBetweenLives * 60;
            // Grants one credit per full interval: with 600-second intervals and 1500 seconds
            // elapsed, two credits are added and 300 seconds remain. Because the test is strict,
            // an elapsed time equal to one interval waits for a later call.
            while (timeElapsedInSeconds > timePerLife && creditQty < GlobalDeclarations.MaxCreditQty) {
                creditQty += 1;
                InventoryManager.IncrementCredits();
                timeElapsedInSeconds -= timePerLife;
            }

            if (creditQty == GlobalDeclarations.MaxCreditQty) {
                InventoryManager.SetCreditRefillTimestamp("0");
                CreditCountdown.text = "FULL";
            }
            else {
                // Moving the timestamp back by the leftover keeps partial progress: with 300
                // seconds left over, it stores now minus 300 seconds and shows Next In: 5:00.
                InventoryManager.SetCreditRefillTimestamp(now.AddSeconds(-timeElapsedInSeconds).Ticks.ToString());
                System.TimeSpan timeRemaining = new System.TimeSpan(
                   0,
                   0,
                   (GlobalDeclarations.MinutesBetweenLives * 60) - ((int)timeElapsedInSeconds));
                string result = string.Format("{0}:{1:00}", (int)timeRemaining.TotalMinutes, timeRemaining.Seconds);
                TimeToNextCredit = result;
                CreditCountdown.text = "Next In: " + result;
            }
            return;
        }

        CreditCountdown.text = "FULL";
    }

    public void SetCoinAmmount(int ammount) {
        CoinAmmount.text = ammount.ToString();
    }
    public void AddCoinAmmount(int ammount) {
        _earnedCoins += ammount;
        _currentCoinAmmount += ammount;
        CoinAmmount.text = _currentCoinAmmount.ToString();
    }
    public void StoreEarnedCoins() {
        InventoryManager.Instance.SetCoinAmount(_currentCoinAmmount);
        _earnedCoins = 0;
    }
}
