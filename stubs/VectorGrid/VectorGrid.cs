// Stand-in for the Vector Grid asset: keeps its line colour; grid forces and resets draw nothing.
using UnityEngine;

public class VectorGrid : MonoBehaviour
{
    public Color m_ThickLineSpawnColor = Color.white;

    public void AddGridForce(Vector3 worldPosition, float force, float radius, Color color, bool hasColor, bool colorOnly,
        bool overrideColor)
    {
    }

    public void Reset()
    {
    }
}
