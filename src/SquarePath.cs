/*
 * Moves enemies around a ring of points one slot at a time, like a conveyor. Each walker given to
 * PutOnPath takes a slot, and its start position is set to that slot's point. After
 * PathStartDelay, Update steps every DelayBetweenMoves seconds, and each live walker tweens to the
 * next slot, with the last slot wrapping to the first. Null or dying walkers are dropped from the
 * slots during a step, which frees their places for new walkers.
 */
using System;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SquarePath : TrickBehaviour2D, IFollowPath
{
    public Transform[] PathPoints;
    public bool Loop;
    public bool StartAtRandomPoint;
    public float PathDuration;
    public float PathStartDelay;
    public float DelayBetweenMoves;
    public GlobalDeclarations.HorizontalDirection MoveDirection;
    public Action MovementFinishedCallback;

    BaseEnemy[] _pathWalkersPositions;
    int _currentPosition;
    int _lastFilledPosition;
    bool _enableMovement;
    float _timeSinceLastMove;

    public override void Awake()
    {
        base.Awake();

        _currentPosition = 0;
        _enableMovement = false;
        // Starting the timer at the full delay makes the first step happen on the first frame
        // after movement is enabled.
        _timeSinceLastMove = DelayBetweenMoves;
        // There is one slot per point. PathPoints must be set before Awake, since the array size
        // is fixed here.
        _pathWalkersPositions = new BaseEnemy[PathPoints.Count()];

        StartCoroutine(FollowPathIn(PathStartDelay));
    }

    void Update()
    {
        if (!_enableMovement)
            return;

        _timeSinceLastMove += Time.deltaTime;

        if (_timeSinceLastMove < DelayBetweenMoves)
            return;

        _timeSinceLastMove = 0;

        // A fresh array is built so that walkers moving forward do not overwrite slots that are
        // still to be read this frame.
        var newPositions = new BaseEnemy[PathPoints.Count()];
        for (int i = 0; i < PathPoints.Count(); i++)
        {
            BaseEnemy currentEnemy = _pathWalkersPositions[i];

            if (currentEnemy != null && !currentEnemy.Dying())
            {
                // With 4 points, a walker in slot 3 moves to slot 0.
                var nextIndex = (i + 1) >= PathPoints.Count() ? 0 : i + 1;
 
                Vector3 moveToPosition = PathPoints[nextIndex].transform.position;
                newPositions[nextIndex] = currentEnemy;


                // Each move lasts a fixed 1 second with an elastic ease, whatever
                // DelayBetweenMoves is. A delay shorter than 1 second starts a new tween before
                // the previous one ends.
                currentEnemy.transform.DOMove(moveToPosition, 1f, false).SetEase(Ease.InOutElastic);
            }
        }

        _pathWalkersPositions = newPositions;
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
    }

    void IFollowPath.PutOnPath(GameObject pathWalker, bool orientToPath)
    {
        PutOnPath(pathWalker);
    }

    Transform[] IFollowPath.GetPathPoints()
    {
        return PathPoints;
    }

    Vector3[] IFollowPath.GetPathPointsAsVector()
    {
        return PathPoints.Select(t => t.position).ToArray();
    }

    Vector3 IFollowPath.GetPathInitialPosition()
    {
        // This returns the slot that the last PutOnPath call filled, where its walker starts, not
        // always the first point.
        return PathPoints[_lastFilledPosition].transform.position;
    }

    void PutOnPath(GameObject pathWalker)
    {
        // Slots are first filled in order while the next one is empty (an earlier walker may have
        // moved into it). Otherwise the first empty or dying slot is reused. If none is free, the
        // walker is ignored.
        if (_currentPosition < PathPoints.Count() && _pathWalkersPositions[_currentPosition] == null)
        {
            // Remembered so that GetPathInitialPosition can report where this walker was placed.
            _lastFilledPosition = _currentPosition;
            _pathWalkersPositions[_currentPosition] = pathWalker.GetComponent<BaseEnemy>();
            _pathWalkersPositions[_currentPosition].SetInitialPosition(PathPoints[_currentPosition].transform.position);
            _currentPosition++;
        }
        else
        {
            //Get First Available
            for (var i = 0; i < PathPoints.Count(); i++)
            {
                if (_pathWalkersPositions[i] == null || _pathWalkersPositions[i].Dying())
                {
                    _lastFilledPosition = i;
                    _pathWalkersPositions[i] = pathWalker.GetComponent<BaseEnemy>();
                    _pathWalkersPositions[i].SetInitialPosition(PathPoints[i].transform.position);
                    break;
                }
            }
        }
    }

    public IEnumerator FollowPathIn(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // Walkers placed before this point stay at their slots until movement is enabled here.
        _enableMovement = true;
    }
}
