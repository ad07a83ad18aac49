using System.Collections.Generic;
using System.Linq;

namespace CalsaLio.Analytics
{
    /// <summary>
    /// A named event with typed parameters. The name and the ST levels and value are parameters
    /// too, because some back ends receive only the parameter map.
    /// </summary>
    public class AnalyticsEvent
    {
        private const string EVENT_KEY = "event";
        private const string ST1_KEY = "st1";
        private const string ST2_KEY = "st2";
        private const string ST3_KEY = "st3";
        private const string VALUE_KEY = "value";

        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public string EventName { get; }

        protected AnalyticsEvent(string eventName)
        {
            EventName = eventName;
            parameters[EVENT_KEY] = eventName;
        }

        public static AnalyticsEvent Create(string eventName)
        {
            return new AnalyticsEvent(eventName);
        }

        public AnalyticsEvent ST1(string st1) => Set(ST1_KEY, st1);
        public AnalyticsEvent ST2(string st2) => Set(ST2_KEY, st2);
        public AnalyticsEvent ST3(string st3) => Set(ST3_KEY, st3);
        public AnalyticsEvent Value(int value) => Set(VALUE_KEY, value);

        public AnalyticsEvent Parameter(string key, string value) => Set(key, value);
        public AnalyticsEvent Parameter(string key, bool value) => Set(key, value);
        public AnalyticsEvent Parameter(string key, int value) => Set(key, value);
        public AnalyticsEvent Parameter(string key, double value) => Set(key, value);

        /// <summary>
        /// Stored as a double, the widest type every back end accepts.
        /// </summary>
        public AnalyticsEvent Parameter(string key, float value) => Set(key, (double) value);

        /// <summary>
        /// A later value for the same key replaces the earlier one; null removes it, because the
        /// back ends convert every value.
        /// </summary>
        private AnalyticsEvent Set(string key, object value)
        {
            if (value == null)
            {
                parameters.Remove(key);
            }
            else
            {
                parameters[key] = value;
            }

            return this;
        }

        public override string ToString()
        {
            return $"{EventName} {{{string.Join(", ", parameters.Select(p => $"{p.Key}: {p.Value}"))}}}";
        }
    }
}
