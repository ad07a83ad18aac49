/*
 * Runs the example's stand-alone tools and effects through GameRun and EngineHost and checks what
 * they leave behind. Screenshots are read back from disk with a small PNG header reader, and the
 * camera is checked after it follows the player, cycles through its settings and zooms. The
 * remaining tests cover the tap ripple and gem glow returning to the pool, the destructors, chroma
 * key switching and dev actions. Pooled finds pool children even while they are inactive, so
 * effects that have been returned can still be inspected.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CalsaLio.API;
using CalsaLio.API.Utils.Chromakey;
using H.Games.KeepJumping.Cameras;
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Effects;
using H.Games.KeepJumping.Levels;
using H.Games.KeepJumping.Player;
using H.Games.KeepJumping.Pool;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tools and effects that run on their own in the example's scenes: screenshots, the
    /// follow camera, the tap ripple, the gem glow, the destructors, chroma key and dev actions.
    /// </summary>
    public class ToolsTests
    {
        /// <summary>
        /// Chroma key switches materials to this shader, and the tests compare shader names against
        /// it.
        /// </summary>
        private const string SingleColorShader = "Dorrania/CalsaLio/SingleColor";

        /// <summary>Width and height from the PNG's IHDR chunk (big-endian, right after the signature).</summary>
        private static (int, int) PngSize(string file)
        {
            // Checks the PNG signature and that the first chunk is IHDR at offset 12, then reads
            // the width at 16 and the height at 20 as big-endian ints; for example, bytes 00 00 04
            // DA give 1242.
            var bytes = File.ReadAllBytes(file);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes.Take(4));
            Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(bytes, 12, 4));
            int Int(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
            return (Int(16), Int(20));
        }

        /// <summary>
        /// The true argument includes inactive children, which is how returned effects are found.
        /// </summary>
        private static T[] Pooled<T>() where T : Component => ObjectPool.Instance.GetComponentsInChildren<T>(true);

        // ---- screenshots ----

        [Fact]
        public void KeyK_ScreenShotSavesOnePngOfTheScreenSize()
        {
            GameRun.Start();
            // One K press, a second after start, writes exactly one Screenshot_*.png, sized to the
            // current screen.
            GameRun.Run("wait 1", "key K");

            var file = Assert.Single(Directory.GetFiles(GameRun.DataDir, "Screenshot_*.png"));
            Assert.Equal((Screen.width, Screen.height), PngSize(file));
        }

        [Fact]
        public void KeyK_ScreenshotMakerSavesEachStoreSizeAndNumbersEachSet()
        {
            GameRun.Start();
            // Two presses give two sets, numbered 01 and 02, of four store sizes each: eight PNGs.
            var output = GameRun.Run("wait 1", "key K", "key K");

            Assert.DoesNotContain("Exception", output);
            var folder = Path.Combine(GameRun.DataDir, "Screenshots");
            Assert.Equal(8, Directory.GetFiles(folder, "*.png").Length);
            foreach (var set in new[] { "01", "02" })
            {
                Assert.Equal((1242, 2208), PngSize(Path.Combine(folder, $"Screen_GP_{set}.png")));
                Assert.Equal((1242, 2208), PngSize(Path.Combine(folder, $"Screen_iPhone_{set}.png")));
                Assert.Equal((2048, 2732), PngSize(Path.Combine(folder, $"Screen_iPad_{set}.png")));
                Assert.Equal((1125, 2436), PngSize(Path.Combine(folder, $"Screen_iPhoneX_{set}.png")));
            }
            // Both framework canvases were found and are back to overlay after the captures.
            var windows = UnityEngine.Object.FindObjectsOfType<Canvas>().Single(c => c.name == "WindowCanvas");
            Assert.Equal(RenderMode.ScreenSpaceOverlay, windows.renderMode);
            // Sized last for the iPhoneX set: 1080 high, width in the 1125:2436 ratio.
            Assert.Equal(new Vector2(1125f * 1080f / 2436f, 1080f), windows.GetComponent<RectTransform>().sizeDelta);
        }

        // ---- camera ----

        [Fact]
        public void CameraFollowBehaviour_SnapsToItsTargetThenFollowsIt()
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            var camera = Camera.main.transform;
            var player = GameMaster.Player.transform;

            // SetTarget snaps the camera straight to the target plus (-8, 12, -8), with no lag.
            CameraFollowBehaviour.Instance.SetTarget(player);
            GameRun.Near(player.position + new Vector3(-8f, 12f, -8f), camera.position);

            GameRun.Run("tap", "wait 1.5");
            Assert.True(player.position.z > 1f);
            // While the player walks, the camera trails on z, at most player z - 8 but already
            // past -7.9, while x stays at -8.
            Assert.InRange(camera.position.z, -7.9f, player.position.z - 8f);
            Assert.Equal(-8f, camera.position.x, 3);
        }

        [Theory]
        [InlineData("Plus")]
        [InlineData("Minus")]
        public void CameraKeys_CycleTheSettingsAndWrapAround(string key)
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            var camera = Camera.main.transform;
            var player = GameMaster.Player.transform;
            CameraFollowBehaviour.Instance.SetTarget(player);

            // Either key moves to the other setting, (-6, 14, -6) at pitch 45; a second press of
            // the same key returns to the first, so both directions wrap over the two settings.
            GameRun.Run("key " + key, "wait 3");
            GameRun.Near(player.position + new Vector3(-6f, 14f, -6f), camera.position);
            GameRun.Near(new Vector3(45f, 45f, 0f), camera.eulerAngles);

            GameRun.Run("key " + key, "wait 3");
            GameRun.Near(player.position + new Vector3(-8f, 12f, -8f), camera.position);
            GameRun.Near(new Vector3(35f, 45f, 0f), camera.eulerAngles);
        }

        [Fact]
        public void CameraZoom_TweensTheCamerasSize()
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            var follow = CameraFollowBehaviour.Instance;
            var camera = Camera.main;

            // ZoomIn reaches 4.25 within half a second.
            follow.ZoomIn();
            EngineHost.Step(0.5f);
            Assert.Equal(4.25f, camera.orthographicSize, 3);

            // Back to the base size, which the camera's live virtual camera also holds.
            follow.ResetZoom();
            EngineHost.Step(0.5f);
            Assert.Equal(5f, camera.orthographicSize, 3);

            // ZoomOut is slower: it is still between 5 and 5.25 after one second and reaches 5.25
            // after two.
            follow.ZoomOut();
            EngineHost.Step(1f);
            Assert.InRange(camera.orthographicSize, 5.01f, 5.24f);
            EngineHost.Step(1f);
            Assert.Equal(5.25f, camera.orthographicSize, 3);
        }

        // ---- effects ----

        [Fact]
        public void TapEffect_GrowsAndFadesThenReturnsToThePool()
        {
            GameRun.Start();
            GameRun.Run("wait 1", "tap", "wait 0.1");
            // After a tap the ripples are active, growing within scale 0.5 to 6, and partly faded.
            var ripples = Pooled<TapEffect>();
            Assert.NotEmpty(ripples);
            Assert.All(ripples, r =>
            {
                Assert.True(r.gameObject.activeSelf);
                Assert.InRange(r.transform.localScale.x, 0.5f, 6f);
                Assert.InRange(r.GetComponentInChildren<Image>().color.a, 0.01f, 1f);
            });

            // A second later they are back in the pool, inactive, at their end scale of 5 and
            // fully transparent.
            GameRun.Run("wait 1");
            Assert.All(ripples, r =>
            {
                Assert.False(r.gameObject.activeSelf);
                Assert.Equal(5f, r.transform.localScale.x, 3);
                Assert.Equal(0f, r.GetComponentInChildren<Image>(true).color.a, 3);
            });

            // A tap at the tutorial's gap takes a ripple from the pool, opaque again and from scale zero.
            GameRun.Run("wait 2", "tap");
            Assert.Equal(ripples.Length, Pooled<TapEffect>().Length);
            var reused = Assert.Single(ripples, r => r.gameObject.activeSelf);
            Assert.True(reused.transform.localScale.x < 1f);
            Assert.True(reused.GetComponentInChildren<Image>().color.a > 0.5f);
        }

        [Fact]
        public void GlowEffect_ShowsWithTheGemAndShrinksAwayWhenTheGemIsPassed()
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            // Reads the generator's private gemPrefab by reflection so a gem can be spawned from
            // the pool directly.
            var prefab = (Gem)typeof(LevelGenerator).GetField("gemPrefab", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameMaster.LevelGenerator);
            Gem gem = null;
            // Enabling the glow keeps it on: no refused deactivation is logged.
            Assert.DoesNotContain("[Error]", GameRun.Capture(() => gem = ObjectPool.Instance.Spawn<Gem>(prefab.gameObject)));
            // Placed behind the start, so the player's first step has already passed it.
            gem.transform.position = new Vector3(-5f, 0f, -5f);
            var glow = gem.GetComponentInChildren<GlowEffect>(true);
            Assert.True(glow.gameObject.activeSelf);
            Assert.Equal(1f, glow.transform.localScale.x, 3);

            // The player's first step passes the gem; after its delay the glow shrinks.
            GameRun.Run("tap", "wait 1.35");
            Assert.True(glow.gameObject.activeSelf);
            Assert.InRange(glow.transform.localScale.x, 0.05f, 0.95f);

            // Once the shrink ends the glow is deactivated, and its scale is put back to 1 for the
            // next use.
            GameRun.Run("wait 0.5");
            Assert.False(glow.gameObject.activeSelf);
            Assert.Equal(1f, glow.transform.localScale.x, 3);
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(false, true)]
        [InlineData(true, false)]
        [InlineData(true, true)]
        public void Destructors_RemoveTheirObjectOnceItStops(bool particles, bool onlyDeactivate)
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            var go = new GameObject("Effect");
            // Four cases: a particle or an animation destructor, each either deactivating or
            // destroying its object.
            if (particles)
            {
                // The parent stops first; its child keeps it alive.
                var child = new GameObject("Sparks");
                child.transform.SetParent(go.transform, false);
                child.AddComponent<ParticleSystem>().duration = 2f;
                Example.Scenes.Set(go.AddComponent<ParticleDestructor>(), "OnlyDeactivate", onlyDeactivate);
                // The parent's own system runs 0.5 s and the child's 2 s, so at 1.5 s only the
                // child is still playing.
                go.GetComponent<ParticleSystem>().duration = 0.5f;
            }
            else
            {
                Example.Scenes.Set(go.AddComponent<AnimationDestructor>(), "OnlyDeactivate", onlyDeactivate);
                var animation = go.GetComponent<Animation>();
                // A 2 s clip, so the object is still active at 1.5 s and has been removed by 3 s.
                animation.clip = new AnimationClip { name = "Burst", length = 2f };
                animation.Play();
            }

            GameRun.Run("wait 1.5");
            Assert.True(go != null && go.activeSelf);

            GameRun.Run("wait 1.5");
            // After removal the object is either inactive, or destroyed, in which case Unity's
            // overloaded == compares it equal to null.
            if (onlyDeactivate) Assert.True(go != null && !go.activeSelf);
            else Assert.True(go == null);
        }

        // ---- chroma key ----

        [Fact]
        public void DevChromakey_SwitchesTheCameraBackgroundAndPlatformsToTheKeyColour()
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            var camera = Camera.main;
            var original = camera.backgroundColor;
            var cubes = UnityEngine.Object.FindObjectsOfType<ChromakeyRenderer>().Select(c => c.GetComponent<Renderer>().material).ToList();
            Assert.NotEmpty(cubes);

            // The toggle logs its new state, sets the camera background to green, and gives every
            // chroma key renderer's material the single-colour shader with _SingleColor set to
            // green.
            var output = GameRun.Run("dev Chromakey", "state");
            Assert.Contains("[ChromakeyModel] Chromakey on", output);
            Assert.Contains("camera background " + Color.green, output);
            Assert.True(HApi.IsChromakeyEnabled());
            Assert.All(cubes, m =>
            {
                Assert.Equal(SingleColorShader, m.shader.name);
                Assert.Equal(Color.green, m.GetColor("_SingleColor"));
            });

            // A second toggle restores the camera's previous background and takes the shader off
            // the materials.
            GameRun.Run("dev Chromakey");
            Assert.Equal(original, camera.backgroundColor);
            Assert.All(cubes, m => Assert.NotEqual(SingleColorShader, m.shader.name));
        }

        [Fact]
        public void Chromakey_PlatformsEnabledWhileItIsOnTakeTheKeyColour()
        {
            GameRun.Start();
            GameRun.Run("wait 1", "dev Chromakey");
            var before = UnityEngine.Object.FindObjectsOfType<ChromakeyRenderer>();

            // Platforms spawned while chroma key is on also get the key shader.
            GameRun.Run("tap", "wait 3");
            var spawned = UnityEngine.Object.FindObjectsOfType<ChromakeyRenderer>().Except(before).ToList();
            Assert.NotEmpty(spawned);
            Assert.All(spawned, c => Assert.Equal(SingleColorShader, c.GetComponent<Renderer>().material.shader.name));
        }

        [Theory]
        [InlineData(typeof(ChromakeyCamera), "Can't find any Camera")]
        [InlineData(typeof(ChromakeyRenderer), "Can't find any Renderer")]
        public void ChromakeyComponent_WithoutItsTargetLogsAndIgnoresSwitches(Type type, string error)
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            // A component added to an object without a Camera or Renderer logs the error when
            // added, and later toggles raise no exception.
            Assert.Contains(error, GameRun.Capture(() => new GameObject("Bare").AddComponent(type)));

            var output = GameRun.Run("dev Chromakey", "dev Chromakey");
            Assert.DoesNotContain("Exception", output);
        }

        // ---- dev actions ----

        [Fact]
        public void DevActions_RunByNameTheLatestAddedAndStopOnceRemoved()
        {
            GameRun.Start();
            int runs = 0;
            // Adding a second action under the same name replaces the first, so only the +10
            // action runs.
            HApi.AddCustomDevAction("Ping", () => runs += 1);
            HApi.AddCustomDevAction("Ping", () => runs += 10);

            Assert.Contains("Running dev action 'Ping'", GameRun.Run("dev Ping"));
            Assert.Equal(10, runs);

            // After removal the name is reported as unknown and the action no longer runs.
            HApi.RemoveCustomDevAction("Ping");
            Assert.Contains("no developer action Ping", GameRun.Run("dev Ping"));
            Assert.Equal(10, runs);
        }
    }
}
