/*
 * Shows a goal count on a TextMeshPro label and animates each change. SetGoalLabel tweens the
 * shown number from the last committed value to the new one, while briefly tinting the label with
 * the radar colours. _lastRecordedGoalState holds the target, which is committed to
 * _currentGoalState when the count tween completes. The instance registers itself with MenuLogic2d
 * in Start.
 */
using DG.Tweening;

public class GoalLabelDisplay : TrickBehaviour2D {
    private TMPro.TextMeshPro _goalLabel;
    private int _lastRecordedGoalState;
    private int _currentGoalDisplay;
    private int _currentGoalState;
    public override void Awake() {
        base.Awake();
        _goalLabel = GetComponent<TMPro.TextMeshPro>();
        _currentGoalState = 0;
    }
    private void Start() {
        MenuLogic2d.Instance.GoalLabel = this;
    }
    public void SetGoalLabel(int goalState, bool enabled) {
        _goalLabel.gameObject.SetActive(enabled);
        // Completing the running tweens fires their OnComplete callbacks, which commit the
        // previous target and restore the colour, so the new count starts from that target.
        transform.DOKill(true);
        int from = _currentGoalState;

        DOTween
            .To(() => from, x => from = x, goalState, 0.7f)
            .SetId(transform)
            .OnUpdate(() => UpdateScoreDisplay(from))
            .OnComplete(SetGoalState);
        UnityEngine.Color fromColor = GlobalDeclarations.RadarOriginalColor;
        DOTween
            .To(() => fromColor, x => fromColor = x, GlobalDeclarations.RadarActiveColor, 1.0f)
            .SetId(transform)
            .OnUpdate(() => UpdateRadarColor(fromColor))
            .OnComplete(RestoreRadarColor);
        _lastRecordedGoalState = goalState;
        AnimationsManager.Instance.PlayRadarAnimation();
    }
    public void SetGoalLabel(string labelText) {
        _goalLabel.text = labelText;
    }
    private void UpdateScoreDisplay(int newGoalState) {
        // While counting down, frames whose value rises above the last shown number are skipped,
        // so the display only moves downward.
        if (_currentGoalState > _lastRecordedGoalState && newGoalState > _currentGoalDisplay) {
            return;
        }
        string labelText = newGoalState.ToString();
        // Pads to two digits and puts a space before each 1, so 7 becomes 07 and 12 becomes " 12".
        if (newGoalState < 10) {
            labelText = "0" + labelText;
        }
        string text = string.Empty;
        for (int i = 0; i < labelText.Length; i++) {
            if (labelText[i].ToString() == "1") {
                text += " 1";
            }
            else {
                text += labelText[i];
            }
        }
        _goalLabel.text = text;
        _currentGoalDisplay = newGoalState;
    }
    private void SetGoalState() {
        _currentGoalState = _lastRecordedGoalState;
    }
    private void UpdateRadarColor(UnityEngine.Color newColor) {
        _goalLabel.color = newColor;
    }
    private void RestoreRadarColor() {
        _goalLabel.color = GlobalDeclarations.RadarOriginalColor;
    }
}
