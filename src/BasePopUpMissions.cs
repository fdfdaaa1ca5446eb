/*
 * Base for pop-ups that show three missions. It caches each mission's label, tick and fill from
 * the fixed child paths Mission1 to Mission3, then calls the subclass's SetMissionText each time
 * the object is enabled. Index i means the same mission in all three arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BasePopUpMissions : TrickBehaviour2D
{
    [HideInInspector]
    public int CurrentLevel;

    protected Text[] _missionLabels;
    protected GameObject[] _missionTicks;
    protected Image[] _missionFills;

    public override void Awake()
    {
        base.Awake();
        _missionLabels = new Text[3];
        _missionLabels[0] = transform.Find("Mission1/Label").GetComponent<Text>();
        _missionLabels[1] = transform.Find("Mission2/Label").GetComponent<Text>();
        _missionLabels[2] = transform.Find("Mission3/Label").GetComponent<Text>();

        _missionTicks = new GameObject[3];
        _missionTicks[0] = transform.Find("Mission1/Tick").gameObject;
        _missionTicks[1] = transform.Find("Mission2/Tick").gameObject;
        _missionTicks[2] = transform.Find("Mission3/Tick").gameObject;

        _missionFills = new Image[3];
        _missionFills[0] = transform.Find("Mission1/BlockFill").GetComponent<Image>();
        _missionFills[1] = transform.Find("Mission2/BlockFill").GetComponent<Image>();
        _missionFills[2] = transform.Find("Mission3/BlockFill").GetComponent<Image>();
    }

    private void OnEnable()
    {
        // Awake runs before the first OnEnable, so the cached arrays are filled by the time a
        // subclass writes text.
        SetMissionText();
    }

    public abstract void SetMissionText();

    protected void DisableAllMissions()
    {
        for (int i = 0; i < _missionLabels.Length; i++)
        {
            // The label's parent is the MissionN object itself, so this hides the whole mission
            // row; fills are left untouched.
            _missionLabels[i].transform.parent.gameObject.SetActive(false);
            _missionTicks[i].SetActive(false);
        }
    }
}
