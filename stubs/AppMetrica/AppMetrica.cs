// Stand-in for the AppMetrica SDK (an analytics server): each reported event is printed with its
// parameters instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;

public class YandexAppMetricaConfig { }

public class AppMetrica
{
    public static AppMetrica Instance { get; } = new AppMetrica();

    public void ReportEvent(string message, IDictionary<string, object> parameters)
    {
        Console.WriteLine("[AppMetrica] " + message + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
