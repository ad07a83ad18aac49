/*
 * Controls the virtual camera on this object. It turns the object a quarter turn about Y with a
 * tween that ignores time scale, and it widens or resets the lens field of view.
 */
using Cinemachine;
using DG.Tweening;
using H.Games.KeepJumping.Enums;
using H.Games.KeepJumping.Utilities;
using UnityEngine;

namespace H.Games.KeepJumping.Cameras
{
    public class CameraFollow : KeepJumpingSingleton<CameraFollow>
    {
        private const int MAX_FOV = 110;
        private const int MIN_FOV = 90;

        private CinemachineVirtualCamera cvc;

        private float defaultFoV;

        private void Awake()
        {
            cvc = GetComponent<CinemachineVirtualCamera>();
            defaultFoV = cvc.m_Lens.FieldOfView;
        }

        public void ChangeCameraRotation(MovementDirection direction)
        {
            // Completing any running turn first lets the relative rotation start from a whole
            // 90-degree step.
            transform.DOKill(true);
            transform.DORotate((direction == MovementDirection.Right ? -1 : 1) * new Vector3(0, 90, 0), 0.3f).SetRelative().SetUpdate(true);
        }

        public void ZoomOut(float factor)
        {
            // From 90 with a factor of 0.2 this gives 108. Calling it again gives 129.6, which the
            // clamp cuts to 110.
            float fov = cvc.m_Lens.FieldOfView * (1 + factor);
            cvc.m_Lens.FieldOfView = Mathf.Clamp(fov, MIN_FOV, MAX_FOV);
        }

        public void ResetZoom(float resetFactor)
        {
            // The result is not clamped, so resetFactor scales the field of view read in Awake
            // directly.
            cvc.m_Lens.FieldOfView = defaultFoV * resetFactor;
        }
    }
}
