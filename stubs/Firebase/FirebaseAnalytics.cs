// Stand-in for Firebase Analytics (Firebase.Analytics): prints each event with its parameters.
using System;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }
        internal string Name { get; }
        internal object Value { get; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var list = parameters ?? new Parameter[0];
            // This stub only prints the event, while Firebase Analytics uploads it instead.
            Console.WriteLine("[Firebase] event " + name + " {" + string.Join(", ", list.Select(p => p.Name + "=" + p.Value)) + "}");
        }
    }
}
