/*
 * Resets the row's local scale to one every frame.
 */
using UnityEngine;

public class ShopRow : TrickBehaviour2D
{
    void Update()
    {
        transform.localScale = Vector3.one;
    }
}
