/*
 * Fills nine mission labels with values read from the static getters of
 * PinballCadetMissionManager, converted with ToString, each time this object becomes enabled. No
 * other method in this class writes to these labels, so they show whatever the manager returned at
 * the moment of enabling and do not change while the panel stays open.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PinballCadetMissionUI : TrickBehaviour2D
{
    public TextMeshProUGUI CollectEnergyLabel;
    public TextMeshProUGUI HitTargetsLabel;
    public TextMeshProUGUI ActivateMultiballLabel;
    public TextMeshProUGUI CollectStarsLabel;
    public TextMeshProUGUI GetPointsLabel;
    public TextMeshProUGUI ActivateLettersLabel;
    public TextMeshProUGUI DefeatWormLabel;
    public TextMeshProUGUI ClearTheaterLabel;
    public TextMeshProUGUI SecretMissionLabel;

    /// <summary>
    /// Unity calls OnEnable on every activation, not just the first, so closing and reopening the
    /// panel re-reads all nine values. Every label field must be assigned in the Inspector, or that
    /// line throws a NullReferenceException and the labels after it are not set.
    /// </summary>
    private void OnEnable()
    {
        CollectEnergyLabel.text = PinballCadetMissionManager.GetCollectEnergy().ToString();
        HitTargetsLabel.text = PinballCadetMissionManager.GetHitTargets().ToString();
        ActivateMultiballLabel.text = PinballCadetMissionManager.GetActivateMultiball().ToString();
        CollectStarsLabel.text = PinballCadetMissionManager.GetCollectStars().ToString();
        GetPointsLabel.text = PinballCadetMissionManager.GetPoints().ToString();
        ActivateLettersLabel.text = PinballCadetMissionManager.GetActivateLetters().ToString();
        DefeatWormLabel.text = PinballCadetMissionManager.GetDefeatWorm().ToString();
        ClearTheaterLabel.text = PinballCadetMissionManager.GetClearTheater().ToString();
        SecretMissionLabel.text = PinballCadetMissionManager.GetSecretMission().ToString();
    }
}
