// Stands in for Plugin.GoogleAnalytics: keeps the configuration and the screen views, and counts what would be sent;
// nothing leaves the machine.
using System.Collections.Generic;

namespace Plugin.GoogleAnalytics
{
    public class GoogleAnalytics
    {
        public static GoogleAnalytics Current { get; } = new GoogleAnalytics();

        public Configuration Config { get; } = new Configuration();

        public Tracker Tracker { get; } = new Tracker();

        public class Configuration
        {
            public bool AutoAppLifetimeTracking { get; set; }

            public bool AutoAppLifetimeMonitoring { get; set; }

            public bool UseSecure { get; set; }

            public string TrackingId { get; set; }

            public string AppName { get; set; }

            public string AppVersion { get; set; }
        }
    }

    public class Tracker
    {
        public string UserId { get; set; }

        public int SentHits { get; private set; }

        public List<string> SentViews { get; } = new List<string>();

        public void SendView(string screenName)
        {
            this.SentHits++;
            this.SentViews.Add(screenName);
        }

        public void SendEvent(string category, string action, string label = null, long value = 0)
        {
            this.SentHits++;
        }
    }
}
