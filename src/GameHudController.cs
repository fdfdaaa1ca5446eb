/*
 * Drives the in-game HUD's centre panel, which an animator flips between a front face with the
 * coin or energy figure and a back face showing MissionText. Text requests go through
 * ShowCustomText or ShowMissionCompleteText, which start coroutines that set _showingMissionText
 * and play the back clip. ShowFrontHudDelayed later flips the panel back and clears that flag. The
 * flag blocks new unforced text while a message is up, and ShowCurrentGoal repeats the current
 * goal on a timer started by Initialize. Awake must run first because it resolves the animator and
 * clip names.
 */
using DG.Tweening;

public class GameHudController : TrickBehaviour2D {
    public static GameHudController Instance;
    /// <summary>
    /// Shared counter reset in Awake and raised by AddCoinAmmount, so it holds only what was added
    /// since this HUD woke.
    /// </summary>
    public static int CoinsThisRound;
    [UnityEngine.Header("Hud Front Elements")]
    public UnityEngine.GameObject HealthBar;
    public UnityEngine.GameObject Coins;
    public UnityEngine.UI.Text CoinAmmount;
    [UnityEngine.Header("Hud Back Elements")]
    public UnityEngine.UI.Text MissionText;
    private int _currentCoinAmmount;
    private string _animationToFrontName;
    private string _animationToBackName;
    private string _animationGlowName;
    private bool _showingMissionText;
    public static UnityEngine.TextMesh TopMachineText;

    public override void Awake() {
        base.Awake();
        Instance = this;
        // The animator sits on the CenterHud child, and clip order in its controller matters:
        // index 0 is used as the flip-to-front clip and index 1 as the flip-to-back clip.
        animator = transform.Find("CenterHud").GetComponent<UnityEngine.Animator>();
        _animationToFrontName = animator.runtimeAnimatorController.animationClips[0].name;
        _animationToBackName = animator.runtimeAnimatorController.animationClips[1].name;
        _showingMissionText = false;
        CoinsThisRound = 0;
    }
    public void Initialize(int level = 1) {
        Coins.SetActive(true);
        // Starts from the saved coin total, and StoreEarnedCoins later writes the running total
        // back.
        _currentCoinAmmount = InventoryManager.Instance.GetCoinAmount();
        SetCoinAmmount(0);
        // The first goal reminder comes after 5 seconds, then one every 15 seconds.
        InvokeRepeating("ShowCurrentGoal", 5.0f, 15.0f);
    }
    public void SetCoinAmmount(int ammount) {
        // Appends a percent sign, so 40 shows as 40%.
        CoinAmmount.text = string.Format("{0}%", ammount);
    }
    public void AddCoinAmmount(int ammount) {
        _currentCoinAmmount += ammount;
        // The label shows the mission energy percentage, not the coin total: 0.357 becomes 35%,
        // because the cast truncates the fraction.
        CoinAmmount.text = string.Format("{0}%", (int)(PinballCadetMissionManager.CurrentEnergyPercentage * 100));
        CoinsThisRound += ammount;
    }
    public void StoreEarnedCoins() {
        InventoryManager.Instance.SetCoinAmount(_currentCoinAmmount);
    }
    public void ShowFrontHud() {
        animator.Play(_animationToFrontName, 0, 0.0f);
    }
    private void ShowCurrentGoal() {
        string goal = MissionSystem.GetCurrentGoal();
        string text = (GlobalStrings.CurrentObjectiveText + MissionSystem.GetCurrentGoal()).ToUpper();
        // TopMachineText is static and optional; when set, it shows only the goal, while the HUD
        // text adds the objective prefix.
        if (TopMachineText != null) {
            TopMachineText.text = goal.ToUpper();
        }
        ShowCustomText(text, false);
    }
    public void ShowCustomText(string theText, bool stopAllTexts) {
        float delay = 0.0f;
        // A forced text cancels every running coroutine on this HUD, including pending flips and
        // mission-complete sequences. It also kills any MissionText fade, restores full opacity
        // and flips to the front at once. The new text then waits 2 seconds so the flip can play.
        if (stopAllTexts) {
            StopAllCoroutines();
            MissionText.DOKill();
            var color = MissionText.color;
            color.a = 1.0f;
            MissionText.color = color;
            StartCoroutine(ShowFrontHudDelayed(0.0f));
            _showingMissionText = false;
            delay = 2.0f;
        }
        // An empty string performs only the reset above, which lets a caller clear the display.
        if (theText.Equals(string.Empty))
            return;
        // Without a force, a request made while a message is on screen is dropped, not queued.
        if (_showingMissionText)
            return;
        StartCoroutine(ShowBackTextDelayed(delay, theText));
    }
    public void ShowMissionCompleteText(string missionDescription, string nextMissionDescription) {
        StartCoroutine(ShowNextMissionText(missionDescription, nextMissionDescription));
        // Both coroutines run in parallel, so the flip-back delay counts from this call: 5 seconds
        // with no follow-up mission, 15 seconds when one will be typed out.
        StartCoroutine(ShowFrontHudDelayed(nextMissionDescription.Equals(string.Empty) ? 5.0f : 15.0f));
    }
    private System.Collections.IEnumerator ShowBackTextDelayed(float delay, string theText) {
        yield return new UnityEngine.WaitForSeconds(delay);
        
        _showingMissionText = true;
        MissionText.text = theText;
        animator.Play(_animationToBackName, 0, 0.0f);
        // Each shown message stays on the back face for 5 seconds of scaled time before flipping
        // back.
        StartCoroutine(ShowFrontHudDelayed(5.0f));
    }
    private System.Collections.IEnumerator ShowNextMissionText(string missionDescription, string nextMissionDescription) {
        float textFadeDuration = 1.0f;
        float totalTimeElapsed = 0.0f;
        // Polls every 0.1 seconds for the current message to clear, and gives up after about 10
        // seconds to show over it anyway.
        while (_showingMissionText && totalTimeElapsed < 10.0f) {
            yield return new UnityEngine.WaitForSeconds(0.1f);
            totalTimeElapsed += 0.1f;
        }

        _showingMissionText = true;
        MissionText.text = missionDescription;
        animator.Play(_animationToBackName, 0, 0.0f);
        yield return new UnityEngine.WaitForSeconds(2.0f);
        MusicManager.Instance.PlayObjectiveCompleteSound();
        if (!nextMissionDescription.Equals(string.Empty)) {
            yield return new UnityEngine.WaitForSeconds(3.0f);
            var newColor = MissionText.color;
            newColor.a = 0.0f;
            UnityEngine.Color current = MissionText.color;
            // Tweens a copy of the colour to zero alpha and pushes each step into the text. The
            // MissionText id lets ShowCustomText kill this fade through MissionText.DOKill.
            DOTween.To(() => current, x => current = x, newColor, textFadeDuration).SetId(MissionText).OnUpdate(() => UpdateTextColor(current));
            // Waiting 20 percent longer than the fade lets the tween finish before the alpha is
            // reset below.
            yield return new UnityEngine.WaitForSeconds(textFadeDuration * 1.2f);
            newColor.a = 1.0f;
            MissionText.color = newColor;
            MissionText.text = string.Empty;
            // Types the next mission out one character per LetterDelay.
            foreach (var letter in nextMissionDescription) {
                MissionText.text += letter;
                yield return new UnityEngine.WaitForSeconds(GlobalDeclarations.LetterDelay);
            }
            yield return new UnityEngine.WaitForSeconds(2.0f);
            MusicManager.Instance.PlayObjectiveCompleteSound();
        }
    }
    private System.Collections.IEnumerator ShowFrontHudDelayed(float delay) {
        yield return new UnityEngine.WaitForSeconds(delay);

        ShowFrontHud();
        // Clearing the flag here is what lets the next unforced text through.
        _showingMissionText = false;
    }
    private void UpdateTextColor(UnityEngine.Color newColor) {
        MissionText.color = newColor;
    }
}
