using System;
using UnityEngine;

/// <summary>
/// A movement path that walkers (enemies) are put on. SquarePath and SimplePointPath implement it
/// explicitly; SpawnPointSettings configures it and BaseEnemy keeps the one it follows.
/// </summary>
public interface IFollowPath {
    bool Loop { get; set; }

    float PathDuration { get; set; }

    float PathStartDelay { get; set; }

    bool StartAtRandomPoint { get; set; }

    /// <summary>
    /// Raised when a walker reaches the end of a path that does not loop.
    /// </summary>
    Action MovementFinishedCallback { get; set; }

    void PutOnPath(GameObject pathWalker, bool orientToPath);

    Transform[] GetPathPoints();

    Vector3[] GetPathPointsAsVector();

    Vector3 GetPathInitialPosition();
}
