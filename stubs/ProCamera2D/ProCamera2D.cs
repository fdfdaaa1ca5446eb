// Stand-in for the ProCamera2D camera plugin: keeps the camera targets, shake requests and
// numeric boundaries it is given; nothing moves or draws.
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        /// <summary>
        /// Duration is ignored: the target takes full influence at once, where the plugin eases it
        /// in over that time.
        /// </summary>
        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f,
            float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            var target = new CameraTarget {
                TargetTransform = targetTransform,
                TargetInfluenceH = targetInfluenceH,
                TargetInfluenceV = targetInfluenceV,
                TargetOffset = targetOffset
            };
            CameraTargets.Add(target);
            return target;
        }

        /// <summary>
        /// Likewise the targets go at once, not faded out over the duration.
        /// </summary>
        public void RemoveAllCameraTargets(float duration = 0f)
        {
            CameraTargets.Clear();
        }
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        private static ProCamera2DShake _instance;

        public static ProCamera2DShake Instance {
            get {
                if (_instance == null)
                    _instance = FindObjectOfType<ProCamera2DShake>();
                return _instance;
            }
        }

        /// <summary>Name of the last preset shaken with (nothing shakes).</summary>
        public string LastPreset;

        private void Awake()
        {
            _instance = this;
        }

        public void ShakeUsingPreset(string presetName)
        {
            LastPreset = presetName;
        }
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary;
        public float RightBoundary;
        public float TopBoundary;
        public float BottomBoundary;
    }
}
