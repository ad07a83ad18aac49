/*
 * Lets a HashSet be walked with foreach through a struct wrapper around its struct enumerator, so
 * no boxed IEnumerator is allocated. Items come in the set's enumeration order, which is
 * unspecified.
 */
using System.Collections.Generic;

namespace H.Games.KeepJumping.Extensions
{
    public static class HashExtensions
    {
        public static GCFreeEnumerator<T> Each<T>(this HashSet<T> collection)
        {
            return new GCFreeEnumerator<T>(collection);
        }

        public struct GCFreeEnumerator<T>
        {
            private HashSet<T>.Enumerator enumerator;

            public GCFreeEnumerator(HashSet<T> collection)
            {
                enumerator = collection.GetEnumerator();
            }

            public T Current => enumerator.Current;

            /// <summary>
            /// foreach works on the returned copy.
            /// </summary>
            public GCFreeEnumerator<T> GetEnumerator()
            {
                return this;
            }

            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }
        }
    }
}
