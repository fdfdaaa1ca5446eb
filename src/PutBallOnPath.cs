/*
 * Sends any object tagged BALL that enters this trigger along the Path transforms, as a single
 * Catmull-Rom DOTween path over PathTime seconds at constant speed.
 */
using DG.Tweening;
using UnityEngine;

public class PutBallOnPath : TrickBehaviour2D
{
    public Transform[] Path;
    public float PathTime = 2f;

    void OnDrawGizmos()
    {
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag.Equals("BALL"))
        {
            collider.transform.DOPath(GetPathPointsAsVectorInternal(), PathTime, pathType: PathType.CatmullRom, pathMode: PathMode.Ignore, resolution: 7, gizmoColor: Color.red)
                    .SetLookAt(0.01f)
                    .SetEase(Ease.Linear);
        }
    }

    private Vector3[] GetPathPointsAsVectorInternal()
    {
        // Snapshots the points' world positions at the moment of entry.
        var vector3Path = new Vector3[Path.Length];
        for (int i = 0; i < Path.Length; i++)
        {
            vector3Path[i] = Path[i].position;
        }
        return vector3Path;
    }
}
