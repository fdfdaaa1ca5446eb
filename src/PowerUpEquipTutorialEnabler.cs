/*
 * When enabled, asks MapTutorialsManager whether the power-up equip tutorial should run and, if
 * so, activates it from a coroutine.
 */
using System.Collections;
using UnityEngine;

public class PowerUpEquipTutorialEnabler : TrickBehaviour2D
{

    private void OnEnable()
    {
        int currentLevel = GetComponent<LevelPanelManager>().LevelNumber;

        if (MapTutorialsManager.Instance.ShouldEnablePowerUpEquipTutorial())
        {
            StartCoroutine(EnableTutorial());
        }
    }

    private IEnumerator EnableTutorial()
    {
        // A zero wait still defers activation past this OnEnable call.
        yield return new WaitForSecondsRealtime(0f);
        MapTutorialsManager.Instance.PowerUpEquipTutorial.SetActive(true);
    }
}
