/*
 * Keeps a static Instance set in Awake and returns the scene object for a bonus level type;
 * CoinShower is the only case, and every other type also returns CoinShower.
 */
using UnityEngine;

public class BonusLevelManager : TrickBehaviour2D
{
    public static BonusLevelManager Instance;

    [Header("Bonus Level Game Objects in Scene:")]
    public GameObject CoinShower;

    //Functions: 
    public override void Awake() 
    {
        base.Awake();

        Instance = this;
    }

    public GameObject GetBonusLevelByType(
        GlobalDeclarations.BonusLevelType _bonusLevelType)
    {
        switch (_bonusLevelType)
        {
            case (GlobalDeclarations.BonusLevelType.CoinShower):
                return CoinShower;
        }
        return CoinShower;
    }
}
