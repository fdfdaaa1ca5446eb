/*
 * Adds nothing to PopUpAnimationBase; this pop-up uses its swoosh sounds.
 */
using DG.Tweening;
using UnityEngine;

public class StartGamePopUpAnimation : PopUpAnimationBase
{
}
