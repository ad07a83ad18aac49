/*
 * Wraps Queue's struct enumerator in a struct that foreach uses by pattern, avoiding a boxed
 * enumerator. Items come front to back, oldest first, without being dequeued.
 */
using System.Collections;
using System.Collections.Generic;

namespace H.Games.KeepJumping.Extensions
{
    public static class QueueExtensions
    {
        public static GCFreeEnumerator<T> Each<T>(this Queue<T> collection)
        {
            return new GCFreeEnumerator<T>(collection);
        }

        public struct GCFreeEnumerator<T>
        {
            /// <summary>
            /// Changing the queue during a walk makes MoveNext throw InvalidOperationException.
            /// </summary>
            private Queue<T>.Enumerator _enumerator;

            public GCFreeEnumerator(Queue<T> collection)
            {
                _enumerator = collection.GetEnumerator();
            }

            public T Current => _enumerator.Current;

            public GCFreeEnumerator<T> GetEnumerator()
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
