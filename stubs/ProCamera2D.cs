// Replaces the ProCamera2D camera asset's ProCamera2D, kept small: each frame (in Update, as the
// stand-in has no LateUpdate) the camera eases toward the influence-weighted mean of its targets plus
// the offsets, on the followed axes, kept within an enabled ProCamera2DNumericBoundaries.
// Offsets are in world units here. Influences (ProCamera2DShake's) displace it for one frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public bool CenterTargetOnStart;
        public bool FollowHorizontal = true;
        public bool FollowVertical = true;
        public float OffsetX;
        public float OffsetY;
        public float HorizontalFollowSmoothness = 0.15f;
        public float VerticalFollowSmoothness = 0.15f;

        private class CameraTarget
        {
            public Transform TargetTransform;
            public float TargetInfluenceH;
            public float TargetInfluenceV;
            public float Duration;
            public Vector2 TargetOffset;
            public float elapsed;
        }

        private List<CameraTarget> cameraTargets = new List<CameraTarget>();
        private ProCamera2DNumericBoundaries theBoundaries;
        private bool firstFrame = true;
        private Vector3 pendingInfluence;
        private Vector3 appliedInfluence;

        void Start()
        {
            theBoundaries = FindObjectOfType<ProCamera2DNumericBoundaries>();
        }

        // The target's influence grows from 0 to its full value over duration seconds.
        public void AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            cameraTargets.Add(new CameraTarget
            {
                TargetTransform = targetTransform,
                TargetInfluenceH = targetInfluenceH,
                TargetInfluenceV = targetInfluenceV,
                Duration = duration,
                TargetOffset = targetOffset
            });
        }

        // Displaces the camera by influence for the next frame only.
        public void ApplyInfluence(Vector2 influence)
        {
            pendingInfluence += (Vector3)influence;
        }

        void Update()
        {
            float sumX = 0f, sumY = 0f, weightH = 0f, weightV = 0f;
            foreach (CameraTarget target in cameraTargets)
            {
                if (target.TargetTransform == null)
                {
                    continue;
                }
                target.elapsed += Time.deltaTime;
                float ramp = target.Duration > 0f ? Math.Min(1f, target.elapsed / target.Duration) : 1f;
                Vector3 targetPosition = target.TargetTransform.position;
                sumX += (targetPosition.x + target.TargetOffset.x) * target.TargetInfluenceH * ramp;
                sumY += (targetPosition.y + target.TargetOffset.y) * target.TargetInfluenceV * ramp;
                weightH += target.TargetInfluenceH * ramp;
                weightV += target.TargetInfluenceV * ramp;
            }

            bool snap = CenterTargetOnStart && firstFrame;
            firstFrame = false;
            bool bounded = theBoundaries != null && theBoundaries.enabled;

            Vector3 position = transform.position - appliedInfluence;
            if (FollowHorizontal && weightH > 0f)
            {
                position.x = Ease(position.x, sumX / weightH + OffsetX, HorizontalFollowSmoothness, snap);
                if (bounded)
                {
                    position.x = Math.Min(Math.Max(position.x, theBoundaries.LeftBoundary), theBoundaries.RightBoundary);
                }
            }
            if (FollowVertical && weightV > 0f)
            {
                position.y = Ease(position.y, sumY / weightV + OffsetY, VerticalFollowSmoothness, snap);
                if (bounded)
                {
                    position.y = Math.Max(position.y, theBoundaries.BottomBoundary);
                }
            }

            appliedInfluence = pendingInfluence;
            pendingInfluence = Vector3.zero;
            transform.position = position + appliedInfluence;
        }

        // Covers deltaTime / smoothness of the remaining distance this frame; 0 smoothness snaps.
        private float Ease(float from, float to, float smoothness, bool snap)
        {
            if (snap || smoothness <= 0f)
            {
                return to;
            }
            return from + (to - from) * Math.Min(1f, Time.deltaTime / smoothness);
        }
    }
}
