/*
 * The error code suffix added to player error messages, e.g. " (105)".
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Portable.Utils
{
    public static class StringsUtil
    {
        public static string BuildErrorCodeString(PlayerError playerError)
        {
            return $" ({(int)playerError})";
        }
    }
}
