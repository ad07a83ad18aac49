// Stand-in for the maker's HBI analytics SDK (dorrania.Analytics): prints each event.
using System;
using System.Collections.Generic;
using System.Linq;

namespace dorrania
{
    public class Analytics
    {
        private readonly string userId;
        private bool sensitive;

        public Analytics(string projectName, string sku, bool debug, string fourth)
        {
            userId = "hbi-" + ((uint)((projectName ?? "") + "/" + (sku ?? "")).Aggregate(17, (h, c) => h * 31 + c)).ToString("x8");
            Console.WriteLine("[HBI] init project=" + projectName + " sku=" + sku + " debug=" + debug);
        }

        public string UserId() => userId;

        public void AllowSendSensitiveData(bool allow)
        {
            sensitive = allow;
            Console.WriteLine("[HBI] AllowSendSensitiveData " + allow);
        }

        public void LogEvent(Dictionary<string, object> parameters) => Console.WriteLine("[HBI] event " + Format(parameters));

        public void LogMonetizeEvent(Dictionary<string, object> parameters, int cents) =>
            Console.WriteLine("[HBI] monetize event cents=" + cents + " " + Format(parameters));

        private static string Format(Dictionary<string, object> p) =>
            "{" + string.Join(", ", (p ?? new Dictionary<string, object>()).Select(kv => kv.Key + "=" + kv.Value)) + "}";
    }
}
