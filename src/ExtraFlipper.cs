using UnityEngine;

/// <summary>
/// Custom behaviour for extra flippers (not part of the initial setup)
/// Attached to ExtraFlipper2d Prefab
/// </summary>
public class ExtraFlipper : TrickBehaviour2D
{
    void Start()
    {
        if (BoardStateManager.Instance != null)
        {
            // The object must also carry a Flipper2d, or null is added to the list.
            BoardStateManager.Instance.Extraflippers.Add(gameObject.GetComponent<Flipper2d>());
        }
    }
}
