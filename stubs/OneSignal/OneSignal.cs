// Stand-in for the OneSignal push notification SDK: initialisation only, logged.
using UnityEngine;

namespace OneSignalPush
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public class OSNotificationOpenedResult
    {
    }

    public class OneSignal
    {
        public enum OSInFocusDisplayOption
        {
            Notification
        }

        public static OSInFocusDisplayOption inFocusDisplayType;

        public static Builder StartInit(string appId, string googleProjectNumber)
        {
            return new Builder(appId);
        }

        public class Builder
        {
            private string appId;

            public Builder(string appId)
            {
                this.appId = appId;
            }

            public Builder HandleNotificationOpened(NotificationOpened handler)
            {
                // The handler is dropped here; the SDK calls it when a notification is opened.
                return this;
            }

            public void EndInit()
            {
                Debug.Log("OneSignal: initialised " + appId);
            }
        }
    }
}

namespace OneSignalPush.MiniJSON
{
    public static class Json
    {
    }
}
