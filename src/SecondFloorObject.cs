/*
 * On Start, adds this object to the board's list of upper-floor objects.
 */
using UnityEngine;

public class SecondFloorObject : TrickBehaviour2D
{
	void Start()
	{
		BoardStateManager.Instance.SecondFloorObjects.Add(gameObject);
	}
}
