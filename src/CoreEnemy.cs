/*
 * Gives enemies a protected dying flag that subclasses set and Dying reads.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;

public abstract class CoreEnemy : TrickBehaviour2D
{
    protected bool _dying;

    public bool Dying()
    {
        return _dying;
    }
}
