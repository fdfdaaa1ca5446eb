/*
 * Each frame, once the holy ball is purchased, asks HollyBallButton to dismiss it.
 */
using UnityEngine;

public class AutoCloseHolyBallPopUp : TrickBehaviour2D
{
    public HolyBallButton HollyBallButton;

    void Update()
    {
        if (InventoryManager.IsHolyBallPurchased())
        {
            HollyBallButton.DismissHolyBall();
        }
    }
}
