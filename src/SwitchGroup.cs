/*
 * Groups the Switch components under this object: Awake links each to the group, ResetGroup resets
 * them all, and once every one is pressed the group scores and enables EnableOnDeath.
 */
using UnityEngine;

public class SwitchGroup : TrickBehaviour2D
{
    private Transform[] _allChildren;
    public GameObject EnableOnDeath;

    public override void Awake()
    {
        base.Awake();
        // Taken once in Awake and includes this object's own Transform; switches added later are
        // not tracked.
        _allChildren = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in _allChildren)
        {
            Switch script = child.GetComponent<Switch>();
            if (script == null)
                continue;

            script.MyManager = this;
        }
    }

    public void ResetGroup()
    {
        foreach (Transform child in _allChildren)
        {
            Switch script = child.GetComponent<Switch>();
            if (script == null)
                continue;

            script.Reset();
        }
    }

    public void OnSwitchDeactivated(Vector3 lastSwitchPosition)
    {
        bool groupActivated = true;
        foreach (Transform child in _allChildren)
        {
            Switch script = child.GetComponent<Switch>();
            if (script == null)
                continue;

            // One unpressed switch is enough to stop the check.
            if (!script.GetIsPressed())
            {
                groupActivated = false;
                break;
            }
        }

        // With no EnableOnDeath set, a full group gives no score.
        if (groupActivated && EnableOnDeath != null)
        {
            ScoreManager.Instance.AddScore(GlobalDeclarations.SwitchGroupScore * Ball2d.GlobalScoreMultiplier);
            ScoreManager.Instance.ShowScore(GlobalDeclarations.SwitchGroupScore * Ball2d.GlobalScoreMultiplier, lastSwitchPosition);
            EnableOnDeath.SetActive(true);
        }
    }
}
