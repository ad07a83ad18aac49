/*
 * Allocation-free helpers for Dictionary. Each wraps the dictionary's struct enumerator in another
 * struct that foreach can use by pattern, and the query and string helpers walk entries through it
 * instead of LINQ. Entries come in the dictionary's own enumeration order. Changing the dictionary
 * during a walk makes MoveNext throw InvalidOperationException.
 */
using System.Collections.Generic;
using System.Text;

namespace H.Games.KeepJumping.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Returns a fresh enumerator on each call, positioned before the first entry.
        /// </summary>
        public static GCFreeEnumerator<TKey, TValue> Each<TKey, TValue>(this Dictionary<TKey, TValue> collection)
        {
            return new GCFreeEnumerator<TKey, TValue>(collection);
        }

        /// <summary>
        /// Holds the enumeration state by value, so keep it in a mutable local. A copy taken after
        /// MoveNext advances separately from the original.
        /// </summary>
        public struct GCFreeEnumerator<TKey, TValue>
        {
            private Dictionary<TKey, TValue>.Enumerator enumerator;

            public GCFreeEnumerator(Dictionary<TKey, TValue> collection)
            {
                enumerator = collection.GetEnumerator();
            }

            public KeyValuePair<TKey, TValue> Current => enumerator.Current;

            /// <summary>
            /// Returning this lets foreach use the struct directly, without boxing to IEnumerator;
            /// foreach works on the returned copy.
            /// </summary>
            public GCFreeEnumerator<TKey, TValue> GetEnumerator()
            {
                return this;
            }

            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }
        }

        public static int Count<TKey, TValue>(this Dictionary<TKey, TValue> collection,
            System.Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            // A null predicate counts nothing; an empty dictionary also gives 0.
            if (predicate == null)
            {
                return 0;
            }

            int count = 0;

            GCFreeEnumerator<TKey, TValue> enumerator = collection.Each();
            while (enumerator.MoveNext())
            {
                if (predicate(enumerator.Current))
                {
                    count += 1;
                }
            }

            return count;
        }

        public static bool All<TKey, TValue>(this Dictionary<TKey, TValue> collection,
            System.Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            // A null predicate gives false, but an empty dictionary gives true, since no entry
            // fails.
            if (predicate == null)
            {
                return false;
            }

            GCFreeEnumerator<TKey, TValue> enumerator = collection.Each();
            while (enumerator.MoveNext())
            {
                if (!predicate(enumerator.Current))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool Any<TKey, TValue>(this Dictionary<TKey, TValue> collection,
            System.Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            // A null predicate or an empty dictionary gives false; the walk stops at the first
            // match.
            if (predicate == null)
            {
                return false;
            }

            GCFreeEnumerator<TKey, TValue> enumerator = collection.Each();
            while (enumerator.MoveNext())
            {
                if (predicate(enumerator.Current))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///     Returns the first entry in the dictionary or the default value given the dictionary is empty.
        /// </summary>
        /// <param name="collection">Dictionary.</param>
        /// <returns>First entry in the dictionary.</returns>
        public static KeyValuePair<TKey, TValue> FirstOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> collection)
        {
            // The default pair holds the default key and value, so it cannot be told apart from a
            // real entry holding those defaults.
            GCFreeEnumerator<TKey, TValue> enumerator = collection.Each();
            return enumerator.MoveNext() ? enumerator.Current : default(KeyValuePair<TKey, TValue>);
        }

        /// <summary>
        ///     Returns the first entry in the dictionary that matches the given predicate or the default value for the given type.
        /// </summary>
        /// <param name="collection">Dictionary.</param>
        /// <param name="predicate">Predicate method.</param>
        /// <returns>First entry that satisfies the given condition.</returns>
        public static KeyValuePair<TKey, TValue> FirstOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> collection,
            System.Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            GCFreeEnumerator<TKey, TValue> enumerator = collection.Each();
            while (enumerator.MoveNext())
            {
                if (predicate(enumerator.Current))
                {
                    return enumerator.Current;
                }
            }

            return default(KeyValuePair<TKey, TValue>);
        }
        
        /// <summary>
        /// Stringify the dictionary by joining the values.
        /// </summary>
        public static string ToStringFull<TKey, TValue>(this Dictionary<TKey, TValue> collection)
        {
            // A null dictionary gives the text "null" and an empty one "{}", so the trimming below
            // always has at least one pair to trim.
            if (collection == null)
            {            
                return "null";
            }

            if (collection.Count <= 0)
            {            
                return "{}";
            }
            
            var builder = new StringBuilder();
            builder.Append("{ ");
            GCFreeEnumerator<TKey, TValue> enumerator = collection.Each();
            while (enumerator.MoveNext())
            {
                // Append writes each key and value through ToString; a null value appends nothing.
                builder.Append(enumerator.Current.Key);
                builder.Append("=");
                builder.Append(enumerator.Current.Value);
                builder.Append(", ");
            }
            // Drops the trailing ", " after the last pair. Example: entries a→1 and b→2 give "{
            // a=1, b=2 }".
            builder.Remove(builder.Length-2,2);
            builder.Append(" }");

            return builder.ToString();
        }    
    }
}
