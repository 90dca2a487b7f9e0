// Stands in for the ad network: Show plays an ad (a log line) and reports it finished.
using UnityEngine;

public static class Advertisement
{
    public static void Show(System.Action onFinished)
    {
        Debug.Log("[ad] playing ad");
        Debug.Log("[ad] finished");
        if (onFinished != null) onFinished();
    }
}
