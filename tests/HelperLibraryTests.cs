/*
 * Checks the project's collection, GameObject, range, random and layer helpers. This file imports
 * no System.Linq, so Count, Any, All and FirstOrDefault with predicates bind to the imported
 * KeepJumping extensions, which treat a null predicate as matching nothing. The random helpers are
 * checked with fixed seeds, and the range tests check that both ends can be drawn.
 */
using System.Collections.Generic;
using H.Games.KeepJumping.Enums;
using H.Games.KeepJumping.Extensions;
using H.Games.KeepJumping.Utilities;
using H.Games.KeepJumping.Utilities.MinMaxRange;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HelperLibraryTests
    {
        /// <summary>
        /// An empty behaviour, used only to hold a component whose destruction can be observed.
        /// </summary>
        private class Probe : MonoBehaviour { }

        [Fact]
        public void ListHelpers_NullPredicateMatchesNothing_EmptyListIsVacuouslyAll_AddUniqueSkipsDuplicates()
        {
            var list = new List<int> { 1, 2, 3, 4 };
            Assert.Equal(2, list.Count(i => i % 2 == 0));
            Assert.True(list.Any(i => i == 3));
            Assert.False(list.All(i => i < 4));
            Assert.Equal(3, list.FirstOrDefault(i => i > 2));
            // A null predicate gives 0 from Count and false from both All and Any, instead of
            // throwing.
            Assert.Equal(0, list.Count(null));
            Assert.False(list.All(null));
            Assert.False(list.Any(null));

            var empty = new List<int>();
            // All on an empty list is vacuously true, while Any is false.
            Assert.True(empty.All(i => false));
            Assert.False(empty.Any(i => true));
            Assert.Equal(0, empty.FirstOrDefault());

            // AddUnique returns the list so calls chain, and the second "x" is skipped.
            var unique = new List<string> { "x" }.AddUnique("x").AddUnique("y");
            Assert.Equal(new[] { "x", "y" }, unique);
        }

        [Fact]
        public void DictionaryQueries_NullPredicateMatchesNothing_EmptyDictionaryIsVacuouslyAll()
        {
            var dict = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };
            Assert.Equal(1, dict.Count(kv => kv.Value > 1));
            Assert.True(dict.Any(kv => kv.Key == "b"));
            Assert.False(dict.All(kv => kv.Value > 1));
            Assert.Equal("b", dict.FirstOrDefault(kv => kv.Value == 2).Key);
            Assert.Equal(0, dict.Count(null));
            Assert.False(dict.All(null));
            Assert.False(dict.Any(null));

            var empty = new Dictionary<string, int>();
            Assert.True(empty.All(kv => false));
            Assert.False(empty.Any(kv => true));
            // An empty dictionary's FirstOrDefault is the default pair, whose string key is null.
            Assert.Null(empty.FirstOrDefault().Key);
        }

        [Fact]
        public void ToStringFull_FormatsNullEmptyAndFilledCollections()
        {
            Assert.Equal("null", ((List<int>)null).ToStringFull());
            Assert.Equal("[]", new List<int>().ToStringFull());
            // Elements are joined with ", " inside "[ " and " ]". An empty list gives "[]" and a
            // null list gives "null".
            Assert.Equal("[ 1, 2 ]", new List<int> { 1, 2 }.ToStringFull());
            Assert.Equal("null", ((Dictionary<string, int>)null).ToStringFull());
            Assert.Equal("{}", new Dictionary<string, int>().ToStringFull());
            // Entries render as key=value inside "{ " and " }", and an empty dictionary gives
            // "{}".
            Assert.Equal("{ a=1, b=2 }", new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }.ToStringFull());
        }

        [Fact]
        public void ActivateDeactivate_FlipStateAndIgnoreNullOrDestroyedObjects()
        {
            EngineHost.Reset();
            var go = new GameObject("Target");
            go.Deactivate();
            Assert.False(go.activeSelf);
            go.ChangeActive(true);
            Assert.True(go.activeSelf);

            var gone = new GameObject("Gone");
            Object.DestroyImmediate(gone);
            // Activate and Deactivate on a destroyed object, and ChangeActive on null, must return
            // without throwing. Reaching the end of the test is the assertion.
            gone.Activate();
            gone.Deactivate();
            ((GameObject)null).ChangeActive(true);
        }

        [Fact]
        public void Destroyed_IsTrueForADestroyedBehaviourAndFalseForALiveOne()
        {
            EngineHost.Reset();
            var live = new GameObject("Live").AddComponent<Probe>();
            var dead = new GameObject("Dead").AddComponent<Probe>();
            Object.DestroyImmediate(dead.gameObject);
            Assert.False(live.Destroyed());
            // A destroyed behaviour's reference is still non-null in C#, yet Destroyed reports
            // true. A plain null reference reports false from IsDestroyed.
            Assert.True(dead.Destroyed());
            Assert.False(live.gameObject.IsDestroyed());
            Assert.True(dead.gameObject.IsDestroyed());
            Assert.False(((object)null).IsDestroyed());
        }

        [Fact]
        public void IntVector_MapsGridYToWorldZAtPlatformHeight()
        {
            var v = new IntVector(1, 2);
            v.Set(3, -4);
            // The grid's second coordinate becomes world Z, and world Y is fixed at 0, so (3, -4)
            // maps to (3, 0, -4).
            Assert.Equal(new Vector3(3, 0, -4), v.ToPositionVector());
        }

        [Fact]
        public void MinMaxInt_IncludesBothEnds()
        {
            EngineHost.SetSeed(7);
            var range = new MinMaxInt { min = 2, max = 4 };
            var seen = new HashSet<int>();
            for (int i = 0; i < 200; i++) seen.Add(range.GetRandomValue());
            // Both ends are inclusive. Under seed 7, 200 draws hit every value from 2 to 4.
            Assert.Equal(new HashSet<int> { 2, 3, 4 }, seen);
        }

        [Fact]
        public void MinMaxFloat_StaysWithinRangeAndVaries_BaseRangeGivesMin()
        {
            EngineHost.SetSeed(7);
            var range = new MinMaxFloat(1.5f, 2.5f);
            var seen = new HashSet<float>();
            for (int i = 0; i < 50; i++)
            {
                float v = range.GetRandomValue();
                Assert.InRange(v, 1.5f, 2.5f);
                seen.Add(v);
            }
            // More than one distinct value rules out a generator stuck on one number.
            Assert.True(seen.Count > 1);
            // The generic MinMaxRange returns its minimum, 3, rather than a random value.
            Assert.Equal(3, new MinMaxRange<int>(3, 9).GetRandomValue());
        }

        [Theory]
        [InlineData(0f, false)]
        [InlineData(100f, true)]
        public void IsInPercentRange_EndsAreCertain(float chance, bool expected)
        {
            // A 0% chance must never pass and a 100% chance must always pass, whatever the seed.
            for (int seed = 0; seed < 20; seed++)
            {
                EngineHost.SetSeed(seed);
                Assert.Equal(expected, Mathematics.IsInPercentRange(chance));
            }
        }

        [Theory]
        [InlineData(LayerType.Platform, 8)]
        public void LayerConverter_MapsTypesToProjectLayers(LayerType type, int layer)
        {
            Assert.Equal(layer, LayerConverter.GetLayerId(type));
            // The mask is the layer's single bit: 1 << 8 = 256.
            Assert.Equal(1 << layer, LayerConverter.GetLayerMask(type));
        }
    }
}
