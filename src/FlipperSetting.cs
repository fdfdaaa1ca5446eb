using UnityEngine;


//Data structure to describe what the flippers are capable of
public class FlipperSetting
{
    /// <summary>
    /// Angle, power percentage and launch force for a single flipper.
    /// </summary>
    public float Angle;
    public float Percentage;
    public Vector2 Power;
}
