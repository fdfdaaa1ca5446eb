/*
 * On Start, lights the board grid once around this object with the set radius and color, if a
 * board exists.
 */
using UnityEngine;

public class ApplyLightToVectorGrid : MonoBehaviour
{
    public Color LightColor;
    public float LightRadius;

    private void Start()
    {
        if (BoardStateManager.Instance != null)
            BoardStateManager.Instance.ApplyLightToGrid(this.transform.position, LightRadius, LightColor);
    }
}
