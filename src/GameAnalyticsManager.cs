/*
 * Forwards design and business events to GameAnalytics only in non-debug builds.
 * Debug.isDebugBuild is always true in the Editor, so editor and development sessions drop every
 * call silently.
 */
using UnityEngine;

using GA;

public static class GameAnalyticsManager
{
    public static void NewEvent(string _name, float _value)
    {
        if (!Debug.isDebugBuild)
        {
            API.Design.NewEvent(_name, _value);
        }
    }

    public static void NewEvent(string _name)
    {
        if (!Debug.isDebugBuild)
        {
            API.Design.NewEvent(_name);
        }
    }

    public static void NewBusinessEvent(string _eventName, string _currency, int _amount)
    {
        if (!Debug.isDebugBuild)
        {
            API.Business.NewEvent(_eventName, _currency, _amount);
        }
    }
}
