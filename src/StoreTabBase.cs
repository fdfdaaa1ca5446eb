using UnityEngine;

/// <summary>
/// Base for store tabs that build their rows and cells from these two prefabs.
/// </summary>
public abstract class StoreTabBase : TrickBehaviour2D
{
    public GameObject RowPrefab;  //Row prefab
    public GameObject ItemPrefab; //Cell prefab
}
