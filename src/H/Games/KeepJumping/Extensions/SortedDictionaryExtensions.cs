/*
 * Gives SortedDictionary an allocation-free foreach: Each returns a struct whose GetEnumerator
 * returns itself, so foreach binds to it by pattern without boxing. Entries come in ascending key
 * order as set by the dictionary's comparer.
 */
using System.Collections.Generic;

namespace H.Games.KeepJumping.Extensions
{
    public static class SortedDictionaryExtensions
    {
        public static GCFreeEnumerator<TKey, TValue> Each<TKey, TValue>(this SortedDictionary<TKey, TValue> collection)
        {
            return new GCFreeEnumerator<TKey, TValue>(collection);
        }

        public struct GCFreeEnumerator<TKey, TValue>
        {
            /// <summary>
            /// Held by value; keep the wrapper in a mutable local so MoveNext advances the stored
            /// state.
            /// </summary>
            private SortedDictionary<TKey, TValue>.Enumerator _enumerator;

            public GCFreeEnumerator(SortedDictionary<TKey, TValue> collection)
            {
                _enumerator = collection.GetEnumerator();
            }

            public KeyValuePair<TKey, TValue> Current => _enumerator.Current;

            public GCFreeEnumerator<TKey, TValue> GetEnumerator()
            {
                return this;
            }

            public bool MoveNext()
            {
                return _enumerator.MoveNext();
            }
        }
        
    }
}
