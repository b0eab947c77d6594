// Stand-in for ThirdPartUtil, the bridge to the analytics service and the SDK's dialogs, which can't
// be had here: each call logs what was asked and nothing is sent or shown.
using UnityEngine;

public static class ThirdPartUtil
{
    public static void GoogleAnalyticsEvent(string category, string action, string label, long value)
    {
        Debug.Log("Analytics: " + category + "/" + action + "/" + label + "/" + value);
    }

    public static void ShowGiftDialog()
    {
        Debug.Log("ThirdPartUtil: ShowGiftDialog");
    }
}
