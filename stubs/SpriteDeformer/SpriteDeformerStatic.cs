// Stand-in for Medvedya's Sprite Deformer (SpriteDeformerStatic): keeps the deform points and their
// offsets; no mesh is rebuilt or drawn.
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Medvedya.SpriteDeformerTools
{
    [Serializable]
    public class SpritePoint
    {
        public Vector2 spritePosition;
        public Vector2 offset2d;

        public SpritePoint(Vector2 spritePosition)
        {
            this.spritePosition = spritePosition;
        }
    }

    public class SpriteDeformerStatic : MonoBehaviour
    {
        public List<SpritePoint> points = new List<SpritePoint>();
        public bool dirty_offset;

        private MeshRenderer _meshRender;

        public MeshRenderer meshRender {
            get {
                if (_meshRender == null)
                    _meshRender = GetComponent<MeshRenderer>();
                if (_meshRender == null)
                    _meshRender = gameObject.AddComponent<MeshRenderer>();
                return _meshRender;
            }
        }

        /// <summary>The real one rebuilds the mesh from dirty offsets; here it just takes them.</summary>
        public void ManualUpdate()
        {
            dirty_offset = false;
        }
    }
}
