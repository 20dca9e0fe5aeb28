// Stand-in for the Google Analytics plugin for Unity: prints each hit instead of sending it.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    public GoogleAnalyticsV3()
    {
        instance = this;
    }

    public void StartSession()
    {
        Hit("start session");
    }

    public void StopSession()
    {
        Hit("stop session");
    }

    public void LogScreen(string title)
    {
        Hit("screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Hit("event " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
    }

    static void Hit(string hit)
    {
        Console.WriteLine("Analytics: " + hit);
    }
}
