// Stand-in for the Flurry analytics service: each event is written to the log.
using UnityEngine;

public class FlurryController
{
    public static void LogEvent(string eventName)
    {
        Debug.Log("Flurry: " + eventName);
    }

    public static void LogEvent(string eventName, string parameter, string value)
    {
        Debug.Log("Flurry: " + eventName + " (" + parameter + ": " + value + ")");
    }
}
