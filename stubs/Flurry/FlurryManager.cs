// Stand-in for the Flurry analytics plugin's FlurryManager (global namespace): prints each event and its
// parameters through Debug.Log instead of sending it.
using System.Collections;
using System.Linq;
using UnityEngine;

public static class FlurryManager
{
    public static void LogEvent(string eventName, bool timed) { LogEvent(eventName, null, timed); }
    public static void LogEvent(string eventName, Hashtable parameters) { LogEvent(eventName, parameters, false); }

    public static void LogEvent(string eventName, Hashtable parameters, bool timed)
    {
        string args = parameters == null ? "" : string.Join(", ", parameters.Cast<DictionaryEntry>().OrderBy(e => "" + e.Key).Select(e => e.Key + "=" + e.Value));
        Debug.Log("[Flurry] " + eventName + (timed ? " (timed)" : "") + (args.Length > 0 ? " {" + args + "}" : ""));
    }
}
