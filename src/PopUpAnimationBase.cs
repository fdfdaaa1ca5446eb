/*
 * Plays the menu swoosh sound when a pop-up enters or exits, unless PlaySounds is turned off.
 */
using DG.Tweening;
using UnityEngine;

public class PopUpAnimationBase : TrickBehaviour2D
{
    public bool PlaySounds = true;

    public void EnterMenu()
    {
        if (PlaySounds)
            MusicManager.Instance.PlayMenuSwooshSound();
    }

    public void ExitMenu()
    {
        if (PlaySounds)
            MusicManager.Instance.PlayMenuSwooshSound();
    }
}
