using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The board's power-up panel. It slides in with the first launched ball and out when the board
/// closes, and shows the power-ups equipped in slots 1 to 3 (read by SceneLevelManager from
/// PlayerPrefs "Slot1".."Slot3"); tapping a slot spends one of that power-up. Instance and
/// SaverBallRoot are set in Awake.
/// </summary>
public class PowerPanelController : TrickBehaviour2D {
    public static PowerPanelController Instance;

    /// <summary>
    /// Root of the ball saver shown on the board; switching it on starts the saver for
    /// SaverBall.Duration.
    /// </summary>
    public static GameObject SaverBallRoot;

    public GameObject SaverBallRootObject;

    /// <summary>
    /// One button and one quantity label per slot, slot 1 first.
    /// </summary>
    public Button[] SlotButtons;
    public Text[] SlotQuantities;

    /// <summary>
    /// Where the panel waits off screen, relative to where it is placed in the scene.
    /// </summary>
    public Vector3 HiddenOffset = new Vector3(0, -300, 0);

    private Vector3 _shownPosition;

    public override void Awake() {
        base.Awake();
        Instance = this;
        SaverBallRoot = SaverBallRootObject;

        // The panel starts off screen and only comes in with the first ball.
        _shownPosition = transform.localPosition;
        transform.localPosition = _shownPosition + HiddenOffset;
    }

    public void AnimateMenuEntrance() {
        ConfigureSlots();
        transform.DOKill();
        // Unscaled, as panels open and close while timeScale is 0.
        transform.DOLocalMove(_shownPosition, GlobalDeclarations.MenuEntranceDuration).SetUpdate(true);
    }

    public void AnimateMenuExit() {
        transform.DOKill();
        transform.DOLocalMove(_shownPosition + HiddenOffset, GlobalDeclarations.MenuExitDuration).SetUpdate(true);
    }

    public void ConvertToSpecialBall(GlobalDeclarations.PowerUps ballType, bool InfiniteTime = false) {
        GameLogic2d.Instance.ConvertToSpecialBall(ballType, InfiniteTime);
    }

    /// <summary>
    /// A slot button's tap (slots 1 to 3). One of the equipped power-up is taken from the inventory:
    /// the saver ball restarts the ball saver for its upgraded duration, any other turns the balls in
    /// play into that ball.
    /// </summary>
    public void UsePowerUp(int slotNumber) {
        GlobalDeclarations.PowerUps powerUp = GetSlotPowerUp(slotNumber);

        if (powerUp.Equals(GlobalDeclarations.PowerUps.NormalBall) || GameLogic2d.Instance.GetMainBall() == null) {
            return;
        }

        if (InventoryManager.GetBallAmount(powerUp) <= 0) {
            MusicManager.Instance.PlayActionNotAllowedSound();
            return;
        }

        InventoryManager.Instance.UpdateBallInventory(powerUp);

        if (powerUp.Equals(GlobalDeclarations.PowerUps.SaverBall)) {
            // For example, at duration level 5: 25 + 5 x 10 = 75 seconds.
            SaverBall.Duration = GlobalDeclarations.BaseSaverBallDuration +
                                 InventoryManager.GetDurationUpgradeLevel(powerUp) * GlobalDeclarations.SaverBallDurationUpgradePerLevel;
            AnimationsManager.Instance.PlaySaverBallAnimation(0f);
        }
        else {
            ConvertToSpecialBall(powerUp);
        }

        ConfigureSlots();
    }

    /// <summary>
    /// A slot shows only when a power-up is equipped in it, and can be tapped while any is left.
    /// </summary>
    private void ConfigureSlots() {
        for (int i = 0; i < SlotButtons.Length; i++) {
            GlobalDeclarations.PowerUps powerUp = GetSlotPowerUp(i + 1);
            bool isEquipped = !powerUp.Equals(GlobalDeclarations.PowerUps.NormalBall);

            SlotButtons[i].gameObject.SetActive(isEquipped);

            if (isEquipped) {
                int amount = InventoryManager.GetBallAmount(powerUp);
                SlotButtons[i].interactable = amount > 0;
                SlotQuantities[i].text = "x" + amount;
            }
        }
    }

    private GlobalDeclarations.PowerUps GetSlotPowerUp(int slotNumber) {
        switch (slotNumber) {
            case 1:
                return SceneLevelManager.Instance.PowerUp1;
            case 2:
                return SceneLevelManager.Instance.PowerUp2;
            case 3:
                return SceneLevelManager.Instance.PowerUp3;
            default:
                return GlobalDeclarations.PowerUps.NormalBall;
        }
    }
}
