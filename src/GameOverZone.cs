using UnityEngine;

/// <summary>
/// This script is attached to the GameOverZone of the boards and
/// logs the "GameOverPosition" as the one the scoring text will appear for the last points 
/// </summary>
public class GameOverZone : TrickBehaviour2D
{
    public static Vector3 GameOverPosition;

    void Start()
    {
        // Static and shared: the last zone to start sets the position.
        GameOverPosition = transform.position;
    }
}
