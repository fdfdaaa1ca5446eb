/*
 * Fills the pause popup's mission rows from MissionSystem after hiding them all. In Missions mode
 * each mission gets a row with its formatted text, a tick when its objective is complete and a
 * fill set to its completion. In KillAll mode only row 1 is used, for the generic goal and the
 * share of enemies defeated. Other victory types leave every row hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePopUpMissions : BasePopUpMissions
{
	public override void SetMissionText()
	{
		if (MissionSystem.Missions == null)
			return;

		DisableAllMissions();
		

		switch (MissionSystem.VictoryType)
		{
			case GlobalDeclarations.VictoryType.Missions:

				for (int i = 0; i < MissionSystem.Missions.Length; i++)
				{
					_missionLabels[i].transform.parent.gameObject.SetActive(true);
					_missionLabels[i].text =
						MissionSystem.FormatMissionText(MissionSystem.Missions[i], MissionSystem.RequiredObjectives[i]);
					_missionTicks[i].SetActive(MissionSystem.IsObjectiveComplete(i));
					_missionFills[i].fillAmount = MissionSystem.ObjectiveCompletion(i);
					AnimatorEnabler animatorEnabler = _missionFills[i].gameObject.GetComponent<AnimatorEnabler>();

					if (animatorEnabler != null)
					{
						// The fill's AnimatorEnabler runs only for completed objectives, while its
						// Image stays visible either way.
						animatorEnabler.enabled                                 = MissionSystem.IsObjectiveComplete(i);
						_missionFills[i].GetComponent<Image>().enabled = true;
					}
				}

				break;

			case GlobalDeclarations.VictoryType.KillAll:
				_missionLabels[1].transform.parent.gameObject.SetActive(true);
				_missionLabels[1].text = GlobalStrings.GenericGoalText;
				_missionTicks[1].SetActive(MissionSystem.IsMissionAccomplished());
				_missionFills[1].fillAmount = MissionSystem.PercentageOfEnemiesDefeated();
				break;
		}
	}
}
