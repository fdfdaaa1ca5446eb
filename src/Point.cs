/*
 * Draws a 0.25-radius wire sphere gizmo at this object's position.
 */
using UnityEngine;

public class Point : TrickBehaviour2D
{
	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, 0.25f);
	}
}
