// Stand-in for the Firebase Analytics SDK (an analytics server): each event is printed with its
// parameters instead of being sent.
using System;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string m_name;
        internal readonly object m_value;

        public Parameter(string name, string value) { m_name = name; m_value = value; }
        public Parameter(string name, long value) { m_name = name; m_value = value; }
        public Parameter(string name, double value) { m_name = name; m_value = value; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { LogEvent(name, new Parameter[0]); }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Console.WriteLine("[Firebase] " + name + " {" + string.Join(", ", parameters.Select(p => p.m_name + "=" + p.m_value)) + "}");
        }
    }
}
