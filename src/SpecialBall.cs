/*
 * Empty component that adds no behaviour beyond its TrickBehaviour2D base.
 */
using UnityEngine;

public class SpecialBall : TrickBehaviour2D
{
}
