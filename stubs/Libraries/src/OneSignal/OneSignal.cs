// Stands in for the OneSignal push SDK (v3 style): initialisation is recorded, no push service is reached and no ids become available.
using System;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        public string AppId { get; private set; }

        public bool IsInitialized { get; private set; }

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
