/*
 * Switches between the power balls and special balls tabs. Each handler plays the button sound,
 * shows its own content and active-tab marker, and hides the other pair, so one tab appears
 * selected after either call.
 */
using UnityEngine;

public class RobodexTabbedMenu : TrickBehaviour2D
{
    public GameObject PowerBallsTab;
    public GameObject SpecialBallsTab;
    public GameObject PowerBallsActiveTab;
    public GameObject SpecialBallsActiveTab;

    public void EnablePowerBallsTab()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        SpecialBallsTab.SetActive(false);
        PowerBallsTab.SetActive(true);
        SpecialBallsActiveTab.SetActive(false);
        PowerBallsActiveTab.SetActive(true);
    }

    public void EnableSpecialBallsTab()
    {
        MusicManager.Instance.PlayButtonPressedSound();
        SpecialBallsTab.SetActive(true);
        PowerBallsTab.SetActive(false);
        SpecialBallsActiveTab.SetActive(true);
        PowerBallsActiveTab.SetActive(false);
    }
}
