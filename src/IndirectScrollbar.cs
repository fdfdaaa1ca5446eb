/*
 * Copies MainSlider's value into AffectedScrollbar whenever OnValueChange is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndirectScrollbar : TrickBehaviour2D
{
    public Scrollbar AffectedScrollbar;

    public Slider MainSlider;

    public void OnValueChange()
    {
        AffectedScrollbar.value = MainSlider.value;
    }
}
