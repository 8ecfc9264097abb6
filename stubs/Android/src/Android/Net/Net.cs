// Stand-in for the Android host (Mono.Android): Android.Net.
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
