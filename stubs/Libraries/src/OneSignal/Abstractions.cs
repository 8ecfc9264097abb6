// Stands in for the OneSignal SDK's notification shapes (Com.OneSignal.Abstractions), with the members the SDKs read.
using System.Collections.Generic;

namespace Com.OneSignal.Abstractions
{
    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification
    }

    public class OSNotificationPayload
    {
        public string title;
        public string body;
        public string launchURL;
        public string bigPicture;
        public string largeIcon;
        public string smallIcon;
        public Dictionary<string, object> additionalData;
    }

    public class OSNotification
    {
        public OSNotificationPayload payload;
    }

    public class OSNotificationOpenedResult
    {
        public OSNotification notification;
    }
}
