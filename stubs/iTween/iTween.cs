// Stand-in for iTween: only the editor gizmo helper DrawPath is used, and nothing is drawn.
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static void DrawPath(Transform[] path)
    {
    }
}
