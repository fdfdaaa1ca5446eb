/*
 * Moves a walker along a chain of Transforms with a DOTween Catmull-Rom path. PutOnPath optionally
 * rotates the point order to start at a random point and closes the loop, then after
 * PathStartDelay snaps the walker to the first point and starts the tween. The interface members
 * pass straight through to the public fields. MovementFinishedCallback is invoked when a
 * non-looping tween completes.
 */
using System;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SimplePointPath : TrickBehaviour2D, IFollowPath
{
    public Transform[] PathPoints;
    public bool Loop;
    public bool StartAtRandomPoint;
    public float PathDuration;
    public float PathStartDelay;
    public Action MovementFinishedCallback;
    public GameObject PathWalker;

    void Start()
    {
        // A walker assigned in the inspector is put on the path automatically at Start.
        if (PathWalker != null)
            PutOnPath(PathWalker, false);
    }

    bool IFollowPath.Loop 
    { 
        get { return Loop; } 
        set { Loop = value; } 
    }
    
    float IFollowPath.PathDuration  
    { 
        get { return PathDuration; } 
        set { PathDuration = value; } 
    }

    float IFollowPath.PathStartDelay
    {
        get { return PathStartDelay; }
        set { PathStartDelay = value; }
    }

    bool IFollowPath.StartAtRandomPoint
    {
        get { return StartAtRandomPoint; }
        set { StartAtRandomPoint = value; }
    }

    Action IFollowPath.MovementFinishedCallback
    {
        get { return MovementFinishedCallback; }
        set { MovementFinishedCallback = value; }
    }

    void OnDrawGizmos()
    {
        iTween.DrawPath(PathPoints);
    }

    void IFollowPath.PutOnPath(GameObject pathWalker, bool orientToPath)
    {
        PutOnPath(pathWalker, orientToPath);
    }

    Vector3 IFollowPath.GetPathInitialPosition()
    {
        return PathPoints[0].transform.position;
    }

    Transform[] IFollowPath.GetPathPoints()
    {
        return PathPoints;
    }

    Vector3[] IFollowPath.GetPathPointsAsVector()
    {
        return GetPathPointsAsVectorInternal();
    }

    /// <summary>
    /// ShufflePath and CloseLoop rewrite PathPoints in place, so each call builds on the previous
    /// one. Calling twice with Loop set appends the first point again.
    /// </summary>
    void PutOnPath(GameObject pathWalker, bool orientToPath)
    {
        if (StartAtRandomPoint)
            ShufflePath();

        if (Loop)
            CloseLoop();

        StartCoroutine(FollowPathIn(PathStartDelay, pathWalker, orientToPath));
    }

    public IEnumerator FollowPathIn(float seconds, GameObject walker, bool orientToPath)
    {
        yield return new WaitForSeconds(seconds);

        // The walker may have been destroyed during the wait, so it is checked again.
        if (walker != null)
            walker.transform.position = PathPoints[0].transform.position;

        if (walker != null)
        {
            try
            {
                // Loops of -1 repeat forever, and DOTween never completes an infinite tween, so
                // NotifyObservers runs only when Loop is false. The id built from the walker's
                // instance ID lets the tween be found or killed by id.
                walker.transform.DOPath(GetPathPointsAsVectorInternal(), PathDuration, PathType.CatmullRom, PathMode.Ignore, 7, Color.red)
                    .SetLookAt(0.01f)
                    .SetEase(Ease.Linear)
                    .SetLoops(Loop ? -1 : 1)
                    .OnComplete(NotifyObservers)
                    .SetId(walker.GetInstanceID() + "move");
            }
            catch (Exception)
            {
            }
        }
    }

    public void ShufflePath()
    {
        // Rotates the points so a random one comes first. With five points and index 2, the order
        // [0,1,2,3,4] becomes [2,3,4,0,1]. Index 0 leaves the order unchanged.
        int index = UnityEngine.Random.Range(0, PathPoints.Length);
        IEnumerable<Transform> start = PathPoints.Take(index);
        IEnumerable<Transform> finish = PathPoints.Skip(index).Take(PathPoints.Length-index);
        PathPoints = finish.Concat(start).ToArray();
    }

    public void CloseLoop()
    {
        // Appends the first point at the end, so [A,B,C] becomes [A,B,C,A], and the path returns
        // to its start before looping.
        PathPoints = PathPoints
            .Take(PathPoints.Length)
            .Concat(PathPoints.Take(1))
            .ToArray();
    }

    void NotifyObservers()
    {
        if (MovementFinishedCallback != null)
            MovementFinishedCallback();
    }

    Vector3[] GetPathPointsAsVectorInternal()
    {
        var pathAsVector = new Vector3[PathPoints.Count()];

        for (int i = 0; i < PathPoints.Count(); i++)
            pathAsVector[i] = PathPoints[i].position;

        return pathAsVector;
    }
}
