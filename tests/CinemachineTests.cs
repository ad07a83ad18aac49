/*
 * Exercises Cinemachine's geometry helpers and its timeline track with inputs whose results can be
 * worked by hand. Rect and quaternion helpers are checked against exact numbers. Camera rotations
 * are checked by round trips, where the computed rotation applied back must bring the forward
 * vector onto the target direction. The track mixer runs in a PlayableGraph whose exposed
 * references resolve from an in-memory table.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using Cinemachine.Timeline;
using Cinemachine.Utility;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

namespace Tests
{
    public class CinemachineTests
    {
        /// <summary>Resolver test double: a name → object table.</summary>
        private class Table : IExposedPropertyTable
        {
            /// <summary>
            /// Maps exposed-reference ids to scene objects for the graph's resolver.
            /// </summary>
            public readonly Dictionary<string, Object> refs = new Dictionary<string, Object>();
            /// <summary>
            /// When the id was never set or has been cleared, idValid is false and the result is
            /// null.
            /// </summary>
            public Object GetReferenceValue(string id, out bool idValid) { idValid = refs.TryGetValue(id, out var v); return v; }
            public void SetReferenceValue(string id, Object value) { refs[id] = value; }
            public void ClearReferenceValue(string id) { refs.Remove(id); }
        }

        [Fact]
        public void Inflated_MovesEachSideOutByDeltaKeepingTheCentre()
        {
            // Each side moves out by the delta: x 0 - 1 = -1, y 0 - 2 = -2, width 10 + 2·1 = 12,
            // height 4 + 2·2 = 8.
            var r = new Rect(0, 0, 10, 4).Inflated(new Vector2(1, 2));
            Assert.Equal(new[] { -1f, -2f, 12f, 8f }, new[] { r.x, r.y, r.width, r.height });
        }

        [Fact]
        public void Normalized_ScalesAllFourComponentsToUnitLength()
        {
            // The length is sqrt(1 + 4 + 4 + 16) = 5, so each component is divided by 5. The
            // comparison uses 5 decimal places.
            var q = new Quaternion(1, 2, 2, 4).Normalized();
            Assert.Equal(0.2f, q.x, 5); Assert.Equal(0.4f, q.y, 5); Assert.Equal(0.4f, q.z, 5); Assert.Equal(0.8f, q.w, 5);
        }

        /// <summary>
        /// The rows cover a general direction, a target straight along up, and a camera pitched to
        /// -90 so it looks along up.
        /// </summary>
        [Theory]
        [InlineData(10f, -2f, -1f, 0.5f)]
        [InlineData(10f, 0f, 1f, 0f)]
        [InlineData(-90f, 1f, 0.5f, 1f)]
        public void CameraRotationToTarget_AppliedBackAimsTheCameraAtTheTarget(float pitch, float x, float y, float z)
        {
            var orient = Quaternion.Euler(pitch, 30, 0);
            var dir = new Vector3(x, y, z);
            Vector2 rot = orient.GetCameraRotationToTarget(dir, Vector3.up);
            // The returned Vector2 must be exactly the rotation that ApplyCameraRotation turns
            // back into the target direction.
            GameRun.Near(dir.normalized, orient.ApplyCameraRotation(rot, Vector3.up) * Vector3.forward);
        }

        [Fact]
        public void CameraRotationToTarget_ZeroDirectionGivesNoRotation()
        {
            // A zero-length direction has no heading, and the result is the zero rotation.
            Assert.Equal(Vector2.zero, Quaternion.identity.GetCameraRotationToTarget(Vector3.zero, Vector3.up));
        }

        [Fact]
        public void ApplyCameraRotation_PitchesAboutOwnRightAndYawsAboutWorldUp()
        {
            var yawed = Quaternion.Euler(0, 90, 0);
            // Euler(0, 90, 0) faces +X. Adding 90 degrees of yaw about world up (the second
            // component) turns it to -Z.
            GameRun.Near(new Vector3(0, 0, -1), yawed.ApplyCameraRotation(new Vector2(0, 90), Vector3.up) * Vector3.forward);
            // The first component is pitch about the camera's own right axis, and -90 tips the
            // forward vector onto world up.
            var pitched = yawed.ApplyCameraRotation(new Vector2(-90, 0), Vector3.up);
            GameRun.Near(Vector3.up, pitched * Vector3.forward);
        }

        [Fact]
        public void SlerpWithReferenceUp_LerpsHeadingAndPitchWithoutRoll()
        {
            var a = Quaternion.Euler(30, 0, 0);
            // a is pitched 30 degrees down facing +Z, and b is pitched 30 degrees up and yawed 90
            // degrees.
            var b = Quaternion.Euler(-30, 90, 0);
            GameRun.Near(a * Vector3.forward, UnityQuaternionExtensions.SlerpWithReferenceUp(a, b, 0, Vector3.up) * Vector3.forward);
            GameRun.Near(b * Vector3.forward, UnityQuaternionExtensions.SlerpWithReferenceUp(a, b, 1, Vector3.up) * Vector3.forward);
            var mid = UnityQuaternionExtensions.SlerpWithReferenceUp(a, b, 0.5f, Vector3.up);
            // Halfway, the heading is 45 degrees and the pitch is the mean of 30 and -30, which is
            // 0.
            GameRun.Near(Quaternion.Euler(0, 45, 0) * Vector3.forward, mid * Vector3.forward);
            // A right vector with near-zero height means the blend added no roll.
            Assert.InRange((mid * Vector3.right).y, -1e-3f, 1e-3f);
        }

        [Fact]
        public void SlerpWithReferenceUp_FallsBackToSlerpWhenLookingAlongUp()
        {
            // Forward lies along the reference up here, so heading is undefined and the result
            // must equal a plain Slerp.
            var up = Quaternion.Euler(-90, 0, 0);
            var b = Quaternion.Euler(0, 60, 0);
            var expected = Quaternion.Slerp(up, b, 0.25f);
            Assert.True(expected == UnityQuaternionExtensions.SlerpWithReferenceUp(up, b, 0.25f, Vector3.up));
        }

        [Fact]
        public void CreateTrackMixer_LabelsClipsWithResolvedCamerasAndMakesOneInputPerClip()
        {
            // The three clips cover a name the table resolves, an unresolved name with a default
            // camera, and a name that resolves to nothing.
            EngineHost.Reset();
            var track = ScriptableObject.CreateInstance<CinemachineTrack>();
            var bound = track.CreateClip<CinemachineShot>();
            var byDefault = track.CreateClip<CinemachineShot>();
            var unresolved = track.CreateClip<CinemachineShot>();
            ((CinemachineShot)bound.asset).VirtualCamera.exposedName = "close";
            ((CinemachineShot)byDefault.asset).VirtualCamera.defaultValue =
                new GameObject("WideCam").AddComponent<CinemachineVirtualCamera>();
            ((CinemachineShot)unresolved.asset).VirtualCamera.exposedName = "missing";

            var table = new Table();
            table.SetReferenceValue("close", new GameObject("CloseCam").AddComponent<CinemachineVirtualCamera>());
            var graph = PlayableGraph.Create();
            // With the table as the graph's resolver, each shot's exposed VirtualCamera reference
            // is looked up through Table.
            graph.SetResolver(table);

            Playable mixer = track.CreateTrackMixer(graph, null, track.GetClips().Count());

            // Each clip is labelled with its resolved camera's GameObject name. The clip that
            // resolves to nothing keeps the label "CinemachineShot".
            Assert.Equal(new[] { "CloseCam", "WideCam", "CinemachineShot" }, track.GetClips().Select(c => c.displayName));
            // The mixer gets one input per clip, counting the unresolved one.
            Assert.Equal(3, mixer.GetInputCount());
        }
    }
}
