using UnityEngine;

/// <summary>
/// Marks the HUD's energy bar, an Image on this same object, so that board objects such as a boss
/// can reach it through Instance. Instance is set in Awake.
/// </summary>
public class EnergyBar : TrickBehaviour2D {
    public static EnergyBar Instance;

    public override void Awake() {
        base.Awake();
        Instance = this;
    }
}
