// Stand-in for the Android host (Mono.Android): java.util as bound in Java.Util.
using System.Globalization;

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        public UUID(long mostSigBits, long leastSigBits)
        {
            this.MostSignificantBits = mostSigBits;
            this.LeastSignificantBits = leastSigBits;
        }

        public long MostSignificantBits { get; }

        public long LeastSignificantBits { get; }

        public override string ToString() => (this.MostSignificantBits.ToString("x16") + this.LeastSignificantBits.ToString("x16")).Insert(20, "-").Insert(16, "-").Insert(12, "-").Insert(8, "-");
    }

    public sealed class Locale : Java.Lang.Object
    {
        Locale(CultureInfo culture)
        {
            this.Culture = culture;
        }

        internal CultureInfo Culture { get; }

        public static Locale Default => new Locale(CultureInfo.CurrentCulture.Name.Length > 0 ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo("en-US"));

        public static Locale Us { get; } = new Locale(CultureInfo.GetCultureInfo("en-US"));

        public override string ToString() => this.Culture.Name.Replace("-", "_");
    }
}
