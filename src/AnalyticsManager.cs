/*
 * Forwards a named custom event with its parameter dictionary to Unity Analytics, and logs the
 * failure instead of throwing if the call fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager {
    public static void SendAnalyticsCustomEvent(string customEventName, Dictionary<string, object> eventData) {
        try {
            Analytics.CustomEvent(customEventName, eventData);
        } catch (Exception e) {
            Debug.Log("Analytics Error: " + e.Message);
        }
    }
}
