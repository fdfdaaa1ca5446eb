/// <summary>
/// Opens and closes the holy ball pop-up and plays the matching animator clip: index 1 when
/// opening, 3 when closing and 4 when dismissing. The button is hidden in Awake once the holy ball
/// is purchased. While the pop-up is open, the button is non-interactive and ignores raycasts.
/// Dismissing closes the panel and destroys this object at 90 percent of clip 4's length.
/// </summary>
public class HolyBallButton : TrickBehaviour2D {
    public UnityEngine.UI.Button HolyButton;
    public UnityEngine.GameObject HolyBallPopUp;

    public override void Awake() {
        base.Awake();
        if (InventoryManager.IsHolyBallPurchased()) {
            gameObject.SetActive(false);
        }
    }
    public void HolyBallButtonPressed() {
        HolyButton.interactable = false;
        HolyButton.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
        var clip = animator.runtimeAnimatorController.animationClips[1];
        animator.Play(clip.name, 0, 0.0f);
        LevelPanelManager popup = HolyBallPopUp.GetComponent<LevelPanelManager>();
        HolyBallPopUp.SetActive(true);
        popup.OpenPanel();
    }
    public void ClosePopUpButtonPressed() {
        HolyButton.interactable = true;
        HolyButton.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
        var clip = animator.runtimeAnimatorController.animationClips[3];
        animator.Play(clip.name, 0, 0.0f);
        LevelPanelManager popup = HolyBallPopUp.GetComponent<LevelPanelManager>();
        popup.ClosePanel();
    }
    public void DismissHolyBall() {
        var clip = animator.runtimeAnimatorController.animationClips[4];
        animator.Play(clip.name, 0, 0.0f);
        LevelPanelManager popup = HolyBallPopUp.GetComponent<LevelPanelManager>();
        popup.ClosePanel();
        Destroy(gameObject, clip.length * 0.9f);
    }
}
