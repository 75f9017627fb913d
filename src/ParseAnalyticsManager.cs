/*
 * Forwards app-open and custom events to Parse Analytics only in non-debug builds. The tasks
 * returned by the async Parse calls are discarded, so callers never learn whether tracking
 * succeeded.
 */
using Parse;

using System.Collections.Generic;

using UnityEngine;

public static class ParseAnalyticsManager
{
    public static void TrackAppOpenedAsync()
    {
        if (!Debug.isDebugBuild)
        {
            ParseAnalytics.TrackAppOpenedAsync();
        }
    }

    public static void TrackEventAsync(string _name, Dictionary<string, string> _dimensions)
    {
        if (!Debug.isDebugBuild)
        {
            ParseAnalytics.TrackEventAsync(_name, _dimensions);
        }
    }

    public static void TrackEventAsync(string _name)
    {
        if (!Debug.isDebugBuild)
        {
            ParseAnalytics.TrackEventAsync(_name);
        }
    }
}
