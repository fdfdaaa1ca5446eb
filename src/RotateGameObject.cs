/*
 * Spins its object about the z axis each frame by Speed degrees, scaled by Time.timeScale. The
 * flag flips the axis and so the direction.
 */
using DG.Tweening;
using UnityEngine;

public class RotateGameObject : TrickBehaviour2D
{
    public bool CounterClockWise;
    public float Speed;

    Vector3 _direction;

    void Start()
    {
        _direction = Vector3.forward;

        if (CounterClockWise)
            _direction = Vector3.back;

    }

    void Update()
    {
        // The step is per frame, not per second. A timeScale of 0 stops the spin.
        transform.Rotate(_direction, Speed * Time.timeScale);
    }
}
