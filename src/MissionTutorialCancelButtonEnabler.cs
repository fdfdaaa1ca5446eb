/*
 * On enable, shows the cancel buttons only when the mission-select tutorial is off. During that
 * tutorial it plays the exit animation and, one second later, shows the menu arrow.
 */
using System.Collections;
using UnityEngine;

public class MissionTutorialCancelButtonEnabler : TrickBehaviour2D
{
    public GameObject[] CancelButtons;
    public GameObject UIArrowMap;
    public GameObject UIArrowMenu;

    public Animator TutorialExitAnimator;

    private void OnEnable()
    {
        for (int i = 0; i < CancelButtons.Length; i++)
        {
            CancelButtons[i].SetActive(!MapTutorialsManager.Instance.IsTutorial2MissionSelectEnabled());
        }
        UIArrowMap.SetActive(false);
        StartCoroutine(EnableButtonArrow());
    }

    private IEnumerator EnableButtonArrow()
    {
        // The flag is read once here, so a change during the one-second wait is not reflected.
        var isActive = MapTutorialsManager.Instance.IsTutorial2MissionSelectEnabled();

        if (isActive)
        {
            TutorialExitAnimator.enabled = true;
            TutorialExitAnimator.Play(TutorialExitAnimator.runtimeAnimatorController.animationClips[0].name, 0, 0);
        }
        yield return new WaitForSecondsRealtime(1f);
            UIArrowMenu.SetActive(isActive);
    }
}
