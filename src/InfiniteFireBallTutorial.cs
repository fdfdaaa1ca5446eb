/*
 * On start, switches the ball generator to spawning fire balls.
 */
using UnityEngine;

public class InfiniteFireBallTutorial : TrickBehaviour2D
{
	void Start()
	{
		BallGenerator2d.Instance.SpawnBallType = GlobalDeclarations.PowerUps.FireBall;
	}
}
