using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace H.Games.KeepJumping.Extensions
{
    /// <summary>
    /// Index-based helpers plus a struct enumerator, so list queries avoid allocating.
    /// </summary>
    public static class ListExtensions
    {
        public static GCFreeEnumerator<T> Each<T>(this List<T> collection)
        {
            return new GCFreeEnumerator<T>(collection);
        }

        /// <summary>
        /// Struct wrapper so foreach over Each() uses List's own enumerator without boxing.
        /// </summary>
        public struct GCFreeEnumerator<T>
        {
            private List<T>.Enumerator enumerator;

            public T Current => enumerator.Current;

            public GCFreeEnumerator(List<T> collection)
            {
                enumerator = collection.GetEnumerator();
            }

            public GCFreeEnumerator<T> GetEnumerator()
            {
                return this;
            }

            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }
        }

        /// <summary>
        /// Returns number of elements that match the given predicate.
        /// </summary>
        /// <param name="collection">Array.</param>
        /// <param name="predicate">Predicate method.</param>
        /// <typeparam name="T">Element type.</typeparam>
        /// <returns>Number of elements in the array satisfying the given condition.</returns>
        public static int Count<T>(this List<T> collection, System.Predicate<T> predicate)
        {
            if (predicate == null) {
                return 0;
            }

            var count = 0;
            // The length is read once, so items added by the predicate are not visited.
            var length = collection.Count;

            for (var i = 0; i < length; ++i) {
                if (predicate(collection[i])) {
                    count += 1;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns true if all elements in the array match the given condition.
        /// </summary>
        /// <param name="collection">Array.</param>
        /// <param name="predicate">Predicate method.</param>
        /// <typeparam name="T">Element type.</typeparam>
        /// <returns>True if all elements in the array match the current predicate.</returns>
        public static bool All<T>(this List<T> collection, System.Predicate<T> predicate)
        {
            if (predicate == null) {
                return false;
            }

            var length = collection.Count;

            for (var i = 0; i < length; ++i) {
                if (!predicate(collection[i])) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true if any elements in the array match the given condition.
        /// </summary>
        /// <param name="collection">Array.</param>
        /// <param name="predicate">Predicate method.</param>
        /// <typeparam name="T">Element type.</typeparam>
        /// <returns>True if at least one element in the array matches the current predicate.</returns>
        public static bool Any<T>(this List<T> collection, System.Predicate<T> predicate)
        {
            if (predicate == null) {
                return false;
            }

            var length = collection.Count;

            for (var i = 0; i < length; ++i) {
                if (predicate(collection[i])) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first element in the array or the default value given the array is empty.
        /// </summary>
        /// <param name="collection">Array.</param>
        /// <typeparam name="T">Element type.</typeparam>
        /// <returns>First element in the array.</returns>
        public static T FirstOrDefault<T>(this List<T> collection)
        {
            return collection.Count > 0 ? collection[0] : default(T);
        }

        /// <summary>
        /// Returns the first element in the array that matches the given predicate or the default value for the given type.
        /// </summary>
        /// <param name="collection">Array.</param>
        /// <param name="predicate">Predicate method.</param>
        /// <typeparam name="T">Element type.</typeparam>
        /// <returns>First element that satisfies the given condition.</returns>
        public static T FirstOrDefault<T>(this List<T> collection, System.Predicate<T> predicate)
        {
            var length = collection.Count;

            for (var i = 0; i < length; ++i) {
                if (predicate(collection[i])) {
                    return collection[i];
                }
            }

            return default(T);
        }

        /// <summary>
        /// Appends the given element to the list only if it is not already in there.
        /// </summary>
        /// <param name="value">New element.</param>
        /// <typeparam name="T">Element type.</typeparam>
        /// <returns>Updated list.</returns>
        public static List<T> AddUnique<T>(this List<T> collection, T value)
        {           
            // Contains is a linear scan, so each call is O(n). The list is changed in place and
            // returned for chaining.
            if (!collection.Contains(value)) {
                collection.Add(value);
            }            
            return collection;
        }
        
        /// <summary>
        /// Stringify the list by joining the values.
        /// </summary>
        public static string ToStringFull<T>(this List<T> collection)
        {
            if (collection == null)
            {            
                return "null";
            }

            if (collection.Count <= 0)
            {            
                return "[]";
            }
            
            var builder = new StringBuilder();
            builder.Append("[ ");
            // The last item is appended after the loop so no separator follows it, for example "[
            // 1, 2 ]".
            for (int i = 0; i < collection.Count - 1; i++)
            {
                builder.Append(collection[i]);
                builder.Append(", ");
            }
            builder.Append(collection[collection.Count - 1]);
            builder.Append(" ]");

            return builder.ToString();
        }    
    }
}
