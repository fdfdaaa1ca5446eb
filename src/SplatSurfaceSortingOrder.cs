/*
 * Holds inspector data only: a sorting order, a sorting layer id and a replacement prefab.
 */
using UnityEngine;

public class SplatSurfaceSortingOrder : TrickBehaviour2D
{
    public int SortingLayerOrder;

    [Tooltip("Check UnityConstants.SortingLayers for this Id")]
    public int SortingLayer;
    public GameObject ReplaceWithThisPrefab;

}
