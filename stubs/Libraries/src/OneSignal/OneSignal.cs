// Stands in for the OneSignal push SDK (v3 style): no push service is reached; once initialised with an app id it
// hands out a player id and push token of its own making, and OpenNotification delivers a push as if the user had
// opened it, to the handler set in StartInit.
using System;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        public string AppId { get; private set; }

        public bool IsInitialized { get; private set; }

        public string PlayerId { get; private set; }

        public string PushToken { get; private set; }

        internal Action<OSNotificationOpenedResult> NotificationOpened { get; set; }

        internal Action<OSNotification> NotificationReceived { get; set; }

        internal OSInFocusDisplayOption InFocusDisplayOption { get; set; }

        public Builder StartInit(string appId)
        {
            this.AppId = appId;
            return new Builder(this);
        }

        public void IdsAvailable(Action<string, string> idsAvailable)
        {
            if (this.IsInitialized && !string.IsNullOrEmpty(this.AppId))
            {
                this.PlayerId = this.PlayerId ?? Guid.NewGuid().ToString();
                this.PushToken = this.PushToken ?? Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
                idsAvailable(this.PlayerId, this.PushToken);
            }
        }

        // What a tap on a delivered push does: the opened result goes to the app's handler.
        public void OpenNotification(OSNotification notification)
        {
            this.NotificationOpened?.Invoke(new OSNotificationOpenedResult { notification = notification });
        }

        public class Builder
        {
            private readonly OneSignal owner;

            internal Builder(OneSignal owner)
            {
                this.owner = owner;
            }

            public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
            {
                this.owner.NotificationOpened = handler;
                return this;
            }

            public Builder HandleNotificationReceived(Action<OSNotification> handler)
            {
                this.owner.NotificationReceived = handler;
                return this;
            }

            public Builder InFocusDisplaying(OSInFocusDisplayOption option)
            {
                this.owner.InFocusDisplayOption = option;
                return this;
            }

            public void EndInit()
            {
                this.owner.IsInitialized = true;
            }
        }
    }
}
