/*
 * When its level panel is enabled for the mission explain level and MapTutorialsManager allows it,
 * activates the mission tutorial one second later.
 */
using System.Collections;
using UnityEngine;

public class MissionExplainTutorialEnabler : TrickBehaviour2D
{
	public GameObject MissionExplainTutorial;

	void OnEnable()
	{
		int currentLevel = GetComponent<LevelPanelManager>().LevelNumber;

		if(currentLevel == GlobalDeclarations.MissionExplainTutorialLevel)
		{
			bool enableTutorial = MapTutorialsManager.Instance.ShouldEnableMissionExplainTutorial();

			if(enableTutorial)
			{
				StartCoroutine (EnableTutorial ());
			}
		}
	}

	IEnumerator EnableTutorial()
	{
		// The wait is in real time, so it is unaffected by Time.timeScale.
		yield return new WaitForSecondsRealtime (1f);

		MissionExplainTutorial.SetActive(true);
	}
}
