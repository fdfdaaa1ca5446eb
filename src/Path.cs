/*
 * Moves the object along the path transforms after an OrbitStartTime delay, optionally in reverse.
 * By default a DOTween Catmull-Rom path tween does the moving; with IsManual set, ManualMove
 * coroutines step toward each point in turn, pausing while the component is disabled.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Path : TrickBehaviour2D
{
    public Transform[] path;
    public float OrbitTime = 3f;
    public float OrbitStartTime = 2.1f;
    public bool IsLocal;
    public bool IsManual;
    public bool Loop = true;
    public bool ReversePath;

    private int _currentIndex;
    private float _stepDuration;
    private bool _isPaused;

    void OnDrawGizmos()
    {
    }

    void Start()
    {
        StartCoroutine(FollowPathIn(OrbitStartTime));
    }

    public IEnumerator FollowPathIn(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        Transform[] followPath = path;
        if (ReversePath)
        {
            //Reverse path
            Transform[] reversedPath = new Transform[path.Length];
            // Builds a reversed copy, so [A, B, C] becomes [C, B, A].
            int j = 0;
            for (int i = path.Length - 1; i >= 0; i--)
            {
                reversedPath[j] = path[i];
                j++;
            }

            followPath = reversedPath;
        }

        if (!IsManual)
        { 
            if (IsLocal)
            {
                // In both branches the positions are captured now, so later moves of the points do
                // not reshape the tween; SetLoops(-1) repeats forever, 1 plays once.
                transform.DOLocalPath(GetPathPointsAsVectorInternal(followPath), OrbitTime, pathType: PathType.CatmullRom, pathMode: PathMode.Ignore, resolution: 7, gizmoColor: Color.red)
                     .SetLookAt(0.01f)
                     .SetEase(Ease.Linear)
                     .SetLoops(Loop ? -1 : 1);
            }
            else
            {
                transform.DOPath(GetPathPointsAsVectorInternal(followPath), OrbitTime, pathType: PathType.CatmullRom, pathMode: PathMode.Ignore, resolution: 7, gizmoColor: Color.red)
                    .SetLookAt(0.01f)
                    .SetEase(Ease.Linear)
                    .SetLoops(Loop ? -1 : 1);
            }
        }
        else
        {
            _currentIndex = 0;
            // Manual mode overwrites path with the possibly reversed order, since ManualMove reads
            // the field.
            path = followPath;
            // Each point gets an equal share: OrbitTime 3 over four points gives 0.75 seconds per
            // step.
            _stepDuration = OrbitTime / followPath.Length;
            StartCoroutine(ManualMove());
        }
    }

    public IEnumerator ManualMove()
    {
        var time = 0f;

        while (time < _stepDuration)
        {
            if (!_isPaused)
            {
                // Lerping from the current position each frame eases toward the point, and the
                // object is not snapped there when the step time runs out.
                transform.position = Vector3.Lerp(transform.position, path[_currentIndex].position, time / _stepDuration);
                yield return null;
                time += Time.deltaTime;
            }
            else
            {
                yield return null;
            }
        }

        _currentIndex++;
        if (_currentIndex.Equals(path.Length))
        {
            _currentIndex = 0;
        }

        // Each step starts a fresh coroutine, so manual motion never ends and Loop is not read.
        StartCoroutine(ManualMove());
    }

    void OnDisable()
    {
        // Disabling only this component leaves its coroutines running, so this flag is what halts
        // ManualMove.
        _isPaused = true;
    }

    void OnEnable()
    {
        _isPaused = false;
    }

    private Vector3[] GetPathPointsAsVectorInternal(Transform[] followPath)
    {
        var vector3Path = new Vector3[followPath.Length];
        for (int i = 0; i < followPath.Length; i++)
        {
            vector3Path[i] = followPath[i].position;
        }
        return vector3Path;
    }
}
