/*
 * Drives the DeviseDisplay samples on EngineHost's stepped clock and checks their motion at fixed
 * times: Basics moves two cubes back and forth by the same offset, and Sequences runs its steps in
 * order before yoyoing. A further test reads DeviceDisplay.ScaleFactor with the platform set to
 * Android.
 */
using DeviseDisplay;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SamplesTests
    {
        [Fact]
        public void Basics_BothCubesYoyoForeverByTheRelativeOffset()
        {
            EngineHost.Reset();
            var basics = new GameObject("Basics").AddComponent<Basics>();
            basics.cubeA = new GameObject("CubeA").transform;
            basics.cubeB = new GameObject("CubeB").transform;
            // CubeB starts away from the origin, so matching it to start + (-2, 2, 0) shows the
            // motion is applied relative to the start position.
            basics.cubeB.position = new Vector3(1, 0, 5);

            EngineHost.Step(0.5f);
            EngineHost.Step(0.5f);
            GameRun.Near(new Vector3(-2, 2, 0), basics.cubeA.position);
            GameRun.Near(new Vector3(-1, 2, 5), basics.cubeB.position);

            // Legs take 1 s each: at 2 s both cubes are back at their starts, and at 13 s, an odd
            // count, cubeA is at the far point again.
            EngineHost.RunFor(1f, 0.5f);
            GameRun.Near(Vector3.zero, basics.cubeA.position);
            GameRun.Near(new Vector3(1, 0, 5), basics.cubeB.position);

            EngineHost.RunFor(11f, 0.5f);
            GameRun.Near(new Vector3(-2, 2, 0), basics.cubeA.position);
        }

        [Fact]
        public void Sequences_RunsStepsInOrderWithOverlappingXMoveAndYoyosFourTimes()
        {
            EngineHost.Reset();
            var sample = new GameObject("Sequences").AddComponent<Sequences>();
            var t = sample.target = new GameObject("Target").transform;
            t.position = new Vector3(1, 0, 0);

            // At 1 s the y move has finished while x is still between its ends, so the x move
            // overlaps the steps after it.
            EngineHost.RunFor(1f, 0.5f);
            Assert.Equal(2f, t.position.y, 3);
            Assert.Equal(1f, t.localScale.y, 3);
            Assert.InRange(t.position.x, 1.01f, 4.99f);

            EngineHost.RunFor(1f, 0.5f);
            // At 2 s x has reached 5, the scale has reached 0.2 and the yaw is 135; the next legs
            // return to the start, go out and come back.
            GameRun.Near(new Vector3(5, 2, 0), t.position);
            Assert.Equal(0.2f, t.localScale.y, 3);
            GameRun.Near(Quaternion.Euler(0, 135, 0) * Vector3.forward, t.rotation * Vector3.forward);

            EngineHost.RunFor(2f, 0.5f);
            GameRun.Near(new Vector3(1, 0, 0), t.position);
            Assert.Equal(1f, t.localScale.y, 3);

            EngineHost.RunFor(2f, 0.5f);
            GameRun.Near(new Vector3(5, 2, 0), t.position);
            EngineHost.RunFor(2f, 0.5f);
            GameRun.Near(new Vector3(1, 0, 0), t.position);
            // The four yoyo legs end at 8 s, so at 10 s the target is still at its start.
            EngineHost.RunFor(2f, 0.5f);
            GameRun.Near(new Vector3(1, 0, 0), t.position);
        }

        [Fact]
        public void ScaleFactor_IsTheAndroidDisplayDensity()
        {
            // Android is set before reading ScaleFactor, which is expected to report a density of
            // 2.
            EngineHost.Platform = RuntimePlatform.Android;
            Assert.Equal(2f, DeviceDisplay.ScaleFactor);
        }
    }
}
