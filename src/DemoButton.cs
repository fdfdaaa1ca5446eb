/*
 * Raises Click when a mouse press and release both land on this object's collider.
 */
using System;
using UnityEngine;

public class DemoButton : MonoBehaviour
{
    public event EventHandler Click;

    public void OnMouseUpAsButton()
    {
        if (Click != null)
        {
            Click(this, EventArgs.Empty);
        }
    }
}
