/*
 * Checks the gameplay data helpers that depend on randomness or cycling: weighted platform
 * lengths, sound clip order, and the object pool's reuse. Random tests fix the seed through
 * EngineHost.SetSeed so they repeat, or loop over many seeds where the result must not depend on
 * the draw. SoundData's private clips and poolType fields are set by reflection, so the tests
 * depend on those field names.
 */
using System.Collections.Generic;
using H.Games.KeepJumping.Configs;
using H.Games.KeepJumping.Pool;
using H.Games.KeepJumping.Sound;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameplayDataTests
    {
        /// <summary>Counts the pool's Refresh calls.</summary>
        private class Refreshable : MonoBehaviour, IPoolObject
        {
            /// <summary>
            /// Counts how many times the pool called Refresh, which tells the test whether a spawn
            /// refreshed the object.
            /// </summary>
            public int refreshed;
            public void Refresh() { refreshed++; }
        }

        /// <summary>
        /// Reads the arguments as length, weight pairs, so an odd count throws on the missing
        /// weight. Lengths are truncated to int.
        /// </summary>
        private static DifficultyLevels Level(params float[] lengthWeightPairs)
        {
            var level = new DifficultyLevels();
            for (int i = 0; i < lengthWeightPairs.Length; i += 2)
                level.PlatformList.Add(new PlatformConfig { Length = (int)lengthWeightPairs[i], Weight = lengthWeightPairs[i + 1] });
            return level;
        }

        /// <summary>
        /// Each row gives weight only to the expected length, once in the first slot and once in
        /// the second.
        /// </summary>
        [Theory]
        [InlineData(3, 7f, 3, 5, 0f)]
        [InlineData(5, 0f, 3, 5, 2f)]
        public void GetNextPlatformLength_NeverPicksZeroWeightEntries(int expected, float w1, int l1, int l2, float w2)
        {
            var level = Level(l1, w1, l2, w2);
            for (int seed = 0; seed < 30; seed++)
            {
                EngineHost.SetSeed(seed);
                Assert.Equal(expected, level.GetNextPlatformLength());
            }
        }

        [Fact]
        public void GetNextPlatformLength_FollowsTheWeights()
        {
            EngineHost.SetSeed(3);
            var level = Level(2, 1f, 4, 1f, 6, 2f);
            var counts = new Dictionary<int, int> { { 2, 0 }, { 4, 0 }, { 6, 0 } };
            // The weights 1, 1 and 2 total 4, so 4000 draws should give about 1000, 1000 and 2000.
            // The windows allow ±150 around each.
            for (int i = 0; i < 4000; i++) counts[level.GetNextPlatformLength()]++;
            Assert.InRange(counts[2], 850, 1150);
            Assert.InRange(counts[4], 850, 1150);
            Assert.InRange(counts[6], 1850, 2150);
        }

        [Fact]
        public void GetNextPlatformLength_AllZeroWeightsGiveTheLastEntry()
        {
            // With every weight zero, the pick falls through to the last entry, 8, without needing
            // a seed.
            Assert.Equal(8, Level(3, 0f, 8, 0f).GetNextPlatformLength());
        }

        private static SoundData Sound(PoolType poolType, int clipCount)
        {
            var data = new SoundData();
            var clips = new List<AudioClip>();
            for (int i = 0; i < clipCount; i++) clips.Add(new AudioClip { name = "clip" + i });
            typeof(SoundData).GetField("clips", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(data, clips);
            typeof(SoundData).GetField("poolType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(data, poolType);
            return data;
        }

        [Fact]
        public void OrderedSound_CyclesFromTheFirstClip()
        {
            var sound = Sound(PoolType.Ordered, 3);
            var names = new List<string>();
            for (int i = 0; i < 5; i++) names.Add(sound.GetNextClip().name);
            // Ordered play starts at clip0 and wraps after clip2.
            Assert.Equal(new[] { "clip0", "clip1", "clip2", "clip0", "clip1" }, names);
        }

        [Theory]
        [InlineData(2)]
        [InlineData(5)]
        public void RandomSound_NeverRepeatsAClipTwiceInARowAndReachesEveryClip(int count)
        {
            EngineHost.SetSeed(11);
            var sound = Sound(PoolType.Random, count);
            var seen = new HashSet<string>();
            string last = null;
            for (int i = 0; i < 100; i++)
            {
                string name = sound.GetNextClip().name;
                Assert.NotEqual(last, name);
                seen.Add(last = name);
            }
            Assert.Equal(count, seen.Count);
        }

        [Theory]
        [InlineData(PoolType.Ordered)]
        [InlineData(PoolType.Random)]
        public void Sound_WithoutClipsGivesNull(PoolType poolType)
        {
            // Neither pool type throws on an empty clip list. Both return null.
            Assert.Null(Sound(poolType, 0).GetNextClip());
        }

        [Fact]
        public void ObjectPool_HandsADespawnedObjectOutAgainAndRefreshesOnEverySpawn()
        {
            EngineHost.Reset();
            var pool = new GameObject("Pool").AddComponent<ObjectPool>();
            var prefab = EngineHost.CreatePrefab("Gem");
            prefab.AddComponent<Refreshable>();

            var first = pool.Spawn<Refreshable>(prefab);
            // A spawn with no free object instantiates the prefab and parents it under the pool,
            // and Refresh runs once.
            Assert.Equal("Gem(Clone)", first.name);
            Assert.Same(pool.transform, first.transform.parent);
            Assert.Equal(1, first.refreshed);

            pool.Despawn(first.gameObject);
            Assert.False(first.gameObject.activeSelf);
            // The despawned, inactive object is handed out again, reactivated, and refreshed a
            // second time.
            var again = pool.Spawn<Refreshable>(prefab);
            Assert.Same(first, again);
            Assert.True(again.gameObject.activeSelf);
            Assert.Equal(2, again.refreshed);

            // The only pooled object is active again, so this spawn must create a new one.
            var fresh = pool.Spawn<GameObject>(prefab);
            Assert.NotSame(first.gameObject, fresh);
        }

        [Fact]
        public void ObjectPool_SpawnLogsAnErrorWhenTheComponentIsMissing()
        {
            EngineHost.Reset();
            var pool = new GameObject("Pool").AddComponent<ObjectPool>();
            // The prefab has no Camera, so Spawn returns null. The text returned by
            // GameRun.Capture must contain the error.
            string log = GameRun.Capture(() => Assert.Null(pool.Spawn<Camera>(EngineHost.CreatePrefab("Plain"))));
            Assert.Contains("[Error] Can't find component", log);
        }
    }
}
