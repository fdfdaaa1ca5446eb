// Stand-in for Unity Analytics: a custom event is printed and kept in Events; nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Only Ok exists in this stub, so CustomEvent always reports success, while Unity's
    /// AnalyticsResult also has failure values.
    /// </summary>
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events =
            new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            var parts = new List<string>();
            if (eventData != null) {
                foreach (var pair in eventData)
                    parts.Add(pair.Key + "=" + pair.Value);
            }
            Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", parts) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
