/*
 * Tap handler that only plays the action-not-allowed sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class DummyTap : TrickBehaviour2D
{
    public void DoTap()
    {
        MusicManager.Instance.PlayActionNotAllowedSound();
    }
}
