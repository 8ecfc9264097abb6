// Stand-in for the Android host (Mono.Android): Android.Telephony.
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public const string ActionPhoneStateChanged = "android.intent.action.PHONE_STATE";

        public static string ExtraStateIdle => "IDLE";

        public static string ExtraStateRinging => "RINGING";
    }
}
