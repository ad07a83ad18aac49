// Stand-in for Cinemachine 2.x (virtual cameras, brain, timeline shot and mixer, vector helpers).
using System;
using UnityEngine;
using UnityEngine.Playables;

namespace Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        public float FieldOfView;
        public float OrthographicSize;

        public static LensSettings Default => new LensSettings { FieldOfView = 40f, OrthographicSize = 10f };
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        [SerializeField] public int m_Priority = 10;
        public string Name => name;
        public int Priority { get => m_Priority; set => m_Priority = value; }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        /// <summary>A field, so its members can be written in place.</summary>
        public LensSettings m_Lens = LensSettings.Default;
    }

    /// <summary>Each frame applies the lens of the live virtual camera (active, highest priority) to its Camera.</summary>
    public class CinemachineBrain : MonoBehaviour
    {
        private void Update()
        {
            CinemachineVirtualCameraBase best = null;
            foreach (var v in FindObjectsOfType<CinemachineVirtualCameraBase>())
                if (v.enabled && (best == null || v.Priority > best.Priority)) best = v;
            var cam = GetComponent<Camera>();
            if (cam != null && best is CinemachineVirtualCamera vcam)
            {
                cam.fieldOfView = vcam.m_Lens.FieldOfView;
                cam.orthographicSize = vcam.m_Lens.OrthographicSize;
            }
        }
    }
}

namespace Cinemachine.Timeline
{
    /// <summary>A timeline clip asset naming the virtual camera it shows.</summary>
    public class CinemachineShot : ScriptableObject
    {
        public ExposedReference<CinemachineVirtualCameraBase> VirtualCamera;
    }

    /// <summary>The track mixer; no timeline is evaluated here, so it blends nothing.</summary>
    public class CinemachineMixer : PlayableBehaviour { }
}

namespace Cinemachine.Utility
{
    public static class UnityVectorExtensions
    {
        public const float Epsilon = 0.0001f;

        /// <summary>v minus its part along n (n is a unit vector).</summary>
        public static Vector3 ProjectOntoPlane(this Vector3 v, Vector3 n) => v - Vector3.Dot(v, n) * n;

        public static bool AlmostZero(this Vector3 v) => v.sqrMagnitude < Epsilon * Epsilon;

        /// <summary>Degrees from one vector to the other, negative when turning clockwise about refNormal.</summary>
        public static float SignedAngle(this Vector3 from, Vector3 to, Vector3 refNormal)
        {
            float angle = Vector3.Angle(from, to);
            return Vector3.Dot(refNormal, Vector3.Cross(from, to)) < 0 ? -angle : angle;
        }
    }
}
