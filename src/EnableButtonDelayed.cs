/// <summary>
/// Disables the sibling Button on Start and re-enables it after EnableIn seconds of real time, so a
/// paused or scaled game clock doesn't hold it back.
/// </summary>
public class EnableButtonDelayed : TrickBehaviour2D {
    public float EnableIn;
    private UnityEngine.UI.Button _button;
    private void Start() {
        _button = GetComponent<UnityEngine.UI.Button>();
        _button.interactable = false;
        StartCoroutine(EnableButton());
    }
    private System.Collections.IEnumerator EnableButton() {
        yield return new UnityEngine.WaitForSecondsRealtime(EnableIn);
        _button.interactable = true;
    }
}
