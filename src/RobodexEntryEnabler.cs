/*
 * At start, shows ItemBg once the highest unlocked level reaches EnableAtLevel, and LockIcon
 * otherwise; level 4 against an EnableAtLevel of 5 stays locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobodexEntryEnabler : TrickBehaviour2D
{
    public int EnableAtLevel;

    void Start()
    {
        bool isInfoEnabled = LevelsMap.GetMaxUnlockedLevel() >= EnableAtLevel;

        transform.Find("ItemBg").gameObject.SetActive(isInfoEnabled);
        transform.Find("LockIcon").gameObject.SetActive(!isInfoEnabled);
    }
}
