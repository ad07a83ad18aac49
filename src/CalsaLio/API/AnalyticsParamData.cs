/*
 * Wraps one named analytics parameter whose value is loosely typed, and copies it onto an
 * AnalyticsEvent by picking the Parameter overload that matches the value's runtime type.
 * SendAnalyticsEvent in HApi applies each parameter in turn.
 */
using CalsaLio.Analytics;

namespace CalsaLio.API
{
    public struct AnalyticsParamData
    {
        private readonly string name;
        private readonly object value;

        public AnalyticsParamData(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Types are checked in order. long and uint have no overload here and are passed as float,
        /// so a uint 7 arrives as 7f. Any other type, null included, only logs an error naming the
        /// parameter and adds nothing.
        /// </summary>
        public void TryAddToEvent(AnalyticsEvent eventData)
        {
            if (value is bool) {
                eventData.Parameter(name, (bool)value);
            } else if (value is int) {
                eventData.Parameter(name, (int)value);
            } else if (value is float) {
                eventData.Parameter(name, (float)value);
            } else if (value is double) {
                eventData.Parameter(name, (double)value);
            } else if (value is string) {
                eventData.Parameter(name, (string)value);
            } else if (value is long) {
                eventData.Parameter(name, (float)(long)value);
            }  else if (value is uint) {
                eventData.Parameter(name, (float)(uint)value);
            } else {
                UnityEngine.Debug.LogErrorFormat("[Analytics] Wrong parameter type: {0}", name);
            }
        }
    }
}
