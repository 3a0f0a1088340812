// Stand-in for the GoogleAnalytics plug-in: prints the events it is asked to log.
using UnityEngine;

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics Instance = new GoogleAnalytics();
    public void LogEvent(string category, string action, string label, long value) => Debug.Log("[Analytics] " + category + ": " + action);
}
