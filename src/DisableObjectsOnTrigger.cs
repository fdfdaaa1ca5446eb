using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script is attached to a trigger and checks if ball has entered or exited.
/// Based on that, it disables or enables Colliders passed.
/// </summary>
public class DisableObjectsOnTrigger : TrickBehaviour2D
{
    public List<GameObject> CollidersToDisable;

    /// <summary>
    /// Called when ball enters.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        // Only the BALL tag switches colliders, so other objects passing through leave them alone.
        if (!collider.gameObject.tag.Equals("BALL")) return;
        SetCollidersState(false);
    }

    /// <summary>
    /// Called when ball exits.
    /// </summary>
    void OnTriggerExit2D(Collider2D collider)
    {
        if (!collider.gameObject.tag.Equals("BALL")) return;
        // With two balls inside, the first exit turns colliders back on, because entries are not
        // counted.
        SetCollidersState(true);
    }

    /// <summary>
    /// Enable or disables all the colliders.
    /// </summary>
    /// <param name="state">State.</param>
    void SetCollidersState(bool state)
    {
        // A null list means there is nothing to switch.
        if (CollidersToDisable == null) return;

        for (int i = 0; i < CollidersToDisable.Count; i++)
        {
            CollidersToDisable[i].SetActive(state);
        }
    }
}
