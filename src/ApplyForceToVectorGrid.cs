/*
 * Each frame the ball is in the area, pushes the board grid at this object's position.
 */
using UnityEngine;

public class ApplyForceToVectorGrid : MonoBehaviour
{
	private void Update()
	{
		if (BoardStateManager.Instance != null && BallInAreaTrigger.IsBallInArea)
			BoardStateManager.Instance.ApplyForceToGrid(this.transform.position, GlobalDeclarations.BallGridForce);
	}
}
