// Stand-in for the Android host (Mono.Android): Android.Provider.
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
