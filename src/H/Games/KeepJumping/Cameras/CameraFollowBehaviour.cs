/*
 * Follows a target transform at an offset taken from the current position/rotation preset, easing
 * toward it every frame. The plus and minus keys cycle through the presets, wrapping at either
 * end, and tween the rotation to the chosen one. TurnCamera mirrors the preset's X offset and adds
 * a quarter turn to its rotation. SetTarget snaps the camera into place and resets this Camera's
 * orthographic size, so it relies on Awake having read the base size. The public zoom methods
 * tween every camera in camers instead.
 */
using DG.Tweening;
using H.Games.KeepJumping.Enums;
using H.Games.KeepJumping.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace H.Games.KeepJumping.Cameras
{
    public class CameraFollowBehaviour : KeepJumpingSingleton<CameraFollowBehaviour>
    {
        // Pozycja i rotacja kamery dostepna od razu.
        [SerializeField] private List<CameraSettings> cameraSettings;
        /// <summary>
        /// Read once in Awake. The autopilot zooms and RestartZoom return to this value.
        /// </summary>
        private float baseOrthographicSize;

        private int cameraSettingIndex;

        [Header("Camera References")]
        [SerializeField] private List<Camera> camers;
        private Camera myCamera;
        private Transform target;

        // Tween zooming
        [SerializeField] private Tween zoomingTween;

        // Serializowane rzeczy (do zmiany w runtime).
        [SerializeField] private float autoPilotZoomIn = 0.6f;
        [SerializeField] private float followSpeed = 2.5f;
        [SerializeField] private float zoomingTime = 0.5f;
        [SerializeField] private float zoomOutFactor = 0.25f;

        /// <summary>
        /// CameraSettings is a class, so this returns the list entry itself. Changes made by
        /// TurnCamera stay in that preset and reappear when cycling back to it.
        /// </summary>
        private CameraSettings currentCameraSettings => cameraSettings[cameraSettingIndex];

        [System.Serializable]
        private class CameraSettings
        {
            public Vector3 CameraPosition;
            public Vector3 CameraRotation;
        }

        private void Awake()
        {
            myCamera = GetComponent<Camera>();
            baseOrthographicSize = myCamera.orthographicSize;
        }

        public void SetTarget(Transform target)
        {
            this.target = target;
            // The target must be assigned first, because the offset is added to its position.
            transform.position = CalculateTargetPosition();
            SetTransformRotation();
            RestartZoom();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Plus) || Input.GetKeyDown(KeyCode.KeypadPlus))
                NextCameraSetting();

            if (Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.Minus))
                PreviousCameraSetting();

            FollowTarget();
        }

        private void FollowTarget()
        {
            if (target == null)
                return;

            var targetPosition = CalculateTargetPosition();
            // Lerp clamps t to 1, so each frame covers deltaTime*followSpeed of the remaining gap.
            // At 60 fps with 2.5 that is about 4%, so the camera approaches the target without
            // ever landing on it exactly.
            transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * followSpeed);
        }

        private void NextCameraSetting()
        {
            // With 3 presets, index 2 wraps to 0.
            if (cameraSettingIndex == cameraSettings.Count - 1)
            {
                cameraSettingIndex = 0;
                SetTransformRotation();
                return;
            }

            cameraSettingIndex++;
            SetTransformRotation();
        }

        private void PreviousCameraSetting()
        {
            if (cameraSettingIndex == 0)
            {
                cameraSettingIndex = cameraSettings.Count - 1;
                SetTransformRotation();
                return;
            }

            cameraSettingIndex--;
            SetTransformRotation();
        }

        private void SetTransformRotation()
        {
            // The preset's Euler angles are absolute targets, reached over half a second.
            transform.DORotate(currentCameraSettings.CameraRotation, 0.5f);
        }

        /// <summary>
        /// Turns the camera on a {direction}.
        /// </summary>
        public void TurnCamera(MovementDirection direction)
        {
            // An offset of (3,2,-5) becomes (-3,2,-5). A turn to the right subtracts 90 from the
            // preset's Y rotation, and any other direction adds 90.
            currentCameraSettings.CameraPosition.x *= -1;
            currentCameraSettings.CameraRotation.y += direction == MovementDirection.Right ? -90 : 90;
            SetTransformRotation();
        }

        private Vector3 CalculateTargetPosition()
        {
            return target.position + currentCameraSettings.CameraPosition;
        }

        private void OnAutoPilotStart()
        {
            BreakZooming();
            // With a base size of 5 and autoPilotZoomIn 0.6, this tweens to 3.
            zoomingTween = myCamera.DOOrthoSize(baseOrthographicSize * autoPilotZoomIn, zoomingTime);
        }

        private void OnAutoPilotEnd()
        {
            BreakZooming();
            zoomingTween = myCamera.DOOrthoSize(baseOrthographicSize, zoomingTime);
        }

        private void RestartZoom()
        {
            BreakZooming();
            myCamera.orthographicSize = baseOrthographicSize;
        }

        private void BreakZooming()
        {
            if (zoomingTween != null)
            {
                zoomingTween.Kill();
                // Clearing the field keeps a later call from killing a tween that has already been
                // killed.
                zoomingTween = null;
            }
        }

        public void ZoomOut()
        {
            // Zooming out is skipped once this camera is at least half a unit above its base size.
            // The tweens below, however, act on the camers list.
            if (myCamera.orthographicSize >= baseOrthographicSize + 0.5f)
            {
                return;
            }

            for (int i = 0; i < camers.Count; i++)
            {
                camers[i].DOKill(true);
                // DOKill(true) first completes any pending tweens. The relative tween then adds
                // zoomOutFactor to their final sizes, so repeated calls add up.
                camers[i].DOOrthoSize(zoomOutFactor, 2f).SetRelative();
            }
        }

        public void ZoomIn(float time = 0.5f)
        {
            for (int i = 0; i < camers.Count; i++)
            {
                // DOKill(false) stops a tween where it is, so the 0.75 reduction is measured from
                // the size partway through.
                camers[i].DOKill(false);
                camers[i].DOOrthoSize(-0.75f, time).SetRelative().SetEase(Ease.OutCubic).SetUpdate(true);
            }
        }

        public void ResetZoom(float time = 0.5f)
        {
            for (int i = 0; i < camers.Count; i++)
            {
                camers[i].DOKill(false);
                // The target is an absolute size of 5, whatever baseOrthographicSize is, and the
                // tween ignores time scale.
                camers[i].DOOrthoSize(5f, time).SetEase(Ease.InOutExpo).SetUpdate(true);
            }
        }
    }
}
