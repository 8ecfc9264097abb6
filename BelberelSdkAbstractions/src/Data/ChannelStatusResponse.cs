/*
 * Whether a channel has a playable stream and is in the user's package.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class ChannelStatusResponse
    {
        public bool HasPlayableStream { get; set; }

        public bool IsAllowedInPackage { get; set; }
    }
}
