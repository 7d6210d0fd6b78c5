/*
 * Initialises the OneSignal push SDK with AppId on Start and registers an empty handler for opened
 * notifications. While the app is in focus, notifications appear as system notifications.
 */
using OneSignalPush.MiniJSON;
using OneSignalPush;
using UnityEngine;
using TMPro;

public class OneSignalManager : MonoBehaviour
{
    public string AppId;

    void Start()
    {
        Debug.Log("ONESIGNAL");
        OneSignal.StartInit(AppId, null).HandleNotificationOpened(HandleNotificationOpened).EndInit();
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }
}
