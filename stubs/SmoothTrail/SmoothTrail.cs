// Stand-in for Pigeon Coop Toolkit's trail renderer (SmoothTrail): keeps its trail settings and
// whether it emits; no trail is drawn.
using System;
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    [Serializable]
    public class PCTrailRendererData
    {
        public Material TrailMaterialPrefab;
    }

    public class SmoothTrail : MonoBehaviour
    {
        public PCTrailRendererData TrailData = new PCTrailRendererData();
        public bool Emit = true;

        public void ClearSystem(bool emitState)
        {
            Emit = emitState;
        }
    }
}
