// Stand-in for the Android host (Mono.Android): Android.Net, Android.Provider and Android.Telephony.
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        readonly string uriString;

        Uri(string uriString)
        {
            this.uriString = uriString;
        }

        public static Uri Parse(string uriString) => new StringUri(uriString);

        public override string ToString() => this.uriString;

        sealed class StringUri : Uri
        {
            public StringUri(string uriString) : base(uriString)
            {
            }
        }
    }
}

namespace Android.Provider
{
    public sealed class Settings
    {
        public sealed class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(Android.Content.ContentResolver resolver, string name) => name == AndroidId ? "0123456789abcdef" : null;
        }

        public sealed class System
        {
            public const string AccelerometerRotation = "accelerometer_rotation";

            public static int GetInt(Android.Content.ContentResolver resolver, string name, int def) => name == AccelerometerRotation ? 1 : def;
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public const string ActionPhoneStateChanged = "android.intent.action.PHONE_STATE";

        public static string ExtraStateIdle => "IDLE";

        public static string ExtraStateRinging => "RINGING";
    }
}
