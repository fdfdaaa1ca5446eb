/*
 * Deforms a sprite mesh on impact: the mesh point nearest the impact picks a row of
 * GlobalDeclarations.OffsetMatrix, and every point's offset is tweened quickly to that row's value
 * and then slowly back to the offsets cached in Awake. Awake must run before any impact, since it
 * records those resting offsets by point index. Tween callbacks write offsets into
 * SpriteDeformerStatic and mark it dirty, while ManualUpdate lets the caller decide when it
 * updates.
 */
using DG.Tweening;
using Medvedya.SpriteDeformerTools;
using UnityEngine;

public class SpriteDeformer : TrickBehaviour2D
{
    private SpriteDeformerStatic _mySprite;
    private Sequence _updateSequence;
    private Vector2[] _initialOffsetConfig;

    public override void Awake()
    {
        base.Awake();
        _mySprite = gameObject.GetComponent<SpriteDeformerStatic>();
        
        // Resting offsets are cached once, index for index with points, so later tweens always
        // return to the shape the sprite had at start.
        _initialOffsetConfig = new Vector2[_mySprite.points.Count];
        for (int i = 0; i < _mySprite.points.Count; i++)
        {
            _initialOffsetConfig[i] = _mySprite.points[i].offset2d;
        }
    }
    
    public void CalculateDeformation(Vector3 impactPosition)
    {
        SpritePoint closestPoint = null;
        // A point is chosen only if it is nearer than both MaxDeformationDelta and this cap; if
        // none is chosen, the method returns without starting tweens.
        float smallestDelta = 100f;
        int closestPointIndex = 0;

        for (int i = 0; i < _mySprite.points.Count; i++) // we don't check the middle point, that should be center pivot
        {
            if (i == 4)
            {
                continue;
            }
            
            SpritePoint point = _mySprite.points[i];
            Vector3 pointPos = transform.position + (Vector3) point.spritePosition - new Vector3(0.5f, 0.5f, 0f);
            float deltaDistance = Vector3.Distance(impactPosition, pointPos);

            float testDistance = Mathf.Abs(deltaDistance);
            if (testDistance < GlobalDeclarations.MaxDeformationDelta && testDistance < smallestDelta)
            {
                smallestDelta = testDistance;
                closestPoint = point;
                closestPointIndex = i;
            }
        }
        
        if (closestPoint == null)
        {
            return;
        }

        ReplaceOffsets(closestPointIndex);
    }
    
    private void ReplaceOffsets(int closestPointIndex)
    {
        // Every point's sequence carries this component as its id, so a new impact kills them all.
        if (_updateSequence != null)
        {
            this.DOKill();
        }
        
        for (int i = 0; i < _mySprite.points.Count; i++)
        {
            // Z carries the point index through the tween; interpolating between i and i leaves it
            // at i, which UpdateOffset casts back to int to find the point.
            var toVector = new Vector3 {x = _initialOffsetConfig[i].x, y = _initialOffsetConfig[i].y, z = i};
            // The first tween moves toVector from the resting offset to the matrix value in a
            // fifth of DeformationDuration; the second, whose end value was copied when it was
            // created, carries fromVector back to rest over the full duration.
            var fromVector = new Vector3 {x = GlobalDeclarations.OffsetMatrix[closestPointIndex][i].x, y = GlobalDeclarations.OffsetMatrix[closestPointIndex][i].y, z = i};
            
            // Don't pull out this vector declaration, each tween needs its own captured copy
            _updateSequence = DOTween.Sequence().SetId(this).
                Append(DOTween.To(() => toVector, 
                x => toVector = x, fromVector, GlobalDeclarations.DeformationDuration * 0.2f).OnUpdate(() => UpdateOffset(toVector))).
                Append(DOTween.To(() => fromVector, 
                    x => fromVector = x, toVector, GlobalDeclarations.DeformationDuration).OnUpdate(() => UpdateOffset(fromVector)));
        }

        _mySprite.dirty_offset = true;
    }

    private void UpdateOffset(Vector3 newOffset)
    {
        var index = (int) newOffset.z;
        
        _mySprite.points[index].offset2d = newOffset;
        _mySprite.dirty_offset = true;
    }

    public void UpdateSortingOrder(int newSortingOrder)
    {
        _mySprite.meshRender.sortingOrder = newSortingOrder;
    }
    
    public void UpdateSortingLayer(int newSortingLayer)
    {
        _mySprite.meshRender.sortingLayerID = newSortingLayer;
    }

    public void ManualUpdate()
    {
        _mySprite.ManualUpdate();
    }
}
