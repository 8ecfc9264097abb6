/*
 * Reports the fixed codename "android" for platform checks in shared code.
 */
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidDevicePlatform : IDevicePlatform
    {
        public string PlatformCodename { get { return "android"; } }
    }
}
