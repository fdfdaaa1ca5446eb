/*
 * Keeps a LineRenderer for a path and, in Start, adds it to the board manager's NeonPath list when
 * registration is on and an instance exists. Helpers can lay the line through child positions in
 * child order and fade its alpha back and forth with DOTween.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LaserPath : TrickBehaviour2D
{
    public LineRenderer LinePathRenderer;

    [HideInInspector]
    public Color GizmosColor = Color.white;

    public string SortingLayerName = (-997179095).ToString();

    public bool RegisterWithBoardManager = true;

    public override void Awake()
    {
        base.Awake();

        // Falls back to a LineRenderer on the same object; Awake runs before Start, so Start
        // registers the resolved renderer.
        if (LinePathRenderer == null)
        {
            LinePathRenderer = GetComponent<LineRenderer>();
        }
    }

    private void ChangeColor()
    {
        Color main = Color.white;
        Color end = Color.white;
        if (LinePathRenderer.startColor.Equals(main))
        {
            end.a = 0.5f;
        }
        // If it was the opposite color, transition back
        else
        {
            main.a = 0.5f;
        }
        // Each three-second tween calls ChangeColor again on completion, which picks the opposite
        // direction, so the fade loops indefinitely.
        DOTween.To (() => main, x => main = x, end, 3f).OnUpdate (delegate() {
            UpdateColor (main);
        }).OnComplete (ChangeColor);
    }

    void UpdateColor(Color newColor)
    {
        LinePathRenderer.startColor = newColor;
        LinePathRenderer.endColor = newColor;
    }

    void Start()
    {
        if (RegisterWithBoardManager && BoardStateManager.Instance != null)
        {
            BoardStateManager.Instance.NeonPath.Add(LinePathRenderer);
        }
    }

    private void DrawPath()
    {
        List<Vector3> positions = new List<Vector3>();
        // Go through all the children
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            positions.Add(transform.GetChild(i).transform.position);
        }
        LinePathRenderer.positionCount = positions.Count;
        LinePathRenderer.SetPositions(positions.ToArray());
        LinePathRenderer.sortingLayerName = SortingLayerName;
    }
}
