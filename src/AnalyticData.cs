/*
 * Caches the device identifier and app version as statics, refreshed from Unity on each Update
 * call.
 */
using UnityEngine;

public class AnalyticData {
    public static string playerId {
        get; set;
    }

    public static string appVersion {
        get; set;
    }

    public static void Update() {
        playerId = SystemInfo.deviceUniqueIdentifier;
        appVersion = Application.version;
    }
}
